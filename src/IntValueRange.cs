/*
 * Stores a serializable pair of integer bounds that the constructor and SetRange both overwrite
 * together, each defaulting to zero.
 */
using System;
using UnityEngine;

/// <summary>
/// int的范围值,适合一般的属性等。
/// </summary>
[Serializable]
public struct IntValueRange 
{
	public IntValueRange(int min=0, int max=0)
    {
    	this.min = min;
    	this.max = max;
    }
	public void SetRange(int min=0, int max=0)
	{
    	this.min = min;
    	this.max = max;
	}
	public int min;
	public int max;
	/// <summary>
	/// For min 1 and max 5 this returns [IntValueRange: min=1, max=5].
	/// </summary>
	public override string ToString ()
	{
		return string.Format ("[IntValueRange: min={0}, max={1}]", min, max);
	}
}
