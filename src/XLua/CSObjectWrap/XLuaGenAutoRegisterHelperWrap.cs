/*
 * Exposes AIStatePicker and Cost to Lua through xLua. Each __Register call fills the type's
 * instance tables (methods, getters, setters) and its class table with static callbacks. Each
 * callback reads its arguments from the Lua stack of L, calls the C# member, and pushes any
 * result. Instance callbacks find the receiver at stack index 1, as a Lua colon call leaves it,
 * while constructors find the class table there, so their real arguments start at index 2. Each
 * callback returns the number of values it pushed, and exceptions come back to Lua as errors
 * carrying the exception text.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using LuaAPI = XLua.LuaDLL.Lua;

    /// <summary>
    /// Lua wrapper for AIStatePicker, with two instance methods and a constructor that takes an
    /// AITankEntity.
    /// </summary>
    public class AIStatePickerWrap
    {
        public AIStatePickerWrap()
        {
        }

        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(AIStatePicker);
            // The counts after translator are metamethods, methods, getters and setters (0, 2, 0,
            // 0). They must match the RegisterFunc calls below, which all target the method table
            // at -3.
            Utils.BeginObjectRegister(type, L, translator, 0, 2, 0, 0, -1);
            Utils.RegisterFunc(L, -3, "GetStateEnterCond", GetStateEnterCond);
            Utils.RegisterFunc(L, -3, "PickAIStateType", PickAIStateType);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A Lua call AIStatePicker(entity) leaves the class table and the entity on the
                // stack, so gettop is 2. Any other count, or an argument not assignable to
                // AITankEntity, falls through to the invalid-arguments error.
                if ((LuaAPI.lua_gettop(L) == 2) && translator.Assignable<AITankEntity>(L, 2))
                {
                    AITankEntity p = (AITankEntity) translator.GetObject(L, 2, typeof(AITankEntity));
                    AIStatePicker obj = new AIStatePicker(p);
                    translator.Push(L, obj);
                    return 1;
                }
            }
            catch (Exception exception)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + exception);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to AIStatePicker constructor!");
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int GetStateEnterCond(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Index 1 holds the receiver of a colon call such as picker:GetStateEnterCond(t).
                AIStatePicker selfOld = (AIStatePicker) translator.FastGetCSObj(L, 1);
                AITankStateType aiStateEnterCondType;
                // The state type at index 2 selects which enter condition GetStateEnterCond
                // returns, and that single result is pushed back to Lua.
                translator.Get<AITankStateType>(L, 2, out aiStateEnterCondType);
                AIStateEnterCond stateEnterCond = selfOld.GetStateEnterCond(aiStateEnterCondType);
                translator.Push(L, stateEnterCond);
                return 1;
            }
            catch (Exception exception)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int PickAIStateType(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AIStatePicker selfOld = (AIStatePicker) translator.FastGetCSObj(L, 1);
                // Only the receiver is read; the chosen AITankStateType is pushed as the one
                // return value.
                AITankStateType type = selfOld.PickAIStateType();
                translator.Push(L, type);
                return 1;
            }
            catch (Exception exception)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + exception);
            }
        }
    }
}

namespace XLua.CSObjectWrap
{
    using System;
    using LuaAPI = XLua.LuaDLL.Lua;

    /// <summary>
    /// Lua wrapper for Cost, with two instance methods, CostType and Value readable and assignable,
    /// a static IsEqual, and None and Free as class fields.
    /// </summary>
    public class CostWrap
    {
        public CostWrap()
        {
        }

        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(Cost);
            // The counts (0, 2, 2, 2) give two methods at -3, two getters at -2 and two setters at
            // -1. CostType and Value each appear in both the getter and setter tables, so Lua
            // reads and assignments reach different callbacks.
            Utils.BeginObjectRegister(type, L, translator, 0, 2, 2, 2, -1);
            Utils.RegisterFunc(L, -3, "SetValue", SetValue);
            Utils.RegisterFunc(L, -3, "ToString", ToString);
            Utils.RegisterFunc(L, -2, "CostType", get_CostType);
            Utils.RegisterFunc(L, -2, "Value", get_Value);
            Utils.RegisterFunc(L, -1, "CostType", set_CostType);
            Utils.RegisterFunc(L, -1, "Value", set_Value);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 4, 0, 0);
            Utils.RegisterFunc(L, -4, "IsEqual", IsEqual);
            // Cost.None and Cost.Free are evaluated when __Register runs and stored as fields of
            // the class table.
            Utils.RegisterObject(L, translator, -4, "None", Cost.None);
            Utils.RegisterObject(L, translator, -4, "Free", Cost.Free);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // For example, CS.Cost(t, 5) leaves [class, t, 5] on the stack, so gettop is 3.
                // Index 2 must be assignable to CostType and index 3 must be a Lua number, which
                // xlua_tointeger turns into the int value.
                if ((LuaAPI.lua_gettop(L) == 3) && translator.Assignable<CostType>(L, 2) && (LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER))
                {
                    CostType costType;
                    translator.Get<CostType>(L, 2, out costType);
                    int value = LuaAPI.xlua_tointeger(L, 3);
                    Cost obj = new Cost(costType, value);
                    translator.Push(L, obj);
                    return 1;
                }
                // A call with no arguments leaves only the class table on the stack, so gettop is
                // 1, and a default Cost is pushed.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    Cost cost = new Cost();
                    translator.Push(L, cost);
                    return 1;
                }
            }
            catch (Exception exception)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + exception);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to Cost constructor!");
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int SetValue(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Cost self;
                // The receiver at index 1 is read into self, the cost type comes from index 2 and
                // the integer from index 3.
                translator.Get<Cost>(L, 1, out self);
                CostType costType;
                translator.Get<CostType>(L, 2, out costType);
                int value = LuaAPI.xlua_tointeger(L, 3);
                self.SetValue(costType, value);
                // Update stores the changed self back into the Lua value at index 1. Nothing is
                // pushed, so the callback returns 0.
                translator.Update(L, 1, self);
                return 0;
            }
            catch (Exception exception)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int IsEqual(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Cost a;
                // IsEqual is registered on the class table, so there is no receiver: a and b are
                // the first two arguments, as in CS.Cost.IsEqual(x, y).
                translator.Get<Cost>(L, 1, out a);
                Cost b;
                translator.Get<Cost>(L, 2, out b);
                bool flag = Cost.IsEqual(a, b);
                // The comparison result goes to Lua as a boolean.
                LuaAPI.lua_pushboolean(L, flag);
                return 1;
            }
            catch (Exception exception)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int ToString(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Cost self;
                translator.Get<Cost>(L, 1, out self);
                // The C# string from ToString is pushed as a Lua string, which is the one return
                // value.
                string str = self.ToString();
                LuaAPI.lua_pushstring(L, str);
                translator.Update(L, 1, self);
                return 1;
            }
            catch (Exception exception)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int get_CostType(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Cost self;
                translator.Get<Cost>(L, 1, out self);
                // PushCostType is the translator's pusher for CostType values, used here instead
                // of the generic Push.
                translator.PushCostType(L, self.CostType);
            }
            catch (Exception exception)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + exception);
            }
            // Reached only when the try block finished, with exactly one value pushed.
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int get_Value(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Cost self;
                translator.Get<Cost>(L, 1, out self);
                LuaAPI.xlua_pushinteger(L, self.Value);
            }
            catch (Exception exception)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + exception);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int set_CostType(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Cost cost;
                translator.Get<Cost>(L, 1, out cost);
                CostType costType;
                // For an assignment obj.CostType = t, the new value arrives at index 2 after the
                // receiver.
                translator.Get<CostType>(L, 2, out costType);
                cost.CostType = costType;
                // Update writes the modified cost back into the Lua value at index 1. A setter
                // pushes nothing, so the callback returns 0.
                translator.Update(L, 1, cost);
            }
            catch (Exception exception)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + exception);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int set_Value(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Cost cost;
                translator.Get<Cost>(L, 1, out cost);
                // The assigned value at index 2 is converted with xlua_tointeger before it is
                // stored in Value.
                cost.Value = LuaAPI.xlua_tointeger(L, 2);
                // As with the other setters, the updated cost is written back to index 1.
                translator.Update(L, 1, cost);
            }
            catch (Exception exception)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + exception);
            }
            return 0;
        }
    }
}
