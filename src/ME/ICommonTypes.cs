/*
 * Small shared contracts: typed cloning, load entries with a name, progress and Begin/Update/End
 * steps, memory and performance callbacks, a sound flag source, and updating by delta time that
 * returns a bool.
 */
namespace ME
{
    public interface ICloneable<T>
    {
        T Clone();
    }

    public interface ILoadEntry
    {
        string name { get; }
        float progress { get; }
        void Begin();
        bool Update(float deltaTime);
        void End();
    }

    public interface IMemoryApartment
    {
        void OnMemorySuppress(EMemoryDrainType type);
    }

    public interface IPerformanceApartment
    {
        void OnPerformanceTunning(EPerformanceLevel level);
    }

    public interface ISoundThread
    {
        ESoundFlags soundFlags { get; }
    }

    public interface IUpdateable
    {
        bool Update(float deltaTime);
    }
}
