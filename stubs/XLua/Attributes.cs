// Stand-in for xLua's code-generation attributes: markers only, since this stand-in binds by reflection and finds generated wraps by name.
using System;

namespace XLua
{
    public enum GenFlag
    {
        No = 0,
        GCOptimize = 1
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = false)]
    public class LuaCallCSharpAttribute : Attribute
    {
        public GenFlag Flag { get; private set; }

        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
            Flag = flag;
        }
    }

    [AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class CSharpCallLuaAttribute : Attribute
    {
    }

    // Marks the static methods that native Lua calls back, as the generated wraps do.
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
