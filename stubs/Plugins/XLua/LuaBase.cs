// Stands in for xLua's LuaBase, LuaTable, LuaFunction and DelegateBridgeBase: handles on Lua values kept in the registry.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using KeraLua;

namespace XLua
{
    /// <summary>
    /// Holds a registry reference and releases it once; only LuaTable.Get by string key is offered,
    /// and LuaFunction has no Call, Action or Func as xLua's does, nor LuaTable its Set,
    /// ContainsKey or ForEach.
    /// </summary>
    public abstract class LuaBase : IDisposable
    {
        protected bool disposed;
        protected internal int luaReference;
        protected internal LuaEnv luaEnv;

        protected LuaBase()
        {
        }

        protected LuaBase(int reference, LuaEnv luaenv)
        {
            luaReference = reference;
            luaEnv = luaenv;
        }

        ~LuaBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A finalizer may not touch the Lua state from the collector's thread, so it only queues the
        /// reference; LuaEnv.Tick releases it.
        /// </summary>
        public virtual void Dispose(bool disposeManagedResources)
        {
            if (disposed)
                return;
            disposed = true;
            if (luaEnv != null && luaReference != 0)
                luaEnv.ReleaseRef(luaReference, disposeManagedResources);
        }
    }

    public class LuaTable : LuaBase
    {
        public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        public TValue Get<TValue>(string key)
        {
            lock (luaEnv.luaEnvLock)
            {
                var lua = LuaDLL.Lua.State(luaEnv.rawL);
                int oldTop = lua.GetTop();
                lua.RawGetInteger(LuaRegistry.Index, luaEnv.getFieldRef);
                lua.RawGetInteger(LuaRegistry.Index, luaReference);
                lua.PushString(key);
                if (lua.PCall(2, 1, 0) != LuaStatus.OK)
                    luaEnv.ThrowExceptionFromError(oldTop);
                object value = luaEnv.translator.GetObject(lua.Handle, -1, typeof(TValue));
                lua.SetTop(oldTop);
                return value == null ? default(TValue) : (TValue)value;
            }
        }
    }

    public class LuaFunction : LuaBase
    {
        public LuaFunction(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
    }

    public abstract class DelegateBridgeBase : LuaBase
    {
        protected int errorFuncRef;

        protected DelegateBridgeBase()
        {
        }

        protected DelegateBridgeBase(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
            errorFuncRef = luaenv.errorFuncRef;
        }

        /// <summary>Calls the function below the arguments; a Lua error becomes a LuaException.</summary>
        public void PCall(IntPtr L, int nArgs, int nResults, int errFunc)
        {
            if (LuaDLL.Lua.lua_pcall(L, nArgs, nResults, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
    }

    /// <summary>Binds a Lua function to a C# delegate type (LuaTable.Get of a delegate type).</summary>
    internal sealed class LuaDelegateBridge : DelegateBridgeBase
    {
        private static readonly MethodInfo InvokeMethod = typeof(LuaDelegateBridge).GetMethod("Invoke");

        public LuaDelegateBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>
        /// Compiles an expression-tree lambda that boxes the arguments into an object array and
        /// calls Invoke, where xLua binds delegates through generated bridge code or emitted IL.
        /// </summary>
        public Delegate CreateDelegate(Type delegateType)
        {
            MethodInfo signature = delegateType.GetMethod("Invoke");
            ParameterExpression[] parameters = signature.GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression args = Expression.NewArrayInit(typeof(object),
                parameters.Select(p => (Expression)Expression.Convert(p, typeof(object))));
            Expression body = Expression.Call(Expression.Constant(this), InvokeMethod, args,
                Expression.Constant(signature.ReturnType, typeof(Type)));
            if (signature.ReturnType != typeof(void))
                body = Expression.Convert(body, signature.ReturnType);
            return Expression.Lambda(delegateType, body, parameters).Compile();
        }

        public object Invoke(object[] args, Type returnType)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
                ObjectTranslator translator = luaEnv.translator;
                foreach (object arg in args)
                    translator.PushAny(L, arg);
                bool hasResult = returnType != typeof(void);
                PCall(L, args.Length, hasResult ? 1 : 0, errFunc);
                object result = hasResult ? translator.GetObject(L, errFunc + 1, returnType) : null;
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                if (result == null && hasResult && returnType.IsValueType)
                    result = Activator.CreateInstance(returnType);
                return result;
            }
        }
    }
}
