/*
 * Flag set of four sides, each one bit, so values combine with bitwise OR; for example Left | Top
 * is 5.
 */
using UnityEngine;
using System;

[Flags]
public enum Mode
{
    Left = 1 << 0,
    Right = 1 << 1,
    Top = 1 << 2,
    Bottom = 1 << 3
}
