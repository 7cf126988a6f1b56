/*
 * Binds a Lua function to a delegate type. The type's Invoke signature selects a Handler method,
 * which is closed over the argument and result types and bound to a new Handler holding the
 * function. The shapes served are zero to two arguments with no result, or one argument with a
 * result.
 */
using System;
using System.Reflection;
using LuaInterface;

/// <summary>
/// Turns a Lua function into the C# delegate a wrap asks for. The delegate's target is a
/// LuaDelegate carrying the function, which is how a Lua -= finds the handler it added.
/// </summary>
public static class DelegateFactory
{
    class Handler : LuaDelegate
    {
        public Handler(LuaFunction func) : base(func)
        {
        }

        public void Action()
        {
            func.Call();
        }

        public void Action<T>(T arg0)
        {
            func.Call(arg0);
        }

        public void Action<T0, T1>(T0 arg0, T1 arg1)
        {
            func.Call(arg0, arg1);
        }

        public R Func<T, R>(T arg0)
        {
            object ret = func.Call(arg0);
            // A null result gives default(R). Any other result goes through Convert.ChangeType, so
            // a double comes back as an int when R is int, and a value that cannot convert throws.
            return ret == null ? default(R) : (R)Convert.ChangeType(ret, typeof(R));
        }
    }

    public static Delegate CreateDelegate(Type t, LuaFunction func)
    {
        if (func == null)
            return null;

        MethodInfo invoke = t.GetMethod("Invoke");
        ParameterInfo[] parameters = invoke.GetParameters();
        // Holds the parameter types, plus one last slot for a non-void return: Func<int, string>
        // gives [int, string].
        Type[] types = new Type[parameters.Length + (invoke.ReturnType == typeof(void) ? 0 : 1)];
        for (int i = 0; i < parameters.Length; i++)
            types[i] = parameters[i].ParameterType;

        string name = "Action";
        if (invoke.ReturnType != typeof(void))
        {
            name = "Func";
            types[types.Length - 1] = invoke.ReturnType;
        }

        MethodInfo method = null;
        foreach (MethodInfo m in typeof(Handler).GetMethods())
        {
            if (m.Name == name && m.GetGenericArguments().Length == types.Length)
                method = types.Length > 0 ? m.MakeGenericMethod(types) : m;
        }
        // Reached for any other shape, such as two arguments with a result; with no types at all,
        // the non-generic Action was matched above.
        if (method == null)
            throw new LuaException(string.Format("no delegate factory for {0}", t.FullName));
        return Delegate.CreateDelegate(t, new Handler(func), method);
    }
}
