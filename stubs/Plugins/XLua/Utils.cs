// Stands in for xLua's Utils: the registration calls the generated CSObjectWrap classes make.
using System;
using KeraLua;

namespace XLua
{
    public static class Utils
    {
        public const int CLS_IDX = -4;

        /// <summary>Pushes the meta, method, getter and setter tables of a type's instances.</summary>
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count,
            int getter_count, int setter_count, int type_id = -1)
        {
            var lua = LuaDLL.Lua.State(L);
            lua.CreateTable(0, meta_count);
            lua.CreateTable(0, method_count);
            lua.CreateTable(0, getter_count);
            lua.CreateTable(0, setter_count);
        }

        /// <summary>
        /// The indexers and base_type passed in go unused here, whereas xLua builds the instance
        /// __index and __newindex from them; what the four stacked tables become is left to
        /// translator.EndObject.
        /// </summary>
        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaDLL.lua_CSFunction csIndexer,
            LuaDLL.lua_CSFunction csNewIndexer, Type base_type, LuaDLL.lua_CSFunction arrayIndexer, LuaDLL.lua_CSFunction arrayNewIndexer)
        {
            translator.EndObject(L, type);
        }

        /// <summary>Pushes the class, class meta, static getter and static setter tables of a type.</summary>
        public static void BeginClassRegister(Type type, IntPtr L, LuaDLL.lua_CSFunction creator, int class_field_count,
            int static_getter_count, int static_setter_count)
        {
            var lua = LuaDLL.Lua.State(L);
            lua.CreateTable(0, class_field_count);
            lua.CreateTable(0, 0);
            lua.CreateTable(0, static_getter_count);
            lua.CreateTable(0, static_setter_count);
            ObjectTranslatorPool.Instance.Find(L).BeginClass(L, type, creator);
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            translator.EndClass(L, type);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, LuaDLL.lua_CSFunction func)
        {
            var lua = LuaDLL.Lua.State(L);
            idx = lua.AbsIndex(idx);
            lua.PushString(name);
            ObjectTranslatorPool.Instance.Find(L).PushCSFunction(L, func);
            lua.RawSet(idx);
        }

        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            var lua = LuaDLL.Lua.State(L);
            idx = lua.AbsIndex(idx);
            lua.PushString(name);
            translator.PushAny(L, obj);
            lua.RawSet(idx);
        }
    }
}
