// Stand-in for Unity's ContextMenu attribute (engine is not rebuilt): names a method the inspector offers
// in the component's context menu; the host's "menu" input line runs it.
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public sealed class ContextMenu : Attribute
{
    public readonly string menuItem;

    public ContextMenu(string itemName) { menuItem = itemName; }
}
