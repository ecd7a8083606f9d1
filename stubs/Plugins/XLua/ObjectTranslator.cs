// Stands in for xLua's ObjectTranslator: moves values between C# and Lua (C# objects live in Lua as
// userdata; their members are reached through the generated wraps or by reflection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using KeraLua;
using UnityEngine;

namespace XLua
{
    public class ObjectTranslator
    {
        private const string ObjectMeta = "xlua_csobj";

        private const string Bootstrap = @"
local import_type, mark = ...
local rawequal, error, select, setmetatable, rawset, type = rawequal, error, select, setmetatable, rawset, type
local function check(...)
    if rawequal((...), mark) then
        error(select(2, ...), 2)
    end
    return ...
end
local function guard(f)
    return function(...)
        return check(f(...))
    end
end
import_type = guard(import_type)
local function namespace(prefix)
    return setmetatable({}, {
        __index = function(t, k)
            if type(k) ~= 'string' then return nil end
            local name = prefix and (prefix .. '.' .. k) or k
            local v = import_type(name)
            if v == nil then v = namespace(name) end
            rawset(t, k, v)
            return v
        end
    })
end
CS = namespace(nil)
local traceback = debug.traceback
return guard,
    function(msg) if type(msg) == 'string' then return traceback(msg, 2) end return msg end,
    function(t, k) return t[k] end
";

        private sealed class TypeInfo
        {
            public bool WrapTried;
            public int MethodsRef, GettersRef, SettersRef;
            public int ClassRef, StaticGettersRef, StaticSettersRef;
            public LuaDLL.lua_CSFunction Creator;
        }

        private sealed class MethodGroup
        {
            public string Name;
            public MethodBase[] Methods;
            public bool IsStatic;
        }

        private readonly LuaEnv _luaEnv;
        private readonly List<object> _objects = new List<object>();
        private readonly Stack<int> _freeIds = new Stack<int>();
        private readonly Dictionary<object, int> _ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        private readonly Dictionary<Type, TypeInfo> _types = new Dictionary<Type, TypeInfo>();
        private readonly Dictionary<string, MethodGroup> _methodGroups = new Dictionary<string, MethodGroup>();
        private readonly Dictionary<string, Type> _typeNames = new Dictionary<string, Type>();
        private readonly List<KeraLua.LuaFunction> _keepAlive = new List<KeraLua.LuaFunction>();
        private int _cacheRef, _guardRef, _clsIndexRef, _clsNewIndexRef, _clsCallRef;

        internal int ErrorMarkRef;

        /// <summary>
        /// Here the constructor is internal, takes only the LuaEnv and sets nothing up, so Init
        /// must run on the Lua state before anything is pushed or read; xLua's public constructor
        /// takes the Lua state as well and builds its metatables itself.
        /// </summary>
        internal ObjectTranslator(LuaEnv luaEnv)
        {
            _luaEnv = luaEnv;
        }

        internal void Init(KeraLua.Lua lua)
        {
            lua.NewTable();
            ErrorMarkRef = lua.Ref(LuaRegistry.Index);
            lua.NewTable();
            lua.NewTable();
            lua.PushString("v");
            lua.SetField(-2, "__mode");
            lua.SetMetaTable(-2);
            _cacheRef = lua.Ref(LuaRegistry.Index);

            lua.LoadString(Bootstrap, "xlua_init");
            lua.PushCFunction(Guarded(ImportType));
            lua.RawGetInteger(LuaRegistry.Index, ErrorMarkRef);
            if (lua.PCall(2, 3, 0) != LuaStatus.OK)
                throw new LuaException(lua.ToString(-1, false));
            _luaEnv.getFieldRef = lua.Ref(LuaRegistry.Index);
            _luaEnv.errorFuncRef = lua.Ref(LuaRegistry.Index);
            _guardRef = lua.Ref(LuaRegistry.Index);

            lua.NewMetaTable(ObjectMeta);
            SetMetaFunction(lua, "__index", ObjIndex);
            SetMetaFunction(lua, "__newindex", ObjNewIndex);
            SetMetaFunction(lua, "__call", ObjCall);
            SetMetaFunction(lua, "__tostring", ObjToString);
            SetMetaFunction(lua, "__eq", ObjEquals);
            SetMetaFunction(lua, "__gc", ObjCollect);
            SetMetaFunction(lua, "__add", L => Operator(L, "op_Addition", 2));
            SetMetaFunction(lua, "__sub", L => Operator(L, "op_Subtraction", 2));
            SetMetaFunction(lua, "__mul", L => Operator(L, "op_Multiply", 2));
            SetMetaFunction(lua, "__div", L => Operator(L, "op_Division", 2));
            SetMetaFunction(lua, "__unm", L => Operator(L, "op_UnaryNegation", 1));
            SetMetaFunction(lua, "__lt", L => Operator(L, "op_LessThan", 2));
            SetMetaFunction(lua, "__le", L => Operator(L, "op_LessThanOrEqual", 2));
            lua.Pop(1);
            _clsIndexRef = RefFunction(lua, ClsIndex);
            _clsNewIndexRef = RefFunction(lua, ClsNewIndex);
            _clsCallRef = RefFunction(lua, ClsCall);
        }

        #region functions handed to Lua

        private KeraLua.LuaFunction Guarded(LuaDLL.lua_CSFunction f)
        {
            KeraLua.LuaFunction raw = L =>
            {
                try
                {
                    return f(L);
                }
                catch (Exception e)
                {
                    if (e is TargetInvocationException && e.InnerException != null)
                        e = e.InnerException;
                    return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
                }
            };
            _keepAlive.Add(raw);
            return raw;
        }

        /// <summary>Pushes a C# function, wrapped so that its luaL_error raises a Lua error.</summary>
        internal void PushGuarded(KeraLua.Lua lua, KeraLua.LuaFunction raw)
        {
            lua.RawGetInteger(LuaRegistry.Index, _guardRef);
            lua.PushCFunction(raw);
            lua.PCall(1, 1, 0);
        }

        internal void PushCSFunction(IntPtr L, LuaDLL.lua_CSFunction f)
        {
            PushGuarded(LuaDLL.Lua.State(L), Guarded(f));
        }

        private void SetMetaFunction(KeraLua.Lua lua, string name, LuaDLL.lua_CSFunction f)
        {
            PushCSFunction(lua.Handle, f);
            lua.SetField(-2, name);
        }

        private int RefFunction(KeraLua.Lua lua, LuaDLL.lua_CSFunction f)
        {
            PushCSFunction(lua.Handle, f);
            return lua.Ref(LuaRegistry.Index);
        }

        #endregion

        #region the calls generated code makes

        public void PushAny(IntPtr L, object o)
        {
            Push(LuaDLL.Lua.State(L), o);
        }

        public void Push(IntPtr L, object o)
        {
            Push(LuaDLL.Lua.State(L), o);
        }

        /// <summary>
        /// In this stub, these pushers (Vector2, Vector3, Quaternion, Color) box the struct and
        /// push it through PushAny as a fresh object userdata, a new copy on every call. The
        /// pushers of the same names that xLua generates pack the struct's fields into a struct
        /// userdata without boxing.
        /// </summary>
        public void PushUnityEngineVector2(IntPtr L, Vector2 value)
        {
            PushAny(L, value);
        }

        public void PushUnityEngineVector3(IntPtr L, Vector3 value)
        {
            PushAny(L, value);
        }

        public void PushUnityEngineQuaternion(IntPtr L, Quaternion value)
        {
            PushAny(L, value);
        }

        public void PushUnityEngineColor(IntPtr L, Color value)
        {
            PushAny(L, value);
        }

        public void PushCostType(IntPtr L, object value)
        {
            PushAny(L, value);
        }

        public object GetObject(IntPtr L, int index, Type type)
        {
            return ToObject(LuaDLL.Lua.State(L), index, type);
        }

        public void Get<T>(IntPtr L, int index, out T value)
        {
            object o = ToObject(LuaDLL.Lua.State(L), index, typeof(T));
            value = o == null ? default(T) : (T)o;
        }

        public bool Assignable<T>(IntPtr L, int index)
        {
            return Matches(LuaDLL.Lua.State(L), index, typeof(T));
        }

        public object FastGetCSObj(IntPtr L, int index)
        {
            int id = ObjectId(LuaDLL.Lua.State(L), index);
            return id < 0 ? null : _objects[id];
        }

        /// <summary>Writes a changed copy of a struct back into the userdata it came from.</summary>
        public void Update(IntPtr L, int index, object obj)
        {
            int id = ObjectId(LuaDLL.Lua.State(L), index);
            if (id >= 0)
                _objects[id] = obj;
        }

        #endregion

        #region values

        internal void Push(KeraLua.Lua lua, object o)
        {
            if (o == null)
            {
                lua.PushNil();
                return;
            }
            switch (Type.GetTypeCode(o.GetType()))
            {
                case TypeCode.Boolean:
                    lua.PushBoolean((bool)o);
                    return;
                case TypeCode.String:
                    lua.PushString((string)o);
                    return;
                case TypeCode.Single:
                case TypeCode.Double:
                // Decimal is turned into a Lua double here, so digits beyond double precision are
                // lost. xLua instead pushes a decimal as a packed struct userdata that keeps its
                // exact value.
                case TypeCode.Decimal:
                    lua.PushNumber(Convert.ToDouble(o));
                    return;
            }
            if (IsNumeric(o.GetType()))
            {
                lua.PushInteger(Convert.ToInt64(o));
                return;
            }
            var luaBase = o as LuaBase;
            if (luaBase != null)
                lua.RawGetInteger(LuaRegistry.Index, luaBase.luaReference);
            else if (o is IntPtr)
                lua.PushLightUserData((IntPtr)o);
            else
                PushObject(lua, o);
        }

        /// <summary>
        /// Pushes a C# object as userdata. A class instance keeps one userdata while Lua holds it;
        /// a struct is pushed as a new copy each time.
        /// </summary>
        private void PushObject(KeraLua.Lua lua, object o)
        {
            bool byReference = !o.GetType().IsValueType;
            int id;
            if (byReference && _ids.TryGetValue(o, out id))
            {
                lua.RawGetInteger(LuaRegistry.Index, _cacheRef);
                if (lua.RawGetInteger(-1, id) == LuaType.UserData)
                {
                    lua.Remove(-2);
                    return;
                }
                lua.Pop(2);
            }
            if (_freeIds.Count > 0)
            {
                id = _freeIds.Pop();
                _objects[id] = o;
            }
            else
            {
                id = _objects.Count;
                _objects.Add(o);
            }
            Marshal.WriteInt32(lua.NewUserData(sizeof(int)), id);
            lua.SetMetaTable(ObjectMeta);
            if (!byReference)
                return;
            _ids[o] = id;
            lua.RawGetInteger(LuaRegistry.Index, _cacheRef);
            lua.PushCopy(-2);
            lua.RawSetInteger(-2, id);
            lua.Pop(1);
        }

        private int ObjectId(KeraLua.Lua lua, int index)
        {
            if (lua.Type(index) != LuaType.UserData)
                return -1;
            IntPtr p = lua.TestUserData(index, ObjectMeta);
            return p == IntPtr.Zero ? -1 : Marshal.ReadInt32(p);
        }

        private object CSObject(KeraLua.Lua lua, int index)
        {
            int id = ObjectId(lua, index);
            return id < 0 ? null : _objects[id];
        }

        private static bool IsNumeric(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Char:
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return !t.IsEnum;
                default:
                    return false;
            }
        }

        private static Type ListElement(Type t)
        {
            if (t.IsArray)
                return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return t.GetGenericArguments()[0];
            return null;
        }

        /// <summary>Whether the Lua value at index can be handed to a C# parameter of type t.</summary>
        internal bool Matches(KeraLua.Lua lua, int index, Type t)
        {
            if (t == typeof(object))
                return true;
            Type underlying = Nullable.GetUnderlyingType(t);
            switch (lua.Type(index))
            {
                case LuaType.None:
                case LuaType.Nil:
                    return !t.IsValueType || underlying != null;
                case LuaType.Boolean:
                    return (underlying ?? t) == typeof(bool);
                case LuaType.Number:
                    t = underlying ?? t;
                    return IsNumeric(t) || t.IsEnum;
                case LuaType.String:
                    return t == typeof(string);
                case LuaType.Table:
                    return t.IsAssignableFrom(typeof(LuaTable)) || ListElement(t) != null;
                case LuaType.Function:
                    return typeof(Delegate).IsAssignableFrom(t) && t != typeof(Delegate) && t != typeof(MulticastDelegate);
                case LuaType.LightUserData:
                    return t == typeof(IntPtr);
                case LuaType.UserData:
                    object o = CSObject(lua, index);
                    if (o == null || t.IsInstanceOfType(o))
                        return true;
                    t = underlying ?? t;
                    return (IsNumeric(t) || t.IsEnum) && (o is Enum || IsNumeric(o.GetType()));
                default:
                    return false;
            }
        }

        /// <summary>Converts the Lua value at index to type t; null when it can't.</summary>
        internal object ToObject(KeraLua.Lua lua, int index, Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            index = lua.AbsIndex(index);
            switch (lua.Type(index))
            {
                case LuaType.Boolean:
                    return t == typeof(bool) || t == typeof(object) ? (object)lua.ToBoolean(index) : null;
                case LuaType.Number:
                    object number = lua.IsInteger(index) ? (object)lua.ToInteger(index) : lua.ToNumber(index);
                    return t == typeof(object) ? number : ConvertNumber(number, t);
                case LuaType.String:
                    return t == typeof(string) || t == typeof(object) ? lua.ToString(index, false) : null;
                case LuaType.Table:
                    if (t.IsAssignableFrom(typeof(LuaTable)))
                    {
                        lua.PushCopy(index);
                        return new LuaTable(lua.Ref(LuaRegistry.Index), _luaEnv);
                    }
                    return ListElement(t) != null ? ToList(lua, index, t) : null;
                case LuaType.Function:
                    if (!Matches(lua, index, t))
                        return null;
                    lua.PushCopy(index);
                    return new LuaDelegateBridge(lua.Ref(LuaRegistry.Index), _luaEnv).CreateDelegate(t);
                case LuaType.LightUserData:
                    return t == typeof(IntPtr) || t == typeof(object) ? (object)lua.ToUserData(index) : null;
                case LuaType.UserData:
                    object o = CSObject(lua, index);
                    if (o == null || t.IsInstanceOfType(o))
                        return o;
                    return (o is Enum || IsNumeric(o.GetType())) ? ConvertNumber(o, t) : null;
                default:
                    return null;
            }
        }

        private static object ConvertNumber(object number, Type t)
        {
            if (t.IsEnum)
                return Enum.ToObject(t, Convert.ToInt64(number));
            if (!IsNumeric(t))
                return null;
            if (number is double && t != typeof(float) && t != typeof(double) && t != typeof(decimal))
                number = (long)(double)number;
            return Convert.ChangeType(number is Enum ? Convert.ToInt64(number) : number, t);
        }

        private object ToList(KeraLua.Lua lua, int index, Type t)
        {
            Type element = ListElement(t);
            int count = (int)lua.RawLen(index);
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            for (int i = 1; i <= count; i++)
            {
                lua.RawGetInteger(index, i);
                list.Add(ToObject(lua, -1, element));
                lua.Pop(1);
            }
            if (!t.IsArray)
                return list;
            Array array = Array.CreateInstance(element, count);
            list.CopyTo(array, 0);
            return array;
        }

        internal object[] PopValues(KeraLua.Lua lua, int oldTop)
        {
            int top = lua.GetTop();
            if (top == oldTop)
                return null;
            var values = new object[top - oldTop];
            for (int i = oldTop + 1; i <= top; i++)
                values[i - oldTop - 1] = ToObject(lua, i, typeof(object));
            lua.SetTop(oldTop);
            return values;
        }

        internal string ErrorText(KeraLua.Lua lua, int index)
        {
            switch (lua.Type(index))
            {
                case LuaType.String:
                case LuaType.Number:
                    return lua.ToString(index, false);
                case LuaType.UserData:
                    object o = CSObject(lua, index);
                    return o != null ? o.ToString() : "userdata";
                default:
                    return lua.TypeName(index);
            }
        }

        #endregion

        #region types and registration

        private TypeInfo Info(KeraLua.Lua lua, Type type)
        {
            TypeInfo info;
            if (!_types.TryGetValue(type, out info))
            {
                info = new TypeInfo();
                _types[type] = info;
            }
            if (!info.WrapTried)
            {
                info.WrapTried = true;
                MethodInfo register = FindWrap(type);
                if (register != null)
                    register.Invoke(null, new object[] { lua.Handle });
            }
            return info;
        }

        /// <summary>Finds the generated XLua.CSObjectWrap.&lt;type name without dots&gt;Wrap of a type.</summary>
        private static MethodInfo FindWrap(Type type)
        {
            if (type.IsGenericType || type.FullName == null)
                return null;
            string name = "XLua.CSObjectWrap." + type.FullName.Replace(".", "").Replace("+", "") + "Wrap";
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type wrap = assembly.GetType(name, false);
                if (wrap != null)
                    return wrap.GetMethod("__Register", BindingFlags.Public | BindingFlags.Static);
            }
            return null;
        }

        internal void BeginClass(IntPtr L, Type type, LuaDLL.lua_CSFunction creator)
        {
            Info(LuaDLL.Lua.State(L), type).Creator = creator;
        }

        /// <summary>Takes the object tables (meta, methods, getters, setters) off the stack.</summary>
        internal void EndObject(IntPtr L, Type type)
        {
            var lua = LuaDLL.Lua.State(L);
            TypeInfo info = Info(lua, type);
            info.SettersRef = lua.Ref(LuaRegistry.Index);
            info.GettersRef = lua.Ref(LuaRegistry.Index);
            info.MethodsRef = lua.Ref(LuaRegistry.Index);
            lua.Pop(1);
        }

        /// <summary>Takes the class tables (class, meta, static getters, static setters) off the stack.</summary>
        internal void EndClass(IntPtr L, Type type)
        {
            var lua = LuaDLL.Lua.State(L);
            TypeInfo info = Info(lua, type);
            info.StaticSettersRef = lua.Ref(LuaRegistry.Index);
            info.StaticGettersRef = lua.Ref(LuaRegistry.Index);
            FillClassMeta(lua, type);
            lua.SetMetaTable(-2);
            info.ClassRef = lua.Ref(LuaRegistry.Index);
        }

        private void FillClassMeta(KeraLua.Lua lua, Type type)
        {
            lua.RawGetInteger(LuaRegistry.Index, _clsIndexRef);
            lua.SetField(-2, "__index");
            lua.RawGetInteger(LuaRegistry.Index, _clsNewIndexRef);
            lua.SetField(-2, "__newindex");
            lua.RawGetInteger(LuaRegistry.Index, _clsCallRef);
            lua.SetField(-2, "__call");
            PushObject(lua, type);
            lua.SetField(-2, "__cstype");
        }

        /// <summary>Pushes the class table that stands for a type in Lua (CS.Namespace.Type).</summary>
        private void PushClass(KeraLua.Lua lua, Type type)
        {
            TypeInfo info = Info(lua, type);
            if (info.ClassRef == 0)
            {
                lua.NewTable();
                lua.NewTable();
                FillClassMeta(lua, type);
                lua.SetMetaTable(-2);
                info.ClassRef = lua.Ref(LuaRegistry.Index);
            }
            lua.RawGetInteger(LuaRegistry.Index, info.ClassRef);
        }

        private Type FindType(string name)
        {
            Type type;
            if (_typeNames.TryGetValue(name, out type))
                return type;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(name, false);
                if (type != null)
                {
                    _typeNames[name] = type;
                    return type;
                }
            }
            return null;
        }

        private int ImportType(IntPtr L)
        {
            var lua = LuaDLL.Lua.State(L);
            Type type = FindType(lua.ToString(1, false));
            if (type == null)
                lua.PushNil();
            else
                PushClass(lua, type);
            return 1;
        }

        #endregion

        #region metamethods

        /// <summary>
        /// Looks the key at index 2 up in a table a wrap registered. A method is pushed as it is;
        /// a getter or setter (call) is called with the values at the given stack indices.
        /// </summary>
        private bool PushRegistered(KeraLua.Lua lua, int tableRef, bool call, int nResults, out int results, params int[] args)
        {
            results = 0;
            if (tableRef == 0)
                return false;
            lua.RawGetInteger(LuaRegistry.Index, tableRef);
            lua.PushCopy(2);
            if (lua.RawGet(-2) == LuaType.Nil)
            {
                lua.Pop(2);
                return false;
            }
            lua.Remove(-2);
            results = 1;
            if (!call)
                return true;
            foreach (int arg in args)
                lua.PushCopy(arg);
            if (lua.PCall(args.Length, nResults, 0) != LuaStatus.OK)
            {
                lua.RawGetInteger(LuaRegistry.Index, ErrorMarkRef);
                lua.Insert(-2);
                results = 2;
                return true;
            }
            results = nResults;
            return true;
        }

        private MethodGroup Methods(Type type, string name, bool isStatic)
        {
            string key = type.AssemblyQualifiedName + (isStatic ? "::" : ":") + name;
            MethodGroup group;
            if (!_methodGroups.TryGetValue(key, out group))
            {
                BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
                MethodBase[] methods = type.GetMethods(flags).Where(m => m.Name == name && !m.ContainsGenericParameters).ToArray();
                group = methods.Length == 0 ? null : new MethodGroup { Name = name, Methods = methods, IsStatic = isStatic };
                _methodGroups[key] = group;
            }
            return group;
        }

        /// <summary>Reads a public field, property, method or nested type by reflection.</summary>
        private bool PushMember(KeraLua.Lua lua, Type type, object target, string name)
        {
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
            FieldInfo field = type.GetField(name, flags);
            if (field != null)
            {
                Push(lua, field.GetValue(target));
                return true;
            }
            PropertyInfo property = type.GetProperties(flags).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
            if (property != null)
            {
                Push(lua, property.GetValue(target, null));
                return true;
            }
            MethodGroup group = Methods(type, name, target == null);
            if (group != null)
            {
                PushObject(lua, group);
                return true;
            }
            Type nested = target == null ? type.GetNestedType(name, BindingFlags.Public) : null;
            if (nested != null)
            {
                PushClass(lua, nested);
                return true;
            }
            return false;
        }

        private void SetMember(KeraLua.Lua lua, Type type, object target, string name, int value)
        {
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
            FieldInfo field = type.GetField(name, flags);
            if (field != null)
            {
                field.SetValue(target, ToObject(lua, value, field.FieldType));
                return;
            }
            PropertyInfo property = type.GetProperties(flags).FirstOrDefault(p => p.Name == name && p.CanWrite && p.GetIndexParameters().Length == 0);
            if (property == null)
                throw new MissingMemberException(type.FullName, name);
            property.SetValue(target, ToObject(lua, value, property.PropertyType), null);
        }

        /// <summary>Calls the first overload whose parameters take the Lua arguments from firstArg on.</summary>
        private int Invoke(KeraLua.Lua lua, string name, IEnumerable<MethodBase> methods, object target, int firstArg)
        {
            int argCount = Math.Max(0, lua.GetTop() - firstArg + 1);
            foreach (MethodBase method in methods)
            {
                ParameterInfo[] parameters = method.GetParameters();
                ParameterInfo[] inputs = parameters.Where(p => !p.IsOut).ToArray();
                if (argCount > inputs.Length || inputs.Skip(argCount).Any(p => !p.HasDefaultValue))
                    continue;
                bool matches = true;
                for (int i = 0; i < argCount && matches; i++)
                    matches = Matches(lua, firstArg + i, ParameterType(inputs[i]));
                if (!matches)
                    continue;
                var args = new object[parameters.Length];
                for (int i = 0, input = 0; i < parameters.Length; i++)
                {
                    if (parameters[i].IsOut)
                        continue;
                    args[i] = input < argCount ? ToObject(lua, firstArg + input, ParameterType(parameters[i])) : parameters[i].DefaultValue;
                    if (args[i] == null && ParameterType(parameters[i]).IsValueType)
                        args[i] = Activator.CreateInstance(ParameterType(parameters[i]));
                    input++;
                }
                var constructor = method as ConstructorInfo;
                object result = constructor != null ? constructor.Invoke(args) : method.Invoke(target, args);
                int results = 0;
                if (constructor != null || ((MethodInfo)method).ReturnType != typeof(void))
                {
                    Push(lua, result);
                    results++;
                }
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (parameters[i].ParameterType.IsByRef)
                    {
                        Push(lua, args[i]);
                        results++;
                    }
                }
                return results;
            }
            return LuaDLL.Lua.luaL_error(lua.Handle, "invalid arguments to " + name);
        }

        private static Type ParameterType(ParameterInfo parameter)
        {
            Type type = parameter.ParameterType;
            return type.IsByRef ? type.GetElementType() : type;
        }

        private int ObjIndex(IntPtr L)
        {
            var lua = LuaDLL.Lua.State(L);
            object target = CSObject(lua, 1);
            var list = target as IList;
            if (list != null && lua.IsInteger(2))
            {
                Push(lua, list[(int)lua.ToInteger(2)]);
                return 1;
            }
            if (target == null || lua.Type(2) != LuaType.String)
            {
                lua.PushNil();
                return 1;
            }
            int results;
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                TypeInfo info = Info(lua, type);
                if (PushRegistered(lua, info.MethodsRef, false, 1, out results) || PushRegistered(lua, info.GettersRef, true, 1, out results, 1))
                    return results;
            }
            if (!PushMember(lua, target.GetType(), target, lua.ToString(2, false)))
                lua.PushNil();
            return 1;
        }

        private int ObjNewIndex(IntPtr L)
        {
            var lua = LuaDLL.Lua.State(L);
            object target = CSObject(lua, 1);
            var list = target as IList;
            if (list != null && lua.IsInteger(2))
            {
                Type element = ListElement(target.GetType()) ?? typeof(object);
                list[(int)lua.ToInteger(2)] = ToObject(lua, 3, element);
                return 0;
            }
            string name = lua.ToString(2, false);
            int results;
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                if (PushRegistered(lua, Info(lua, type).SettersRef, true, 0, out results, 1, 3))
                    return results;
            }
            SetMember(lua, target.GetType(), target, name, 3);
            return 0;
        }

        private int ObjCall(IntPtr L)
        {
            var lua = LuaDLL.Lua.State(L);
            object target = CSObject(lua, 1);
            var group = target as MethodGroup;
            if (group != null)
                return group.IsStatic
                    ? Invoke(lua, group.Name, group.Methods, null, 2)
                    : Invoke(lua, group.Name, group.Methods, CSObject(lua, 2), 3);
            var callback = target as Delegate;
            if (callback != null)
                return Invoke(lua, callback.GetType().Name, new MethodBase[] { callback.GetType().GetMethod("Invoke") }, callback, 2);
            return LuaDLL.Lua.luaL_error(L, "attempt to call a C# object: " + target);
        }

        /// <summary>Arithmetic and comparison on C# objects call their operator methods.</summary>
        private int Operator(IntPtr L, string name, int arity)
        {
            var lua = LuaDLL.Lua.State(L);
            lua.SetTop(arity);
            MethodBase[] methods = new[] { CSObject(lua, 1), CSObject(lua, arity) }
                .Where(o => o != null)
                .SelectMany(o => o.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name == name))
                .ToArray();
            return Invoke(lua, name, methods, null, 1);
        }

        private int ObjToString(IntPtr L)
        {
            var lua = LuaDLL.Lua.State(L);
            object target = CSObject(lua, 1);
            lua.PushString(target == null ? "null" : target.ToString());
            return 1;
        }

        private int ObjEquals(IntPtr L)
        {
            var lua = LuaDLL.Lua.State(L);
            lua.PushBoolean(Equals(CSObject(lua, 1), CSObject(lua, 2)));
            return 1;
        }

        private int ObjCollect(IntPtr L)
        {
            var lua = LuaDLL.Lua.State(L);
            int id = ObjectId(lua, 1);
            if (id < 0)
                return 0;
            object target = _objects[id];
            int current;
            if (target != null && _ids.TryGetValue(target, out current) && current == id)
                _ids.Remove(target);
            _objects[id] = null;
            _freeIds.Push(id);
            return 0;
        }

        private Type ClassType(KeraLua.Lua lua)
        {
            lua.GetMetaTable(1);
            lua.PushString("__cstype");
            lua.RawGet(-2);
            var type = (Type)CSObject(lua, -1);
            lua.Pop(2);
            return type;
        }

        private int ClsIndex(IntPtr L)
        {
            var lua = LuaDLL.Lua.State(L);
            Type type = ClassType(lua);
            int results;
            if (lua.Type(2) != LuaType.String)
            {
                lua.PushNil();
                return 1;
            }
            if (PushRegistered(lua, Info(lua, type).StaticGettersRef, true, 1, out results))
                return results;
            if (!PushMember(lua, type, null, lua.ToString(2, false)))
                lua.PushNil();
            return 1;
        }

        private int ClsNewIndex(IntPtr L)
        {
            var lua = LuaDLL.Lua.State(L);
            Type type = ClassType(lua);
            int results;
            if (PushRegistered(lua, Info(lua, type).StaticSettersRef, true, 0, out results, 3))
                return results;
            SetMember(lua, type, null, lua.ToString(2, false), 3);
            return 0;
        }

        private int ClsCall(IntPtr L)
        {
            var lua = LuaDLL.Lua.State(L);
            Type type = ClassType(lua);
            TypeInfo info = Info(lua, type);
            if (info.Creator != null)
                return info.Creator(L);
            if (type.IsValueType && lua.GetTop() == 1)
            {
                Push(lua, Activator.CreateInstance(type));
                return 1;
            }
            return Invoke(lua, type.Name, type.GetConstructors(), null, 2);
        }

        #endregion
    }
}
