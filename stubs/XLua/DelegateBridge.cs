// Stand-in for xLua's DelegateBridgeBase: turns a Lua function into a C# delegate of any delegate type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using static XLua.LuaDLL;

namespace XLua
{
    public abstract class DelegateBridgeBase : LuaBase
    {
        protected DelegateBridgeBase(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
    }

    /// <summary>
    /// Holds the Lua function; the delegates it makes pass their arguments to it and convert its
    /// first result to the delegate's return type. A Lua error becomes a LuaException.
    /// </summary>
    public class DelegateBridge : DelegateBridgeBase
    {
        static readonly Dictionary<Type, Func<DelegateBridge, Delegate>> factories = new Dictionary<Type, Func<DelegateBridge, Delegate>>();
        static readonly MethodInfo invokeMethod = typeof(DelegateBridge).GetMethod("InvokeLua");

        public DelegateBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        public Delegate CreateDelegate(Type delegateType)
        {
            Func<DelegateBridge, Delegate> factory;
            lock (factories)
            {
                if (!factories.TryGetValue(delegateType, out factory))
                {
                    factory = MakeFactory(delegateType);
                    factories[delegateType] = factory;
                }
            }
            return factory(this);
        }

        // bridge => (p1, ..., pn) => (R)bridge.InvokeLua(new object[] { p1, ..., pn }, typeof(R))
        static Func<DelegateBridge, Delegate> MakeFactory(Type delegateType)
        {
            MethodInfo invoke = delegateType.GetMethod("Invoke");
            // A ref or out parameter is only read into the argument array and nothing is written
            // back, so it never receives Lua's further results. xLua's generated delegate code
            // assigns out and ref parameters from the results after the first.
            ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            ParameterExpression bridge = Expression.Parameter(typeof(DelegateBridge), "bridge");
            Expression args = Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object))));
            Expression call = Expression.Call(bridge, invokeMethod, args, Expression.Constant(invoke.ReturnType, typeof(Type)));
            Expression body = invoke.ReturnType == typeof(void) ? call : Expression.Convert(call, invoke.ReturnType);
            LambdaExpression inner = Expression.Lambda(delegateType, body, ps);
            return Expression.Lambda<Func<DelegateBridge, Delegate>>(inner, bridge).Compile();
        }

        public object InvokeLua(object[] args, Type returnType)
        {
            if (luaEnv.L == IntPtr.Zero)
                throw new InvalidOperationException("the LuaEnv of this delegate has been disposed");
            luaEnv.Tick();
            IntPtr L = luaEnv.L;
            ObjectTranslator translator = luaEnv.translator;
            int oldTop = Lua.lua_gettop(L);
            int errFunc = Lua.load_error_func(L, luaEnv.errorFuncRef);
            Lua.lua_checkstack(L, args.Length + 2);
            Lua.lua_getref(L, luaReference);
            foreach (object arg in args)
                translator.PushAny(L, arg);
            bool hasResult = returnType != typeof(void);
            if (Lua.lua_pcall(L, args.Length, hasResult ? 1 : 0, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(oldTop);
            object ret = hasResult ? translator.GetObject(L, errFunc + 1, returnType) : null;
            Lua.lua_settop(L, oldTop);
            return ret;
        }
    }
}
