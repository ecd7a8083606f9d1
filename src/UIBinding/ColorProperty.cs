/*
 * A serializable Property of Color, with only the default constructor.
 */
using System;
using UnityEngine;

namespace UIBinding
{
    [Serializable]
    public class ColorProperty : Property<Color>
    {
    }
}
