// Stands in for xLua's LuaEnv: one Lua 5.4 state (KeraLua) with the C# bridge installed.
using System;
using System.Collections.Generic;
using System.Text;
using KeraLua;

namespace XLua
{
    /// <summary>
    /// DoString takes no env table and has no byte-array overload, unlike xLua's LuaEnv, whose
    /// DoString accepts both.
    /// </summary>
    public class LuaEnv : IDisposable
    {
        public delegate byte[] CustomLoader(ref string filepath);

        public readonly object luaEnvLock = new object();
        public ObjectTranslator translator;
        public LuaTable Global;

        internal int errorFuncRef;
        internal int getFieldRef;

        private readonly KeraLua.Lua _lua;
        private readonly Queue<int> _refQueue = new Queue<int>();
        private bool _disposed;

        public LuaEnv()
        {
            _lua = new KeraLua.Lua(true);
            _lua.Encoding = Encoding.UTF8;
            translator = new ObjectTranslator(this);
            ObjectTranslatorPool.Instance.Add(_lua.Handle, translator);
            translator.Init(_lua);
            _lua.PushGlobalTable();
            Global = new LuaTable(_lua.Ref(LuaRegistry.Index), this);
        }

        public IntPtr rawL
        {
            get
            {
                if (_disposed)
                    throw new ObjectDisposedException("LuaEnv");
                return _lua.Handle;
            }
        }

        /// <summary>Runs a chunk and returns what it returns (null when it returns nothing).</summary>
        public object[] DoString(string chunk, string chunkName = "chunk")
        {
            lock (luaEnvLock)
            {
                IntPtr L = rawL;
                int oldTop = _lua.GetTop();
                LuaDLL.Lua.lua_getref(L, errorFuncRef);
                int errFunc = _lua.GetTop();
                if (_lua.LoadString(chunk, chunkName) == LuaStatus.OK)
                {
                    if (_lua.PCall(0, -1, errFunc) == LuaStatus.OK)
                    {
                        _lua.Remove(errFunc);
                        return translator.PopValues(_lua, oldTop);
                    }
                }
                ThrowExceptionFromError(oldTop);
                return null;
            }
        }

        /// <summary>Compiles a chunk without running it; a chunk that doesn't compile throws.</summary>
        public LuaFunction LoadString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            // The env argument is ignored, so the chunk runs with the global table; xLua's
            // LoadString sets env as the chunk's _ENV.
            lock (luaEnvLock)
            {
                int oldTop = _lua.GetTop();
                if (_lua.LoadString(chunk, chunkName) != LuaStatus.OK)
                    ThrowExceptionFromError(oldTop);
                return new LuaFunction(_lua.Ref(LuaRegistry.Index), this);
            }
        }

        /// <summary>
        /// Adds a searcher for require: the loader gets the module name and returns the chunk's
        /// bytes, or null when it has no such module.
        /// </summary>
        public void AddLoader(CustomLoader loader)
        {
            lock (luaEnvLock)
            {
                int oldTop = _lua.GetTop();
                _lua.GetGlobal("package");
                _lua.GetField(-1, "searchers");
                translator.PushCSFunction(_lua.Handle, L =>
                {
                    var lua = KeraLua.Lua.FromIntPtr(L);
                    string name = lua.ToString(1, false);
                    byte[] bytes = loader(ref name);
                    if (bytes == null)
                    {
                        lua.PushString("\n\tno custom loader file '" + name + "'");
                        return 1;
                    }
                    if (lua.LoadBuffer(bytes, "@" + name) != LuaStatus.OK)
                        return LuaDLL.Lua.luaL_error(L, lua.ToString(-1, false));
                    lua.PushString(name);
                    return 2;
                });
                _lua.RawSetInteger(-2, _lua.RawLen(-2) + 1);
                _lua.SetTop(oldTop);
            }
        }

        /// <summary>Releases the references that finalizers queued.</summary>
        public void Tick()
        {
            lock (luaEnvLock)
            {
                lock (_refQueue)
                {
                    while (_refQueue.Count > 0)
                        _lua.Unref(LuaRegistry.Index, _refQueue.Dequeue());
                }
            }
        }

        public void Dispose()
        {
            // Closes the state even while delegates built from Lua functions are still alive;
            // xLua's Dispose throws InvalidOperationException in that case.
            lock (luaEnvLock)
            {
                if (_disposed)
                    return;
                IntPtr handle = _lua.Handle;
                _lua.Close();
                _disposed = true;
                ObjectTranslatorPool.Instance.Remove(handle);
            }
        }

        internal void ReleaseRef(int reference, bool onOwnerThread)
        {
            if (_disposed)
                return;
            if (onOwnerThread)
            {
                lock (luaEnvLock)
                {
                    if (!_disposed)
                        _lua.Unref(LuaRegistry.Index, reference);
                }
                return;
            }
            lock (_refQueue)
                _refQueue.Enqueue(reference);
        }

        /// <summary>Takes the error value from the top, resets the stack to oldTop and throws it.</summary>
        internal void ThrowExceptionFromError(int oldTop)
        {
            // Always wraps the error text in a new LuaException; xLua's rethrows a C# exception
            // when the error value holds one.
            string message = translator.ErrorText(_lua, -1);
            _lua.SetTop(oldTop);
            throw new LuaException(message);
        }
    }
}
