/*
 * A serializable Property of int, with default and initial-value constructors.
 */
using System;

namespace UIBinding
{
    [Serializable]
    public class IntProperty : Property<int>
    {
        public IntProperty()
        {
        }

        public IntProperty(int value)
            : base(value)
        {
        }
    }
}
