// Stands in for xLua's ObjectTranslatorPool: finds the translator of a Lua state.
using System;
using System.Collections.Generic;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();

        private readonly Dictionary<IntPtr, ObjectTranslator> _translators = new Dictionary<IntPtr, ObjectTranslator>();

        /// <summary>Finds the translator of a state or of one of its coroutines.</summary>
        public ObjectTranslator Find(IntPtr L)
        {
            lock (_translators)
            {
                ObjectTranslator translator;
                if (_translators.TryGetValue(L, out translator))
                    return translator;
                _translators.TryGetValue(KeraLua.Lua.FromIntPtr(L).MainThread.Handle, out translator);
                return translator;
            }
        }

        internal void Add(IntPtr L, ObjectTranslator translator)
        {
            lock (_translators)
                _translators[L] = translator;
        }

        internal void Remove(IntPtr L)
        {
            lock (_translators)
                _translators.Remove(L);
        }
    }
}
