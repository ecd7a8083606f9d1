/*
 * A serializable Property of bool, with default and initial-value constructors.
 */
using System;

namespace UIBinding
{
    [Serializable]
    public class BoolProperty : Property<bool>
    {
        public BoolProperty()
        {
        }

        public BoolProperty(bool value)
            : base(value)
        {
        }
    }
}
