// Stand-in for Unity's script attributes (engine is not rebuilt): markers read by AddComponent and Instantiate.
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type[] m_Types;

    public RequireComponent(params Type[] types) { m_Types = types; }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ExecuteInEditMode : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}
