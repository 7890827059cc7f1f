// Stand-in for Unity's Input (engine is not rebuilt): mouse and key state set by the host or tests.
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode
{
    None = 0,
    Escape = 27,
    Space = 32,
    B = 98,
    Mouse0 = 323,
    Mouse1 = 324,
    Mouse2 = 325
}

public static class Input
{
    static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
    static HashSet<KeyCode> s_Now = new HashSet<KeyCode>(), s_Prev = new HashSet<KeyCode>();

    public static Vector3 mousePosition { get; private set; }

    public static void SetMousePosition(Vector3 p) => mousePosition = p;
    public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);

    public static void SetKey(KeyCode key, bool down) => _ = down ? s_Held.Add(key) : s_Held.Remove(key);

    public static bool GetKey(KeyCode key) => s_Now.Contains(key);
    public static bool GetKeyDown(KeyCode key) => s_Now.Contains(key) && !s_Prev.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !s_Now.Contains(key) && s_Prev.Contains(key);
    public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

    /// <summary>
    /// GetKey, GetKeyDown and GetKeyUp only see keys set with SetKey after this has run, because it
    /// copies the held set into a new snapshot. Unity reads the devices itself and needs no such
    /// call.
    /// </summary>
    internal static void NewFrame()
    {
        (s_Prev, s_Now) = (s_Now, new HashSet<KeyCode>(s_Held));
    }

    internal static void ResetState()
    {
        s_Held.Clear();
        (s_Now, s_Prev, mousePosition) = (new HashSet<KeyCode>(), new HashSet<KeyCode>(), Vector3.zero);
    }
}
