// Stand-in for the EasyTouch touch library: the stand-in's mouse is the one finger; gestures are raised after Update.
using UnityEngine;

/// <summary>
/// Carries only four vectors, whereas EasyTouch's Gesture also gives the finger index, touch count,
/// picked object and timing.
/// </summary>
public class Gesture
{
    public Vector2 position;
    public Vector2 startPosition;
    public Vector2 deltaPosition;
    public Vector2 swipeVector;
}

public static class EasyTouch
{
    private const float TapTolerance = 10f;
    private static bool s_Down;
    private static Vector2 s_Start;
    private static Vector2 s_Last;

    public static event System.Action<Gesture> On_TouchDown;
    public static event System.Action<Gesture> On_TouchUp;
    public static event System.Action<Gesture> On_Swipe;
    public static event System.Action<Gesture> On_SimpleTap;

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Init()
    {
        Engine.Updated += Poll;
    }

    private static void Poll()
    {
        bool pressed = Input.GetMouseButton(0);
        Vector2 pos = Input.mousePosition;
        if (!s_Down && !pressed)
        {
            return;
        }
        if (!s_Down)
        {
            s_Down = true;
            s_Start = pos;
            s_Last = pos;
        }
        Gesture g = new Gesture();
        g.position = pos;
        g.startPosition = s_Start;
        g.deltaPosition = pos - s_Last;
        g.swipeVector = g.deltaPosition;
        s_Last = pos;
        if (pressed)
        {
            Raise(On_TouchDown, g);
            if (g.deltaPosition != Vector2.zero)
            {
                Raise(On_Swipe, g);
            }
            return;
        }
        s_Down = false;
        Raise(On_TouchUp, g);
        if ((pos - s_Start).magnitude <= TapTolerance)
        {
            Raise(On_SimpleTap, g);
        }
    }

    private static void Raise(System.Action<Gesture> handler, Gesture g)
    {
        if (handler != null)
        {
            handler(g);
        }
    }
}
