/*
 * Render contract with a single DoRender call; it is distinct from ME.Media.Fx.IRenderable.
 */
namespace ME.Media.Fx.Render
{
    public interface IRenderable
    {
        void DoRender();
    }
}
