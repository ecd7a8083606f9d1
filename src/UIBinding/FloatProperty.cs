/*
 * A serializable Property of float, with only the default constructor.
 */
using System;

namespace UIBinding
{
    [Serializable]
    public class FloatProperty : Property<float>
    {
    }
}
