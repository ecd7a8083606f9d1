using System;
using System.Collections.Generic;

namespace Waiting.UGUI.Collections
{
    /// <summary>
    /// Keeps released objects for reuse. onGet runs on every object handed out, onRecycle on every
    /// object given back; either may be null.
    /// </summary>
    internal class Pool<T> where T : new()
    {
        private readonly Stack<T> _stack = new Stack<T>();
        private readonly Action<T> _onGet;
        private readonly Action<T> _onRecycle;

        public Pool(Action<T> onGet, Action<T> onRecycle)
        {
            _onGet = onGet;
            _onRecycle = onRecycle;
        }

        public T Get()
        {
            T element = _stack.Count > 0 ? _stack.Pop() : new T();
            if (_onGet != null)
            {
                _onGet(element);
            }
            return element;
        }

        public void Recycle(T element)
        {
            if (_onRecycle != null)
            {
                _onRecycle(element);
            }
            _stack.Push(element);
        }
    }
}
