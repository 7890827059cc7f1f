// Stand-in for Unity's Instantiate copying (engine is not rebuilt): deep copy of objects by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

internal static class Cloner
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly object Skip = new object();
    static readonly Assembly Stubs = typeof(Object).Assembly;
    static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

    internal static Object Clone(Object original, (Vector3 pos, Quaternion rot)? pose)
    {
        GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
        if (srcGo == null)
        {
            Object copy = original.CloneShallow();
            CopyFields(original, copy, new Dictionary<Object, Object>());
            return copy;
        }
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        GameObject root = CreateTree(srcGo, null, map);
        root.name = srcGo.name + "(Clone)";
        foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
        {
            if (pair.Key is Component)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
        }
        root.transform.localPosition = pose?.pos ?? srcGo.transform.position;
        root.transform.localRotation = pose?.rot ?? srcGo.transform.rotation;
        if (root.activeSelf)
        {
            root.SetActiveInHierarchy(true);
        }
        return map[original];
    }

    static GameObject CreateTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
    {
        GameObject dst = new GameObject(parent, src.name, src.transform.GetType()) { tag = src.tag, layer = src.layer, m_ActiveSelf = src.m_ActiveSelf };
        Transform st = src.transform, dt = dst.transform;
        (map[src], map[st]) = (dst, dt);
        (dt.localPosition, dt.localRotation, dt.localScale) = (st.localPosition, st.localRotation, st.localScale);
        foreach (Component c in src.m_Components)
        {
            if (c is Transform || c.m_Destroyed)
            {
                continue;
            }
            Component n = (Component)Activator.CreateInstance(c.GetType(), true);
            n.m_GameObject = dst;
            if (n is Behaviour nb)
            {
                nb.m_Enabled = ((Behaviour)c).m_Enabled;
            }
            dst.m_Components.Add(n);
            map[c] = n;
        }
        foreach (Transform child in st.m_Children)
        {
            CreateTree(child.gameObject, dt, map);
        }
        return dst;
    }

    static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object);

    static List<FieldInfo> GetFields(Type type)
    {
        if (s_Fields.TryGetValue(type, out List<FieldInfo> list))
        {
            return list;
        }
        list = new List<FieldInfo>();
        for (Type t = type; !IsCore(t); t = t.BaseType)
        {
            bool stub = t.Assembly == Stubs;
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    continue;
                }
                if (stub || (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))))
                {
                    list.Add(f);
                }
            }
        }
        s_Fields[type] = list;
        return list;
    }

    static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
    {
        foreach (FieldInfo f in GetFields(src.GetType()))
        {
            object v = CopyValue(f.GetValue(src), map);
            if (v != Skip)
            {
                f.SetValue(dst, v);
            }
        }
    }

    static object CopyValue(object v, Dictionary<Object, Object> map)
    {
        Type t = v?.GetType();
        if (v is Object o)
        {
            return map.TryGetValue(o, out Object m) ? m : o;
        }
        // A null field stays null here, whereas Unity's serializer gives a null field of a
        // [Serializable] class type a new instance.
        if (v == null || t.IsPrimitive || t.IsEnum || v is string || v is Delegate || (t.IsValueType && t.Assembly == Stubs))
        {
            return v;
        }
        if (v is Array a)
        {
            Array na = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++)
            {
                na.SetValue(CopyElement(a.GetValue(i), map), i);
            }
            return na;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList nl = (IList)Activator.CreateInstance(t);
            foreach (object e in (IList)v)
            {
                nl.Add(CopyElement(e, map));
            }
            return nl;
        }
        if (t.Assembly == Stubs || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly))
        {
            object c = t.IsValueType ? v : Activator.CreateInstance(t, true);
            CopyFields(v, c, map);
            return c;
        }
        // Any other struct is copied whole even without [Serializable], which Unity needs before
        // it copies a custom struct's fields.
        return t.IsValueType ? v : Skip;
    }

    static object CopyElement(object e, Dictionary<Object, Object> map)
    {
        object c = CopyValue(e, map);
        return c == Skip ? e : c;
    }
}
