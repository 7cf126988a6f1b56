namespace ME.Entity
{
    /// <summary>
    /// A unit a LogicRunner updates each frame while it is enabled and not disposed.
    /// </summary>
    public interface ILogicUnit
    {
        bool isDisposed { get; }
        bool isEnabled { get; }
        void UpdateLogic(float deltaTime);
        void Release();
    }

    /// <summary>
    /// A unit that is told which runner it registers with when enabled.
    /// </summary>
    public interface ILogicBind
    {
        void Bind(ILogicRunner runner);
    }

    public interface ILogicRunner
    {
        void AddLogicUnit(ILogicUnit unit);
        void RemoveLogicUnit(ILogicUnit unit);
    }
}
