/*
 * Named, updatable value of type T that can be enabled and flushed.
 */
namespace ME.Media.Transition
{
    public interface ITransitionValue<T> : IUpdateable
    {
        string name { get; }

        bool enabled { get; set; }

        T value { get; set; }

        void Flush();
    }
}
