/*
 * Keeps one stack of reusable GrassGroup instances per resource name. Swap pops one or
 * instantiates the named resource under Parent, UnSwap pushes one back, and Release empties every
 * stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrassObjectPools : MonoSingleton<GrassObjectPools> {
    public Transform Parent;

    Dictionary<string, Stack<GrassGroup>> pools = new Dictionary<string, Stack<GrassGroup>>();

    public GrassGroup Swap(string name) {
        if (!pools.ContainsKey(name)) {
            pools[name] = new Stack<GrassGroup>(5);
        }

        var stack = pools[name];

        // An empty stack falls back to loading and instantiating the resource, so each pool grows
        // on demand.
        return stack.Count > 0 ? stack.Pop() : Instantiate(Resources.Load<GrassGroup>(name), Parent);
    }

    public void UnSwap(string name, GrassGroup go) {
        if (!pools.ContainsKey(name)) {
            pools[name] = new Stack<GrassGroup>(5);
        }

        pools[name].Push(go);
    }

    protected override void Construct() { }

    protected override void Release() {
        pools.Clear();
    }
}
