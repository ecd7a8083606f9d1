/*
 * Calls a Lua function held by reference from C#, using one method for each parameter and return
 * shape of the partial DelegateBridge class. Every method follows the same sequence. It takes the
 * environment lock, lets pcall_prepare set up the stack and return a base index, and pushes its
 * arguments left to right with a push routine that matches each C# type. It then calls PCall with
 * the argument and result counts, reads any result from the slot just above the base index, and
 * truncates the stack to one below that index. The state they share is luaEnv's raw Lua state and
 * translator, plus the errorFuncRef and luaReference fields.
 */
namespace XLua
{
	using System.Collections.Generic;
	using LuaAPI = XLua.LuaDLL.Lua;
	
	public partial class DelegateBridge : DelegateBridgeBase
	{
		/// <summary>
		/// Calls the referenced Lua function with no arguments and asks for one result, which comes
		/// back as a 64-bit integer through lua_toint64.
		/// </summary>
		public long __Gen_Delegate_Imp245()
		{
			// The raw Lua state has a single stack shared by every caller, so the lock keeps
			// pushes, the call and the final truncation from interleaving with another thread's
			// call on the same environment.
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				// pcall_prepare takes the error handler reference and the function reference and
				// returns the base index. The later reads and the truncation depend on this index:
				// the first result is read at oldTop + 1, and truncating to oldTop - 1 also
				// discards the entry at oldTop. For example, if oldTop is 7, the function sits at
				// 8, and the call leaves its one result at 8. Truncating to 6 then removes both 7
				// and 8.
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				
				// The 0 is the number of arguments pushed after pcall_prepare, and the 1 is the
				// number of results wanted. Both counts must match the pushes and reads in this
				// method, or the result slot at oldTop + 1 no longer lines up.
				PCall(L, 0, 1, oldTop);
				
				// The result has to be read before the truncation below, because truncating pops
				// the slot it lives in.
				long __gen_ret = LuaAPI.lua_toint64(L, oldTop + 1);
				// Truncating to oldTop - 1 rather than oldTop also removes the entry pcall_prepare
				// placed at oldTop, so the stack returns to its height before the call.
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes two objects and a bool to Lua and expects no result. The bool is pushed as a
		/// native Lua boolean rather than through the object translator.
		/// </summary>
		public void __Gen_Delegate_Imp246(object __gen_p0, bool __gen_p1, object __gen_p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				// Arguments are pushed in parameter order, so the Lua function receives __gen_p0
				// as its first argument and __gen_p2 as its third.
				translator.PushAny(L, __gen_p0);
				LuaAPI.lua_pushboolean(L, __gen_p1);
				translator.PushAny(L, __gen_p2);
				
				// Three arguments go in and zero results are requested, so nothing is read from
				// the stack afterwards.
				PCall(L, 3, 0, oldTop);
				
				
				// A method with no result still has to truncate the stack; otherwise every call
				// would leave its prepared entries behind on the shared stack.
				LuaAPI.lua_settop(L, oldTop - 1);
			}
		}
		
		/// <summary>
		/// Passes one object and converts the single Lua result into the requested C# class through
		/// the translator.
		/// </summary>
		public LeanCloud.Realtime.AVIMConversation __Gen_Delegate_Imp247(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				// The cast is a plain reference cast. A null from GetObject passes through as
				// null, but a non-null object of another type makes the cast throw
				// InvalidCastException before the stack is truncated.
				LeanCloud.Realtime.AVIMConversation __gen_ret = (LeanCloud.Realtime.AVIMConversation)translator.GetObject(L, oldTop + 1, typeof(LeanCloud.Realtime.AVIMConversation));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Follows the same one-object, one-result pattern and returns the translator's conversion
		/// of the Lua result cast to RootModelView.
		/// </summary>
		public UIBinding.RootModelView __Gen_Delegate_Imp248(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.RootModelView __gen_ret = (UIBinding.RootModelView)translator.GetObject(L, oldTop + 1, typeof(UIBinding.RootModelView));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes four arguments and expects no result. The PageType argument uses the translator's
		/// Push overload that C# overload resolution selects for that static type, rather than
		/// PushAny.
		/// </summary>
		public void __Gen_Delegate_Imp249(object __gen_p0, object __gen_p1, PageType __gen_p2, object __gen_p3)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				translator.PushAny(L, __gen_p1);
				// This overload is chosen at compile time from the declared parameter type.
				// Changing the parameter to object would route the argument through PushAny
				// instead.
				translator.Push(L, __gen_p2);
				translator.PushAny(L, __gen_p3);
				
				PCall(L, 4, 0, oldTop);
				
				
				LuaAPI.lua_settop(L, oldTop - 1);
			}
		}
		
		/// <summary>
		/// Passes an object, three floats and another object, with no result. Each float goes to
		/// Lua through lua_pushnumber as a plain Lua number.
		/// </summary>
		public void __Gen_Delegate_Imp250(object __gen_p0, float __gen_p1, float __gen_p2, float __gen_p3, object __gen_p4)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				LuaAPI.lua_pushnumber(L, __gen_p1);
				
				LuaAPI.lua_pushnumber(L, __gen_p2);
				
				LuaAPI.lua_pushnumber(L, __gen_p3);
				
				translator.PushAny(L, __gen_p4);
				
				// The count of 5 covers the object, the three numbers and the trailing object, in
				// that order.
				PCall(L, 5, 0, oldTop);
				
				
				LuaAPI.lua_settop(L, oldTop - 1);
			}
		}
		
		/// <summary>
		/// Passes an object and two floats, then converts the single Lua result to an IEnumerator
		/// through the translator.
		/// </summary>
		public System.Collections.IEnumerator __Gen_Delegate_Imp251(object __gen_p0, float __gen_p1, float __gen_p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				LuaAPI.lua_pushnumber(L, __gen_p1);
				
				LuaAPI.lua_pushnumber(L, __gen_p2);
				
				PCall(L, 3, 1, oldTop);
				
				// The result must be something the translator can present as an IEnumerator;
				// otherwise the cast fails, as described for the reference-typed results above.
				System.Collections.IEnumerator __gen_ret = (System.Collections.IEnumerator)translator.GetObject(L, oldTop + 1, typeof(System.Collections.IEnumerator));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Takes the same arguments as __Gen_Delegate_Imp251 but requests zero results, so the Lua
		/// function's return values are discarded.
		/// </summary>
		public void __Gen_Delegate_Imp252(object __gen_p0, float __gen_p1, float __gen_p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				LuaAPI.lua_pushnumber(L, __gen_p1);
				
				LuaAPI.lua_pushnumber(L, __gen_p2);
				
				PCall(L, 3, 0, oldTop);
				
				
				LuaAPI.lua_settop(L, oldTop - 1);
			}
		}
		
		/// <summary>
		/// Passes an object, a float and an object, with no result; the float in the middle goes
		/// out as a Lua number.
		/// </summary>
		public void __Gen_Delegate_Imp253(object __gen_p0, float __gen_p1, object __gen_p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				LuaAPI.lua_pushnumber(L, __gen_p1);
				translator.PushAny(L, __gen_p2);
				
				PCall(L, 3, 0, oldTop);
				
				
				LuaAPI.lua_settop(L, oldTop - 1);
			}
		}
		
		/// <summary>
		/// Passes one object and returns the Lua result converted to a bound collection of
		/// BigFightModel.
		/// </summary>
		public UIBinding.Collection<BigFightModel> __Gen_Delegate_Imp254(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<BigFightModel> __gen_ret = (UIBinding.Collection<BigFightModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<BigFightModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Follows the same one-object, one-result pattern; only the collection's element type
		/// differs from the neighbouring methods.
		/// </summary>
		public UIBinding.Collection<DailyChargeModel> __Gen_Delegate_Imp255(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<DailyChargeModel> __gen_ret = (UIBinding.Collection<DailyChargeModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<DailyChargeModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of DailyConsumeModel, cast after
		/// GetObject.
		/// </summary>
		public UIBinding.Collection<DailyConsumeModel> __Gen_Delegate_Imp256(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<DailyConsumeModel> __gen_ret = (UIBinding.Collection<DailyConsumeModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<DailyConsumeModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of DailyPeriodModel.
		/// </summary>
		public UIBinding.Collection<DailyPeriodModel> __Gen_Delegate_Imp257(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<DailyPeriodModel> __gen_ret = (UIBinding.Collection<DailyPeriodModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<DailyPeriodModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of DailyShareModel.
		/// </summary>
		public UIBinding.Collection<DailyShareModel> __Gen_Delegate_Imp258(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<DailyShareModel> __gen_ret = (UIBinding.Collection<DailyShareModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<DailyShareModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of ExchangeModel.
		/// </summary>
		public UIBinding.Collection<ExchangeModel> __Gen_Delegate_Imp259(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<ExchangeModel> __gen_ret = (UIBinding.Collection<ExchangeModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<ExchangeModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes two objects, an int and an object, with no result. The int goes through
		/// xlua_pushinteger, so Lua sees an integer value rather than a translated object.
		/// </summary>
		public void __Gen_Delegate_Imp260(object __gen_p0, object __gen_p1, int __gen_p2, object __gen_p3)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				translator.PushAny(L, __gen_p1);
				LuaAPI.xlua_pushinteger(L, __gen_p2);
				translator.PushAny(L, __gen_p3);
				
				// The four arguments occupy the four slots above the function in push order,
				// matching the count passed here.
				PCall(L, 4, 0, oldTop);
				
				
				LuaAPI.lua_settop(L, oldTop - 1);
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of FestivalShareModel.
		/// </summary>
		public UIBinding.Collection<FestivalShareModel> __Gen_Delegate_Imp261(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<FestivalShareModel> __gen_ret = (UIBinding.Collection<FestivalShareModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<FestivalShareModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of FestivalLoginModel.
		/// </summary>
		public UIBinding.Collection<FestivalLoginModel> __Gen_Delegate_Imp262(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<FestivalLoginModel> __gen_ret = (UIBinding.Collection<FestivalLoginModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<FestivalLoginModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes two objects, two ints and a double, with no result. The ints use the integer
		/// push, and the double uses lua_pushnumber.
		/// </summary>
		public void __Gen_Delegate_Imp263(object __gen_p0, object __gen_p1, int __gen_p2, int __gen_p3, double __gen_p4)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				translator.PushAny(L, __gen_p1);
				LuaAPI.xlua_pushinteger(L, __gen_p2);
				LuaAPI.xlua_pushinteger(L, __gen_p3);
				LuaAPI.lua_pushnumber(L, __gen_p4);
				
				// The five pushed values are, in order, object, object, integer, integer and
				// number.
				PCall(L, 5, 0, oldTop);
				
				
				LuaAPI.lua_settop(L, oldTop - 1);
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of SumChargeModel.
		/// </summary>
		public UIBinding.Collection<SumChargeModel> __Gen_Delegate_Imp264(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<SumChargeModel> __gen_ret = (UIBinding.Collection<SumChargeModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<SumChargeModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of SumConsumeModel.
		/// </summary>
		public UIBinding.Collection<SumConsumeModel> __Gen_Delegate_Imp265(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<SumConsumeModel> __gen_ret = (UIBinding.Collection<SumConsumeModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<SumConsumeModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes an object and a UnityEngine.Color, with no result. The color goes through the
		/// translator's dedicated Color push instead of PushAny.
		/// </summary>
		public void __Gen_Delegate_Imp266(object __gen_p0, UnityEngine.Color __gen_p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				// PushUnityEngineColor accepts the Color value directly, so the call site does no
				// explicit boxing to object.
				translator.PushUnityEngineColor(L, __gen_p1);
				
				PCall(L, 2, 0, oldTop);
				
				
				LuaAPI.lua_settop(L, oldTop - 1);
			}
		}
		
		/// <summary>
		/// Passes an object and an int, then converts the one Lua result to an IEnumerator.
		/// </summary>
		public System.Collections.IEnumerator __Gen_Delegate_Imp267(object __gen_p0, int __gen_p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				LuaAPI.xlua_pushinteger(L, __gen_p1);
				
				PCall(L, 2, 1, oldTop);
				
				System.Collections.IEnumerator __gen_ret = (System.Collections.IEnumerator)translator.GetObject(L, oldTop + 1, typeof(System.Collections.IEnumerator));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of ActivityModel.
		/// </summary>
		public UIBinding.Collection<ActivityModel> __Gen_Delegate_Imp268(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<ActivityModel> __gen_ret = (UIBinding.Collection<ActivityModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<ActivityModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes an object and an int, then returns the Lua result converted to a single
		/// ActivityModel.
		/// </summary>
		public ActivityModel __Gen_Delegate_Imp269(object __gen_p0, int __gen_p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				LuaAPI.xlua_pushinteger(L, __gen_p1);
				
				PCall(L, 2, 1, oldTop);
				
				// The result type is looked up with typeof(ActivityModel), so GetObject is asked
				// for exactly that type before the cast.
				ActivityModel __gen_ret = (ActivityModel)translator.GetObject(L, oldTop + 1, typeof(ActivityModel));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of NoticeModel.
		/// </summary>
		public UIBinding.Collection<NoticeModel> __Gen_Delegate_Imp270(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<NoticeModel> __gen_ret = (UIBinding.Collection<NoticeModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<NoticeModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes an object and an int, then returns the Lua result converted to a single
		/// NoticeModel.
		/// </summary>
		public NoticeModel __Gen_Delegate_Imp271(object __gen_p0, int __gen_p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				LuaAPI.xlua_pushinteger(L, __gen_p1);
				
				PCall(L, 2, 1, oldTop);
				
				NoticeModel __gen_ret = (NoticeModel)translator.GetObject(L, oldTop + 1, typeof(NoticeModel));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a bound string property.
		/// </summary>
		public UIBinding.Property<string> __Gen_Delegate_Imp272(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Property<string> __gen_ret = (UIBinding.Property<string>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Property<string>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to an IntProperty.
		/// </summary>
		public UIBinding.IntProperty __Gen_Delegate_Imp273(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.IntProperty __gen_ret = (UIBinding.IntProperty)translator.GetObject(L, oldTop + 1, typeof(UIBinding.IntProperty));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a BoolProperty.
		/// </summary>
		public UIBinding.BoolProperty __Gen_Delegate_Imp274(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.BoolProperty __gen_ret = (UIBinding.BoolProperty)translator.GetObject(L, oldTop + 1, typeof(UIBinding.BoolProperty));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes four objects, a bool and a final object, with no result. Only the fifth argument
		/// is pushed as a native Lua boolean.
		/// </summary>
		public void __Gen_Delegate_Imp275(object __gen_p0, object __gen_p1, object __gen_p2, object __gen_p3, bool __gen_p4, object __gen_p5)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				translator.PushAny(L, __gen_p1);
				translator.PushAny(L, __gen_p2);
				translator.PushAny(L, __gen_p3);
				LuaAPI.lua_pushboolean(L, __gen_p4);
				translator.PushAny(L, __gen_p5);
				
				// With six arguments, the bool is the Lua function's fifth argument, and the count
				// of 6 must match these six pushes.
				PCall(L, 6, 0, oldTop);
				
				
				LuaAPI.lua_settop(L, oldTop - 1);
			}
		}
		
		/// <summary>
		/// Passes six objects, a bool and a final object, with no result, so the bool reaches Lua
		/// as the seventh argument.
		/// </summary>
		public void __Gen_Delegate_Imp276(object __gen_p0, object __gen_p1, object __gen_p2, object __gen_p3, object __gen_p4, object __gen_p5, bool __gen_p6, object __gen_p7)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				translator.PushAny(L, __gen_p1);
				translator.PushAny(L, __gen_p2);
				translator.PushAny(L, __gen_p3);
				translator.PushAny(L, __gen_p4);
				translator.PushAny(L, __gen_p5);
				LuaAPI.lua_pushboolean(L, __gen_p6);
				translator.PushAny(L, __gen_p7);
				
				// Eight arguments and zero results. If oldTop were 3, the arguments would sit at 5
				// through 12 above the function at 4, and the truncation would drop everything
				// from 3 upward.
				PCall(L, 8, 0, oldTop);
				
				
				LuaAPI.lua_settop(L, oldTop - 1);
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of PropModel.
		/// </summary>
		public UIBinding.Collection<PropModel> __Gen_Delegate_Imp277(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<PropModel> __gen_ret = (UIBinding.Collection<PropModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<PropModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes an object and a PropType, with no result. The enum is pushed through the
		/// translator's Push overload chosen by its static type.
		/// </summary>
		public void __Gen_Delegate_Imp278(object __gen_p0, PropType __gen_p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				translator.Push(L, __gen_p1);
				
				PCall(L, 2, 0, oldTop);
				
				
				LuaAPI.lua_settop(L, oldTop - 1);
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of WeaponModel.
		/// </summary>
		public UIBinding.Collection<WeaponModel> __Gen_Delegate_Imp279(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<WeaponModel> __gen_ret = (UIBinding.Collection<WeaponModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<WeaponModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of ScoreItemModel.
		/// </summary>
		public UIBinding.Collection<ScoreItemModel> __Gen_Delegate_Imp280(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<ScoreItemModel> __gen_ret = (UIBinding.Collection<ScoreItemModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<ScoreItemModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of GarageSubassemblyModel.
		/// </summary>
		public UIBinding.Collection<GarageSubassemblyModel> __Gen_Delegate_Imp281(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<GarageSubassemblyModel> __gen_ret = (UIBinding.Collection<GarageSubassemblyModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<GarageSubassemblyModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes an object and four ints, then reads one result as a bool using Lua truthiness.
		/// </summary>
		public bool __Gen_Delegate_Imp282(object __gen_p0, int __gen_p1, int __gen_p2, int __gen_p3, int __gen_p4)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				LuaAPI.xlua_pushinteger(L, __gen_p1);
				
				LuaAPI.xlua_pushinteger(L, __gen_p2);
				
				LuaAPI.xlua_pushinteger(L, __gen_p3);
				
				LuaAPI.xlua_pushinteger(L, __gen_p4);
				
				// Five arguments go in: the object first, then the four integers in parameter
				// order.
				PCall(L, 5, 1, oldTop);
				
				// lua_toboolean follows Lua's truth rules, so only nil and false give false. A Lua
				// return of 0 or an empty string yields true.
				bool __gen_ret = LuaAPI.lua_toboolean(L, oldTop + 1);
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of GarageTankModel.
		/// </summary>
		public UIBinding.Collection<GarageTankModel> __Gen_Delegate_Imp283(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<GarageTankModel> __gen_ret = (UIBinding.Collection<GarageTankModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<GarageTankModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes an object and an int, then reads the one result into a UnityEngine.Vector2 value.
		/// </summary>
		public UnityEngine.Vector2 __Gen_Delegate_Imp284(object __gen_p0, int __gen_p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				LuaAPI.xlua_pushinteger(L, __gen_p1);
				
				PCall(L, 2, 1, oldTop);
				
				// Vector2 is a value type, so the translator fills it through an out parameter
				// rather than through GetObject and a cast.
				UnityEngine.Vector2 __gen_ret;translator.Get(L, oldTop + 1, out __gen_ret);
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes an object and an int, then returns the Lua result converted to a Vector3Property.
		/// </summary>
		public UIBinding.Vector3Property __Gen_Delegate_Imp285(object __gen_p0, int __gen_p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				LuaAPI.xlua_pushinteger(L, __gen_p1);
				
				PCall(L, 2, 1, oldTop);
				
				UIBinding.Vector3Property __gen_ret = (UIBinding.Vector3Property)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Vector3Property));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Passes an object and two ints, then converts the one Lua result to an IEnumerator.
		/// </summary>
		public System.Collections.IEnumerator __Gen_Delegate_Imp286(object __gen_p0, int __gen_p1, int __gen_p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				LuaAPI.xlua_pushinteger(L, __gen_p1);
				
				LuaAPI.xlua_pushinteger(L, __gen_p2);
				
				// Three arguments and one result. The result replaces the function at oldTop + 1,
				// where the next line reads it.
				PCall(L, 3, 1, oldTop);
				
				System.Collections.IEnumerator __gen_ret = (System.Collections.IEnumerator)translator.GetObject(L, oldTop + 1, typeof(System.Collections.IEnumerator));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of BattleChestModel.
		/// </summary>
		public UIBinding.Collection<BattleChestModel> __Gen_Delegate_Imp287(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<BattleChestModel> __gen_ret = (UIBinding.Collection<BattleChestModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<BattleChestModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of ActModel.
		/// </summary>
		public UIBinding.Collection<ActModel> __Gen_Delegate_Imp288(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<ActModel> __gen_ret = (UIBinding.Collection<ActModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<ActModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
		/// <summary>
		/// Returns the Lua result converted to a collection of BountyModel, using the same lock,
		/// prepare, push, call, read and truncate sequence as every other method here.
		/// </summary>
		public UIBinding.Collection<BountyModel> __Gen_Delegate_Imp289(object __gen_p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				var translator = luaEnv.translator;
				int oldTop = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
				translator.PushAny(L, __gen_p0);
				
				PCall(L, 1, 1, oldTop);
				
				UIBinding.Collection<BountyModel> __gen_ret = (UIBinding.Collection<BountyModel>)translator.GetObject(L, oldTop + 1, typeof(UIBinding.Collection<BountyModel>));
				LuaAPI.lua_settop(L, oldTop - 1);
				return __gen_ret;
			}
		}
		
	}
}
