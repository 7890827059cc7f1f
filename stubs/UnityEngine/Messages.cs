// Stand-in for Unity's message dispatch (engine is not rebuilt): finds methods by name on any access level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

internal static class Messages
{
    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();

    internal static MethodInfo Find(Type type, string name)
    {
        if (s_Cache.TryGetValue((type, name), out MethodInfo m))
        {
            return m;
        }
        for (Type t = type; t != null && m == null; t = t.BaseType)
        {
            foreach (MethodInfo mi in t.GetMethods(Flags))
            {
                if (mi.Name == name && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length < m.GetParameters().Length))
                {
                    m = mi;
                }
            }
        }
        return s_Cache[(type, name)] = m;
    }

    internal static bool Call(Component c, string name) => Send(c, name, null);

    internal static bool Send(Component c, string name, object arg)
    {
        MethodInfo m = Find(c.GetType(), name);
        if (m != null)
        {
            Invoke(c, m, arg);
        }
        return m != null;
    }

    internal static void Invoke(Component c, MethodInfo m, object arg)
    {
        try
        {
            object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            if (r is IEnumerator e && c is MonoBehaviour mb)
            {
                mb.StartCoroutine(e);
            }
        }
        catch (Exception ex) when (ex is TargetInvocationException || ex is ArgumentException)
        {
            Engine.Report(ex.InnerException ?? ex);
        }
    }
}
