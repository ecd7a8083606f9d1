/*
 * A serializable Property of Vector3, with only the default constructor.
 */
using System;
using UnityEngine;

namespace UIBinding
{
    [Serializable]
    public class Vector3Property : Property<Vector3>
    {
    }
}
