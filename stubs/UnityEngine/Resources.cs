// Stand-in for Unity's Resources and TextAsset (engine is not rebuilt): host-registered objects and text files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine;

public class TextAsset : Object
{
    public TextAsset(string text)
    {
        this.text = text;
        bytes = Encoding.UTF8.GetBytes(text);
    }

    public string text { get; }
    public byte[] bytes { get; internal set; }

    public override string ToString() => text;
}

public static class Resources
{
    internal static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();

    public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

    public static void Register(string path, Object obj)
    {
        s_Registered[path] = obj;
        GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
        if (go != null)
        {
            Engine.MakeAsset(go);
        }
    }

    public static Object Load(string path)
    {
        string dir = Path.GetDirectoryName(Path.Combine(Root, path)), name = Path.GetFileName(path);
        string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name) : null;
        // Unity loads only assets built into the game. This stub returns a registered object
        // first, and otherwise reads any matching file under Root as a TextAsset, whatever its
        // kind.
        return s_Registered.TryGetValue(path, out Object o) ? o : file == null ? null : new TextAsset(File.ReadAllText(file)) { bytes = File.ReadAllBytes(file), name = name };
    }

    public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

    public static Object Load(string path, Type type)
    {
        Object o = Load(path);
        return o is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : type.IsInstanceOfType(o) ? o : null;
    }
}
