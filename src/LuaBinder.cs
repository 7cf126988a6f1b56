using LuaInterface;

/// <summary>
/// Registers every *Wrap class with the state. The tables land in the global module, in the
/// order below.
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        L.BeginModule(null);
        L.EndModule();
    }
}
