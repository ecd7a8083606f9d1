// Stands in for xLua's LuaDLL: each call maps onto Lua 5.4's C API through KeraLua.
using System;
using KeraLua;

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    public static class Lua
    {
        internal static KeraLua.Lua State(IntPtr L)
        {
            return KeraLua.Lua.FromIntPtr(L);
        }

        public static int lua_gettop(IntPtr L)
        {
            return State(L).GetTop();
        }

        public static void lua_settop(IntPtr L, int newTop)
        {
            State(L).SetTop(newTop);
        }

        public static LuaTypes lua_type(IntPtr L, int index)
        {
            return (LuaTypes)(int)State(L).Type(index);
        }

        public static void lua_pushnumber(IntPtr L, double number)
        {
            State(L).PushNumber(number);
        }

        public static void xlua_pushinteger(IntPtr L, int value)
        {
            State(L).PushInteger(value);
        }

        public static void lua_pushint64(IntPtr L, long value)
        {
            State(L).PushInteger(value);
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            State(L).PushBoolean(value);
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            if (str == null)
                State(L).PushNil();
            else
                State(L).PushString(str);
        }

        public static double lua_tonumber(IntPtr L, int index)
        {
            return State(L).ToNumber(index);
        }

        public static int xlua_tointeger(IntPtr L, int index)
        {
            var state = State(L);
            return state.IsInteger(index) ? (int)state.ToInteger(index) : (int)state.ToNumber(index);
        }

        public static long lua_toint64(IntPtr L, int index)
        {
            var state = State(L);
            return state.IsInteger(index) ? state.ToInteger(index) : (long)state.ToNumber(index);
        }

        public static bool lua_toboolean(IntPtr L, int index)
        {
            return State(L).ToBoolean(index);
        }

        /// <summary>Like lua_tostring: a string or a number gives its text, anything else null.</summary>
        public static string lua_tostring(IntPtr L, int index)
        {
            var state = State(L);
            var type = state.Type(index);
            return type == LuaType.String || type == LuaType.Number ? state.ToString(index, false) : null;
        }

        /// <summary>Pushes the registry value a reference names (lua_rawgeti on the registry).</summary>
        public static void lua_getref(IntPtr L, int reference)
        {
            State(L).RawGetInteger(LuaRegistry.Index, reference);
        }

        public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errFunc)
        {
            return (int)State(L).PCall(nArgs, nResults, errFunc);
        }

        /// <summary>Pushes the error handler and then the function to call; returns the handler's index.</summary>
        public static int pcall_prepare(IntPtr L, int errorFuncRef, int funcRef)
        {
            lua_getref(L, errorFuncRef);
            int errFunc = lua_gettop(L);
            lua_getref(L, funcRef);
            return errFunc;
        }

        /// <summary>
        /// Raises a Lua error from a C# function. A longjmp must not cross managed frames, so the
        /// message goes back with an error mark as the function's results, and the Lua guard that
        /// wraps every C# function (see ObjectTranslator) raises it on the Lua side.
        /// </summary>
        public static int luaL_error(IntPtr L, string message)
        {
            var state = State(L);
            state.RawGetInteger(LuaRegistry.Index, ObjectTranslatorPool.Instance.Find(L).ErrorMarkRef);
            state.PushString(message);
            return 2;
        }
    }
}
