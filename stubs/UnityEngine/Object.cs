// Stand-in for Unity's Object (engine is not rebuilt): identity, fake-null after destroy, Instantiate/Destroy/Find.
using System;
using System.Linq;

namespace UnityEngine;

public class Object
{
    static int s_NextId;
    int m_Id = ++s_NextId;
    internal bool m_Destroyed;

    public virtual string name { get; set; } = "";

    public int GetInstanceID() => m_Id;

    internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

    public static bool operator ==(Object a, Object b)
    {
        bool an = IsNull(a), bn = IsNull(b);
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !IsNull(o);
    public override bool Equals(object o) => o is Object ob ? this == ob : o == null && m_Destroyed;
    public override int GetHashCode() => m_Id;
    public override string ToString() => name + " (" + GetType().FullName + ")";

    internal Object CloneShallow()
    {
        Object c = (Object)MemberwiseClone();
        c.m_Id = ++s_NextId;
        c.name = name + "(Clone)";
        return c;
    }

    public static Object Instantiate(Object original) => Cloner.Clone(original, null);

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, (position, rotation));

    public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, (position, rotation));

    public static void Destroy(Object obj) => Destroy(obj, 0f);

    public static void Destroy(Object obj, float t)
    {
        if (!IsNull(obj))
        {
            Engine.s_PendingDestroys.Add((obj, Time.time + t));
        }
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj is GameObject go)
        {
            go.DestroyNow();
        }
        else if (obj is Component c)
        {
            c.DestroyNow();
        }
        else if (obj is not null)
        {
            obj.m_Destroyed = true;
        }
    }

    public static void DontDestroyOnLoad(Object obj)
    {
        GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
        if (!IsNull(go))
        {
            go.transform.root.gameObject.m_DontDestroy = true;
        }
    }

    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

    public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);

    public static Object FindObjectOfType(Type type)
    {
        Object[] all = FindObjectsOfType(type);
        return all.Length > 0 ? all[0] : null;
    }

    /// <summary>
    /// Only components are searched here, so asking for typeof(GameObject) gives an empty array in
    /// this stub. Unity also returns the active GameObjects for that type.
    /// </summary>
    public static Object[] FindObjectsOfType(Type type) => Engine.AllGameObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components).Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray<Object>();
}
