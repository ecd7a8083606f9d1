/*
 * A PrefabLoader that also holds a PopWindowType and an index, both set in the Inspector.
 */
using UnityEngine;

public class PopWindowLoader : PrefabLoader
{

    public PopWindowType Type;

    public int TypeIndex = 1;

}
