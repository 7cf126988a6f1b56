using System;

namespace LuaInterface
{
    /// <summary>
    /// Marks a type or member that the wrap generator exports to Lua (the *Wrap classes, registered
    /// by LuaBinder).
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LuaBindAttribute : Attribute
    {
    }
}
