// Stand-in for the iTween library: each call adds an iTween component that tweens in its Update.
using System;
using System.Collections;
using DG.Tweening;
using static DG.Tweening.ShortcutExtensions;
using UnityEngine;
using V4 = System.Numerics.Vector4;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
        easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
        easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
        easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    public enum LoopType { none, loop, pingPong }

    public static float cameraFadeAmount;
    static GameObject fade;

    public string type, method, _name;
    public float time, delay;
    public EaseType easeType;
    public LoopType loopType;
    public bool isRunning, isPaused;

    Hashtable args;
    GameObject owner;
    float run, wait;
    bool reverse, started, dead;
    object boxFrom;
    Action<float> apply;
    Action<object> hook;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // With an odd argument count this stub drops the last key, whereas iTween logs an error
        // and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            h[args[i]] = args[i + 1];
        }
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "move", "to");
    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, "move", "by");
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, "scale", "to");
    public static void ScaleBy(GameObject target, Hashtable args) => Launch(target, args, "scale", "by");
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, "rotate", "to");
    public static void RotateBy(GameObject target, Hashtable args) => Launch(target, args, "rotate", "by");
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, "value", "to");
    public static void PunchScale(GameObject target, Hashtable args) => Launch(target, args, "punch", "scale");
    public static void ShakeScale(GameObject target, Hashtable args) => Launch(target, args, "shake", "scale");
    public static void ShakeRotation(GameObject target, Hashtable args) => Launch(target, args, "shake", "rotation");

    static iTween Launch(GameObject go, Hashtable a, string type, string method)
    {
        iTween t = go.AddComponent<iTween>();
        t.owner = go;
        t.type = type;
        t.method = method;
        t.args = a;
        t.time = a.Contains("time") ? Convert.ToSingle(a["time"]) : 1;
        t.wait = t.delay = a.Contains("delay") ? Convert.ToSingle(a["delay"]) : 0;
        object e = a["easetype"], l = a["looptype"];
        t.easeType = e == null ? EaseType.easeOutExpo : e is string es ? Enum.Parse<EaseType>(es, true) : (EaseType)e;
        t.loopType = l == null ? LoopType.none : l is string ls ? Enum.Parse<LoopType>(ls, true) : (LoopType)l;
        t._name = a["name"] as string;
        return t;
    }

    public static GameObject CameraFadeAdd()
    {
        if (fade == null)
        {
            // iTween adds a screen-covering texture for the fade. Here the object holds nothing,
            // and the fade level lives only in cameraFadeAmount.
            fade = new GameObject("iTween Camera Fade");
        }
        return fade;
    }

    public static void CameraFadeTo(float amount, float time)
    {
        if (fade != null)
        {
            Stop(fade);
            Launch(fade, Hash("from", cameraFadeAmount, "to", amount, "time", time), "value", "to").hook = v => cameraFadeAmount = (float)v;
        }
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.Kill();
        }
    }

    public static void Stop(GameObject target, bool includechildren)
    {
        foreach (iTween t in includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>())
        {
            t.Kill();
        }
    }

    public static void Stop(GameObject target, string type)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            if (t._name == type || (t.type + t.method).StartsWith(type, StringComparison.OrdinalIgnoreCase))
            {
                t.Kill();
            }
        }
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.isPaused = true;
        }
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.isPaused = false;
        }
    }

    void Kill()
    {
        if (!dead)
        {
            dead = true;
            isRunning = false;
            enabled = false;
            Destroy(this);
        }
    }

    void Update()
    {
        if (owner != gameObject)
        {
            owner = gameObject;
            started = reverse = false;
            run = 0;
            wait = delay;
        }
        if (dead || isPaused)
        {
            return;
        }
        float dt = args["ignoretimescale"] is bool b && b ? Time.unscaledDeltaTime : Time.deltaTime;
        if (wait > 0)
        {
            wait -= dt;
            return;
        }
        if (!started)
        {
            started = isRunning = true;
            Begin();
            Call("onstart", null);
            if (dead)
            {
                return;
            }
        }
        run += dt;
        float p = time > 0 ? Math.Min(run / time, 1) : 1;
        Render(reverse ? 1 - p : p);
        if (dead || p < 1)
        {
            return;
        }
        if (loopType == LoopType.none)
        {
            Kill();
        }
        else
        {
            run = 0;
            wait = delay;
            if (loopType == LoopType.loop)
            {
                Render(0);
            }
            else
            {
                reverse = !reverse;
            }
        }
        Call("oncomplete", null);
    }

    void Render(float p)
    {
        float e = type == "punch" || type == "shake" ? p : Ease(p);
        apply(e);
        if (type == "value")
        {
            return;
        }
        Call("onupdate", null);
    }

    float Ease(float p)
    {
        switch (easeType)
        {
            case EaseType.linear:
                return p;
            case EaseType.spring:
                return (MathF.Sin(p * MathF.PI * (0.2f + 2.5f * p * p * p)) * MathF.Pow(1 - p, 2.2f) + p) * (1 + 1.2f * (1 - p));
            case EaseType.punch:
                return Punch(p);
            default:
                return EaseMath.Evaluate(Enum.Parse<Ease>(easeType.ToString().Substring(4)), p);
        }
    }

    static float Punch(float p) => p <= 0 || p >= 1 ? 0 : MathF.Pow(2, -10 * p) * MathF.Sin(p * 2 * MathF.PI / 0.3f);

    void Conflict()
    {
        foreach (iTween t in GetComponents<iTween>())
        {
            if (t != this && t.isRunning && !t.dead && type != "value" && t.type == type && t.method == method)
            {
                t.Kill();
            }
        }
    }

    void Begin()
    {
        Conflict();
        Transform tr = transform;
        bool local = args["islocal"] is bool b && b;
        V4 from = V4.Zero, to = V4.Zero, last = V4.Zero;
        switch (type + method)
        {
            case "moveto":
                from = V(local ? tr.localPosition : tr.position);
                to = Target("position", from, local, x => x.position, x => x.localPosition);
                apply = e => SetPos(tr, local, P(from + (to - from) * e));
                break;
            case "moveby":
                to = Target("amount", V4.Zero, false, null, null);
                apply = e =>
                {
                    V4 v = to * e;
                    tr.position += tr.rotation * P(v - last);
                    last = v;
                };
                break;
            case "scaleto":
                from = V(tr.localScale);
                to = Target("scale", from, true, x => x.localScale, x => x.localScale);
                apply = e => tr.localScale = P(from + (to - from) * e);
                break;
            case "scaleby":
                from = V(tr.localScale);
                to = from * Target("amount", new V4(1, 1, 1, 0), false, null, null);
                apply = e => tr.localScale = P(from + (to - from) * e);
                break;
            case "rotateto":
                from = V((local ? tr.localRotation : tr.rotation).eulerAngles);
                to = Target("rotation", from, local, x => x.eulerAngles, x => x.localEulerAngles);
                to = from + new V4(Angle(to.X - from.X), Angle(to.Y - from.Y), Angle(to.Z - from.Z), 0);
                apply = e => SetRot(tr, local, Quaternion.Euler(P(from + (to - from) * e)));
                break;
            case "rotateby":
                to = Target("amount", V4.Zero, false, null, null) * 360;
                apply = e =>
                {
                    V4 v = to * e;
                    tr.localRotation = tr.localRotation * Quaternion.Euler(P(v - last));
                    last = v;
                };
                break;
            case "valueto":
                boxFrom = args["from"];
                from = Vec(boxFrom);
                to = Vec(args["to"]);
                apply = e =>
                {
                    object v = Box(from + (to - from) * e);
                    hook?.Invoke(v);
                    Call("onupdate", v);
                };
                break;
            case "punchscale":
                from = V(tr.localScale);
                to = Target("amount", V4.Zero, false, null, null);
                apply = e => tr.localScale = P(from + to * Punch(e));
                break;
            case "shakescale":
                from = V(tr.localScale);
                to = Target("amount", V4.Zero, false, null, null);
                apply = e => tr.localScale = P(from + Shake(to, e));
                break;
            default:
                Quaternion r = tr.localRotation;
                to = Target("amount", V4.Zero, false, null, null);
                apply = e => tr.localRotation = r * Quaternion.Euler(P(Shake(to, e)));
                break;
        }
        if (args.Contains("speed"))
        {
            time = (to - from).Length() / Convert.ToSingle(args["speed"]);
        }
    }

    V4 Target(string key, V4 current, bool local, Func<Transform, Vector3> world, Func<Transform, Vector3> self)
    {
        object o = args[key];
        if (o is Vector3 v)
        {
            return V(v);
        }
        if (o is Transform t)
        {
            return V(local ? self(t) : world(t));
        }
        return new V4(Num("x", current.X), Num("y", current.Y), Num("z", current.Z), 0);
    }

    float Num(string key, float fallback)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    static V4 Shake(V4 amount, float p) => p >= 1 ? V4.Zero : amount * new V4(R(), R(), R(), 0) * (1 - p);

    static V4 Vec(object o)
    {
        switch (o)
        {
            case Color c: return new V4(c.r, c.g, c.b, c.a);
            case Vector3 v: return V(v);
            case Vector2 v: return new V4(v.x, v.y, 0, 0);
            default: return new V4(Convert.ToSingle(o), 0, 0, 0);
        }
    }

    object Box(V4 v)
    {
        switch (boxFrom)
        {
            case Color _: return new Color(v.X, v.Y, v.Z, v.W);
            case Vector3 _: return P(v);
            case Vector2 _: return new Vector2(v.X, v.Y);
            case double _: return (double)v.X;
            default: return v.X;
        }
    }

    void Call(string key, object value)
    {
        if (!(args[key] is string name))
        {
            return;
        }
        GameObject target = args[key + "target"] as GameObject ?? gameObject;
        target.SendMessage(name, value ?? args[key + "params"], SendMessageOptions.DontRequireReceiver);
    }
}
