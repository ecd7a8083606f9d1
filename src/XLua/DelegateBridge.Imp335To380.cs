/*
 * Forwards typed C# calls to a Lua function through the shared Lua state of luaEnv. Each method
 * locks luaEnvLock and gets a base stack index from pcall_prepare. It then pushes its parameters
 * in declaration order, using a push routine chosen by parameter type, and calls PCall with the
 * matching argument count and one or zero results. Where there is a result, it converts the value
 * at errFunc + 1 to the declared return type, and every method ends by cutting the stack back to
 * errFunc - 1. The methods keep no state of their own; they share luaEnv, its translator and the
 * errorFuncRef and luaReference fields of this partial class, so the order lock, prepare, push,
 * call, read, truncate must hold in each of them.
 */
namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        
        
        /// <summary>
        /// Calls the Lua function with an object and an int and returns its first result as
        /// EquipItem. The later methods follow the same steps, so this one carries the detailed
        /// notes. Each step depends on the stack layout the previous step left, so the lines inside
        /// the lock must not be reordered.
        /// </summary>
        public EquipItem __Gen_Delegate_Imp335(object p0, int p1)
        {
            // The Lua stack behind rawL is one shared structure. Without the lock, two threads
            // pushing at once could interleave their arguments and break the indexes derived from
            // errFunc. The lock statement releases the monitor even if a call inside it throws.
            lock (luaEnv.luaEnvLock)
            {
                // The state pointer is read inside the lock, so every native call below works on
                // the state the lock guards.
                System.IntPtr L = luaEnv.rawL;
                // The index returned here is the reference point for the rest of the method: the
                // result is read at errFunc + 1 and the stack is truncated to errFunc - 1. For
                // example, if errFunc comes back as 6, the return value is read from slot 7 and
                // the top is then reset to 5.
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                // Object parameters go through PushAny, so the translator chooses their Lua form
                // at run time. p0 is pushed first and becomes the first Lua argument.
                translator.PushAny(L, p0);
                // The int is pushed natively as a Lua integer rather than passed to PushAny, which
                // would first box it into an object.
                LuaDLL.Lua.xlua_pushinteger(L, p1);
                
                // The 2 must equal the number of values pushed after pcall_prepare, and the 1 is
                // the number of results asked for. Adding a parameter means changing both the
                // pushes and this count together.
                PCall(L, 2, 1, errFunc);
                // The result is converted while it still sits on the stack. GetObject is told the
                // target type, and the cast throws InvalidCastException if it returns an object of
                // another type.
                EquipItem __gen_ret = (EquipItem)translator.GetObject(L, errFunc + 1, typeof(EquipItem));
                // Setting the top to errFunc - 1 removes the result and the slot at errFunc, which
                // returns the stack to the height it had before pcall_prepare. Leaving this out
                // would let every call leave values behind.
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, one Collection&lt;PaintingModel&gt; out. It follows the same steps as
        /// Imp335 with a single argument.
        /// </summary>
        public UIBinding.Collection<PaintingModel> __Gen_Delegate_Imp336(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                // Only one value was pushed after pcall_prepare, so the argument count here is 1.
                PCall(L, 1, 1, errFunc);
                // typeof receives the closed generic type, so the translator is asked for exactly
                // Collection<PaintingModel>.
                UIBinding.Collection<PaintingModel> __gen_ret = (UIBinding.Collection<PaintingModel>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<PaintingModel>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Called only for its side effects: it passes an object, an int and an object to Lua and
        /// returns nothing.
        /// </summary>
        public void __Gen_Delegate_Imp337(object p0, int p1, object p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                LuaDLL.Lua.xlua_pushinteger(L, p1);
                translator.PushAny(L, p2);
                
                // Zero results are requested, so no value above errFunc is read back or converted.
                PCall(L, 3, 0, errFunc);
                
                // A void call still needs this truncation, because the slot at errFunc is still on
                // the stack after PCall.
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Returns a Cost. The result is not fetched through GetObject and a cast but through the
        /// translator's typed Get overload.
        /// </summary>
        public Cost __Gen_Delegate_Imp338(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                
                // Two arguments were pushed and one result is requested, as in Imp335.
                PCall(L, 2, 1, errFunc);
                Cost __gen_ret;
                // Get writes the value at errFunc + 1 straight into __gen_ret through its out
                // parameter, so the declaration above needs no initial value.
                translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes six objects to Lua and expects no result.
        /// </summary>
        public void __Gen_Delegate_Imp339(object p0, object p1, object p2, object p3, object p4, object p5)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                // The pushes run p0 through p5 in order, so Lua receives them as arguments one to
                // six in the same order.
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                translator.PushAny(L, p2);
                translator.PushAny(L, p3);
                translator.PushAny(L, p4);
                translator.PushAny(L, p5);
                
                // The 6 must equal the six PushAny calls above. If a parameter is removed, this
                // count has to drop with it.
                PCall(L, 6, 0, errFunc);
                
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Returns a collection whose element type is a nested class of Settings_LanguagePage. The
        /// nested name appears both in the cast and in the typeof below, so renaming either class
        /// means changing this method.
        /// </summary>
        public UIBinding.Collection<Settings_LanguagePage.LanguageItemModel> __Gen_Delegate_Imp340(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                // The same closed generic type is used in both the cast and the typeof, so the
                // value is asked for and checked as exactly this collection type.
                UIBinding.Collection<Settings_LanguagePage.LanguageItemModel> __gen_ret = (UIBinding.Collection<Settings_LanguagePage.LanguageItemModel>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<Settings_LanguagePage.LanguageItemModel>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes two objects and a double to Lua, with no result.
        /// </summary>
        public void __Gen_Delegate_Imp341(object p0, object p1, double p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                // The double goes through lua_pushnumber, the Lua float push, while int parameters
                // elsewhere in the file use xlua_pushinteger. A value such as 0.5 therefore
                // arrives in Lua as 0.5, not cut to an integer.
                LuaDLL.Lua.lua_pushnumber(L, p2);
                
                // Three pushes match the argument count of 3, and no result is requested.
                PCall(L, 3, 0, errFunc);
                
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Passes two objects to Lua and returns a UnityEngine.Texture2D.
        /// </summary>
        public UnityEngine.Texture2D __Gen_Delegate_Imp342(object p0, object p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                
                PCall(L, 2, 1, errFunc);
                // Texture2D is a class, so a null from GetObject passes through the cast as null,
                // while any object of another type makes the cast throw.
                UnityEngine.Texture2D __gen_ret = (UnityEngine.Texture2D)translator.GetObject(L, errFunc + 1, typeof(UnityEngine.Texture2D));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes one object and returns a GiftModel, with the same push, call, read and truncate
        /// steps as Imp335.
        /// </summary>
        public GiftModel __Gen_Delegate_Imp343(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                // The value is converted before lua_settop on the next line, since the slot at
                // errFunc + 1 is discarded by that call.
                GiftModel __gen_ret = (GiftModel)translator.GetObject(L, errFunc + 1, typeof(GiftModel));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Returns an interface type, IEnumerable&lt;int&gt;.
        /// </summary>
        public System.Collections.Generic.IEnumerable<int> __Gen_Delegate_Imp344(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                // Because the target is an interface, any object GetObject returns that implements
                // IEnumerable<int> passes the cast. Callers should rely only on the interface, not
                // on a particular collection class.
                System.Collections.Generic.IEnumerable<int> __gen_ret = (System.Collections.Generic.IEnumerable<int>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.IEnumerable<int>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same one-object, one-collection pattern as Imp336, with LuckyGiftItem as the element
        /// type.
        /// </summary>
        public UIBinding.Collection<LuckyGiftItem> __Gen_Delegate_Imp345(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                // The element type is fixed at compile time here, so a Lua result built for
                // another element type fails the cast.
                UIBinding.Collection<LuckyGiftItem> __gen_ret = (UIBinding.Collection<LuckyGiftItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<LuckyGiftItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;TeamSupplyPackageItem&gt; out.
        /// </summary>
        public UIBinding.Collection<TeamSupplyPackageItem> __Gen_Delegate_Imp346(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                // One argument and one requested result, so the return value is found at errFunc +
                // 1.
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<TeamSupplyPackageItem> __gen_ret = (UIBinding.Collection<TeamSupplyPackageItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<TeamSupplyPackageItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;HolidayPackageItem&gt; out. This type is distinct from
        /// the HolidayPackageItemRe collection returned by Imp366.
        /// </summary>
        public UIBinding.Collection<HolidayPackageItem> __Gen_Delegate_Imp347(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<HolidayPackageItem> __gen_ret = (UIBinding.Collection<HolidayPackageItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<HolidayPackageItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;PushTankItem&gt; out. It is separate from Imp351, which
        /// returns a Collection&lt;PushTankItemRe&gt;.
        /// </summary>
        public UIBinding.Collection<PushTankItem> __Gen_Delegate_Imp348(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<PushTankItem> __gen_ret = (UIBinding.Collection<PushTankItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<PushTankItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;LeagueItem&gt; out. The collections of LeagueItemRe and
        /// LeaguesItem are handled by Imp365 and Imp358.
        /// </summary>
        public UIBinding.Collection<LeagueItem> __Gen_Delegate_Imp349(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                // If errFunc is 4, the collection is read from slot 5 and the next line sets the
                // top to 3.
                UIBinding.Collection<LeagueItem> __gen_ret = (UIBinding.Collection<LeagueItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<LeagueItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;NoviceGiftItem&gt; out.
        /// </summary>
        public UIBinding.Collection<NoviceGiftItem> __Gen_Delegate_Imp350(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<NoviceGiftItem> __gen_ret = (UIBinding.Collection<NoviceGiftItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<NoviceGiftItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;PushTankItemRe&gt; out.
        /// </summary>
        public UIBinding.Collection<PushTankItemRe> __Gen_Delegate_Imp351(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<PushTankItemRe> __gen_ret = (UIBinding.Collection<PushTankItemRe>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<PushTankItemRe>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;SeniorAccountItem&gt; out.
        /// </summary>
        public UIBinding.Collection<SeniorAccountItem> __Gen_Delegate_Imp352(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<SeniorAccountItem> __gen_ret = (UIBinding.Collection<SeniorAccountItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<SeniorAccountItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;CardItem&gt; out.
        /// </summary>
        public UIBinding.Collection<CardItem> __Gen_Delegate_Imp353(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<CardItem> __gen_ret = (UIBinding.Collection<CardItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<CardItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes five values and expects no result. The third value is a Cost, which is pushed
        /// with the translator's typed Push rather than PushAny.
        /// </summary>
        public void __Gen_Delegate_Imp354(object p0, object p1, Cost p2, object p3, object p4)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                // translator.Push is chosen by the static type Cost, the push-side counterpart of
                // the typed Get in Imp338.
                translator.Push(L, p2);
                translator.PushAny(L, p3);
                translator.PushAny(L, p4);
                
                // Five values were pushed, so the argument count is 5, and no result is requested.
                PCall(L, 5, 0, errFunc);
                
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Passes one object and returns a DonationBubble.
        /// </summary>
        public DonationBubble __Gen_Delegate_Imp355(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                // The cast throws if the converted object is not a DonationBubble, and stack
                // truncation on the next line is then skipped.
                DonationBubble __gen_ret = (DonationBubble)translator.GetObject(L, errFunc + 1, typeof(DonationBubble));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;BoxInfoItem&gt; out.
        /// </summary>
        public UIBinding.Collection<BoxInfoItem> __Gen_Delegate_Imp356(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<BoxInfoItem> __gen_ret = (UIBinding.Collection<BoxInfoItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<BoxInfoItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;SignInItem&gt; out.
        /// </summary>
        public UIBinding.Collection<SignInItem> __Gen_Delegate_Imp357(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<SignInItem> __gen_ret = (UIBinding.Collection<SignInItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<SignInItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;LeaguesItem&gt; out.
        /// </summary>
        public UIBinding.Collection<LeaguesItem> __Gen_Delegate_Imp358(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<LeaguesItem> __gen_ret = (UIBinding.Collection<LeaguesItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<LeaguesItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;TankEquipItem&gt; out.
        /// </summary>
        public UIBinding.Collection<TankEquipItem> __Gen_Delegate_Imp359(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<TankEquipItem> __gen_ret = (UIBinding.Collection<TankEquipItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<TankEquipItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;TeamItemModel&gt; out.
        /// </summary>
        public UIBinding.Collection<TeamItemModel> __Gen_Delegate_Imp360(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<TeamItemModel> __gen_ret = (UIBinding.Collection<TeamItemModel>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<TeamItemModel>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes one object and returns a TeamMemberBubble, with the same steps as Imp343.
        /// </summary>
        public TeamMemberBubble __Gen_Delegate_Imp361(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                TeamMemberBubble __gen_ret = (TeamMemberBubble)translator.GetObject(L, errFunc + 1, typeof(TeamMemberBubble));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes an object, a Vector3, an int and an object to Lua, with no result.
        /// </summary>
        public void __Gen_Delegate_Imp362(object p0, UnityEngine.Vector3 p1, int p2, object p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                // Vector3 has its own push routine, PushUnityEngineVector3, so the struct is not
                // boxed into object on the way in, as PushAny would require.
                translator.PushUnityEngineVector3(L, p1);
                // The int is pushed natively as a Lua integer, between the Vector3 and the final
                // object.
                LuaDLL.Lua.xlua_pushinteger(L, p2);
                translator.PushAny(L, p3);
                
                // Four values were pushed, so the argument count is 4. The Lua function receives
                // them in the order object, vector, integer, object.
                PCall(L, 4, 0, errFunc);
                
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;TeamMemberItemModel&gt; out.
        /// </summary>
        public UIBinding.Collection<TeamMemberItemModel> __Gen_Delegate_Imp363(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<TeamMemberItemModel> __gen_ret = (UIBinding.Collection<TeamMemberItemModel>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<TeamMemberItemModel>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;IapItem&gt; out.
        /// </summary>
        public UIBinding.Collection<IapItem> __Gen_Delegate_Imp364(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<IapItem> __gen_ret = (UIBinding.Collection<IapItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<IapItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;LeagueItemRe&gt; out.
        /// </summary>
        public UIBinding.Collection<LeagueItemRe> __Gen_Delegate_Imp365(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<LeagueItemRe> __gen_ret = (UIBinding.Collection<LeagueItemRe>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<LeagueItemRe>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;HolidayPackageItemRe&gt; out.
        /// </summary>
        public UIBinding.Collection<HolidayPackageItemRe> __Gen_Delegate_Imp366(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<HolidayPackageItemRe> __gen_ret = (UIBinding.Collection<HolidayPackageItemRe>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<HolidayPackageItemRe>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;DailySelectionItem&gt; out.
        /// </summary>
        public UIBinding.Collection<DailySelectionItem> __Gen_Delegate_Imp367(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<DailySelectionItem> __gen_ret = (UIBinding.Collection<DailySelectionItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<DailySelectionItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;GoldItem&gt; out.
        /// </summary>
        public UIBinding.Collection<GoldItem> __Gen_Delegate_Imp368(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<GoldItem> __gen_ret = (UIBinding.Collection<GoldItem>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<GoldItem>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One object in, a Collection&lt;IAPChest&gt; out.
        /// </summary>
        public UIBinding.Collection<IAPChest> __Gen_Delegate_Imp369(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                
                PCall(L, 1, 1, errFunc);
                UIBinding.Collection<IAPChest> __gen_ret = (UIBinding.Collection<IAPChest>)translator.GetObject(L, errFunc + 1, typeof(UIBinding.Collection<IAPChest>));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// The only method in this file with an int result. The value is read natively with
        /// xlua_tointeger, so no translator conversion or cast is involved.
        /// </summary>
        public int __Gen_Delegate_Imp370(object p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                translator.PushAny(L, p0);
                LuaDLL.Lua.xlua_pushinteger(L, p1);
                
                PCall(L, 2, 1, errFunc);
                // If errFunc is 6, the integer is taken from slot 7 and then lua_settop(L, 5)
                // discards it. Swapping these two lines would read from above the new top.
                int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// From here to the end, each method takes one bool, passes it as the only Lua argument and
        /// returns an interface type.
        /// </summary>
        public ILuckyGiftCfgData __Gen_Delegate_Imp371(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                // The translator is fetched even though the only push is native, because the
                // GetObject call after PCall still needs it.
                ObjectTranslator translator = luaEnv.translator;
                // lua_pushboolean sends the bool as a Lua boolean, so the Lua function sees true
                // or false, not a number.
                LuaDLL.Lua.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                // The target is an interface, so any returned object that implements
                // ILuckyGiftCfgData passes the cast, and a null stays null.
                ILuckyGiftCfgData __gen_ret = (ILuckyGiftCfgData)translator.GetObject(L, errFunc + 1, typeof(ILuckyGiftCfgData));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One bool in, an ISeniorAccountCfgData out, with the same steps as Imp371.
        /// </summary>
        public ISeniorAccountCfgData __Gen_Delegate_Imp372(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                ISeniorAccountCfgData __gen_ret = (ISeniorAccountCfgData)translator.GetObject(L, errFunc + 1, typeof(ISeniorAccountCfgData));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One bool in, an IGoldPackageCfgData out.
        /// </summary>
        public IGoldPackageCfgData __Gen_Delegate_Imp373(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                IGoldPackageCfgData __gen_ret = (IGoldPackageCfgData)translator.GetObject(L, errFunc + 1, typeof(IGoldPackageCfgData));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One bool in, an IUnlockLimitData out.
        /// </summary>
        public IUnlockLimitData __Gen_Delegate_Imp374(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                IUnlockLimitData __gen_ret = (IUnlockLimitData)translator.GetObject(L, errFunc + 1, typeof(IUnlockLimitData));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One bool in, an IPropCfgData out.
        /// </summary>
        public IPropCfgData __Gen_Delegate_Imp375(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                IPropCfgData __gen_ret = (IPropCfgData)translator.GetObject(L, errFunc + 1, typeof(IPropCfgData));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One bool in, an IExpCfgData out.
        /// </summary>
        public IExpCfgData __Gen_Delegate_Imp376(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                IExpCfgData __gen_ret = (IExpCfgData)translator.GetObject(L, errFunc + 1, typeof(IExpCfgData));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One bool in, an IDailyGiftCfgData out.
        /// </summary>
        public IDailyGiftCfgData __Gen_Delegate_Imp377(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                IDailyGiftCfgData __gen_ret = (IDailyGiftCfgData)translator.GetObject(L, errFunc + 1, typeof(IDailyGiftCfgData));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One bool in, an ICommonTaskCfgData out.
        /// </summary>
        public ICommonTaskCfgData __Gen_Delegate_Imp378(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                ICommonTaskCfgData __gen_ret = (ICommonTaskCfgData)translator.GetObject(L, errFunc + 1, typeof(ICommonTaskCfgData));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One bool in, an IMiscCfgData out.
        /// </summary>
        public IMiscCfgData __Gen_Delegate_Imp379(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                IMiscCfgData __gen_ret = (IMiscCfgData)translator.GetObject(L, errFunc + 1, typeof(IMiscCfgData));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// One bool in, an ITankAttrCfgData out. Like every other method here, it reads its result
        /// before truncating the stack to errFunc - 1.
        /// </summary>
        public ITankAttrCfgData __Gen_Delegate_Imp380(bool p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_pushboolean(L, p0);
                
                PCall(L, 1, 1, errFunc);
                ITankAttrCfgData __gen_ret = (ITankAttrCfgData)translator.GetObject(L, errFunc + 1, typeof(ITankAttrCfgData));
                LuaDLL.Lua.lua_settop(L, errFunc-1);
                return __gen_ret;
            }
        }
    }
}
