// Stand-in for the Unity engine: TextAsset (a file's bytes and text).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] _bytes;
        string _text;

        /// <summary>
        /// This stub offers only this internal constructor, unlike Unity, which also has public
        /// TextAsset() and TextAsset(string) constructors.
        /// </summary>
        internal TextAsset(byte[] bytes, string name)
        {
            _bytes = bytes;
            this.name = name;
        }

        public byte[] bytes => (byte[])_bytes.Clone();

        public string text
        {
            get
            {
                if (_text == null)
                {
                    int start = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                    _text = Encoding.UTF8.GetString(_bytes, start, _bytes.Length - start);
                }
                return _text;
            }
        }

        public override string ToString() => text;
    }
}
