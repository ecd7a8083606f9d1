using System;

namespace UIBinding
{
    public static class UIBindingMgr
    {
        /// <summary>
        /// Names the prefab path of the page class it marks.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class)]
        public class UIBindingAttribute : Attribute
        {
            public UIBindingAttribute(string path)
            {
                Path = path;
            }

            public string Path { get; private set; }
        }
    }
}
