// Stand-in for DOTween's shortcut extensions (DOMove, DOFade, DOPath, DOKill...) on Unity components.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        const int By = 1, Blend = 2, Wrap = 4;
        static readonly V4 X = new V4(1, 0, 0, 0), Y = new V4(0, 1, 0, 0), XYZ = new V4(1, 1, 1, 0), W = new V4(0, 0, 0, 1);
        static readonly System.Random rnd = new System.Random(7);

        internal static V4 V(Vector3 v) => new V4(v.x, v.y, v.z, 0);

        internal static Vector3 P(V4 v) => new Vector3(v.X, v.Y, v.Z);

        static V4 C(Color c) => new V4(c.r, c.g, c.b, c.a);

        static Color Col(V4 v) => new Color(v.X, v.Y, v.Z, v.W);

        internal static float Angle(float a)
        {
            a %= 360;
            return a > 180 ? a - 360 : a < -180 ? a + 360 : a;
        }

        static Tweener To(object target, Func<V4> get, Action<V4> set, V4 end, float duration, V4 mask, int mode = 0)
        {
            Tweener t = new Tweener { target = target, duration = duration };
            t.setup = () =>
            {
                V4 s = get(), c = ((mode & By) != 0 ? end : end - s) * mask;
                if ((mode & Wrap) != 0)
                {
                    c = new V4(Angle(c.X), Angle(c.Y), Angle(c.Z), 0);
                }
                t.dist = c.Length();
                if ((mode & Blend) == 0)
                {
                    return e =>
                    {
                        V4 cur = get();
                        set(cur + (s + c * e - cur) * mask);
                    };
                }
                V4 last = V4.Zero;
                return e =>
                {
                    V4 v = c * e;
                    set(get() + v - last);
                    last = v;
                };
            };
            return DOTween.Add(t);
        }

        internal static void SetPos(Transform t, bool local, Vector3 p)
        {
            if (local)
            {
                t.localPosition = p;
            }
            else
            {
                t.position = p;
            }
        }

        internal static void SetRot(Transform t, bool local, Quaternion q)
        {
            if (local)
            {
                t.localRotation = q;
            }
            else
            {
                t.rotation = q;
            }
        }

        static Tweener Pos(Transform t, bool local, V4 end, float duration, V4 mask, int mode = 0) => To(t, () => V(local ? t.localPosition : t.position), v => SetPos(t, local, P(v)), end, duration, mask, mode);

        static Tweener Rot(Transform t, bool local, Vector3 end, float duration, int mode) => To(t, () => V((local ? t.localRotation : t.rotation).eulerAngles), v => SetRot(t, local, Quaternion.Euler(P(v))), V(end), duration, XYZ, mode);

        static Tweener Scale(Transform t, V4 end, float duration, V4 mask) => To(t, () => V(t.localScale), v => t.localScale = P(v), end, duration, mask);

        /// <summary>
        /// snapping is ignored by every move shortcut in this stub, while DOTween rounds the
        /// tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => Pos(t, false, V(endValue), duration, XYZ);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) => Pos(t, false, new V4(endValue, 0, 0, 0), duration, X);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Pos(t, false, new V4(0, endValue, 0, 0), duration, Y);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => Pos(t, true, V(endValue), duration, XYZ);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) => Pos(t, true, new V4(endValue, 0, 0, 0), duration, X);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Pos(t, true, new V4(0, endValue, 0, 0), duration, Y);

        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false) => Pos(t, false, V(byValue), duration, XYZ, By | Blend);

        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false) => Pos(t, true, V(byValue), duration, XYZ, By | Blend);

        /// <summary>
        /// Any mode but Fast tweens straight to the Euler end value here, while DOTween's
        /// LocalAxisAdd and WorldAxisAdd add endValue to the current rotation.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rot(t, false, endValue, duration, mode == RotateMode.Fast ? Wrap : 0);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rot(t, true, endValue, duration, mode == RotateMode.Fast ? Wrap : 0);

        public static Tweener DOBlendableRotateBy(this Transform t, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast) => Rot(t, false, byValue, duration, By | Blend);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => Scale(t, V(endValue), duration, XYZ);

        public static Tweener DOScale(this Transform t, float endValue, float duration) => Scale(t, new V4(endValue, endValue, endValue, 0), duration, XYZ);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration) => Scale(t, new V4(endValue, 0, 0, 0), duration, X);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) => Scale(t, new V4(0, endValue, 0, 0), duration, Y);

        /// <summary>
        /// randomness is ignored in this stub, and offsets come from a generator with a fixed seed,
        /// while DOTween uses randomness to vary the shake direction.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Tweener tw = new Tweener { target = t, duration = duration, ease = Ease.Linear };
            tw.setup = () =>
            {
                Quaternion s = t.localRotation;
                int n = Math.Max(2, (int)(vibrato * duration));
                Vector3[] k = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                {
                    float a = strength * (fadeOut ? 1 - (float)i / n : 1);
                    k[i] = new Vector3(R() * a, R() * a, R() * a);
                }
                return e =>
                {
                    float f = Math.Clamp(e, 0, 1) * n;
                    int i = Math.Min((int)f, n - 1);
                    t.localRotation = s * Quaternion.Euler(k[i] + (k[i + 1] - k[i]) * (f - i));
                };
            };
            return DOTween.Add(tw);
        }

        internal static float R() => (float)rnd.NextDouble() * 2 - 1;

        /// <summary>
        /// pathMode and gizmoColor are ignored here. DOTween uses pathMode to orient a look-at
        /// path, while this stub's look-at always turns about z only.
        /// </summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) => Path(t, path, duration, pathType, resolution, false, false);

        internal static Tweener Path(Transform tr, Vector3[] wps, float duration, PathType type, int res, bool local, bool relative)
        {
            Tweener tw = new Tweener { target = tr, duration = duration };
            tw.setup = () =>
            {
                Vector3 s = local ? tr.localPosition : tr.position;
                List<Vector3> pts = new List<Vector3> { s }, smp = new List<Vector3> { s };
                foreach (Vector3 w in wps)
                {
                    pts.Add(relative ? s + w : w);
                }
                List<float> len = new List<float> { 0 };
                float[] wpLen = new float[pts.Count];
                // Every type but CatmullRom gives straight segments here, while DOTween's
                // CubicBezier reads its extra waypoints as control points.
                int steps = type == PathType.CatmullRom ? Math.Max(res, 1) : 1;
                for (int i = 0; i < pts.Count - 1; i++)
                {
                    Vector3 a = pts[Math.Max(i - 1, 0)], b = pts[i], c = pts[i + 1], d = pts[Math.Min(i + 2, pts.Count - 1)];
                    for (int k = 1; k <= steps; k++)
                    {
                        float u = (float)k / steps;
                        Vector3 p = (b * 2 + (c - a) * u + (a * 2 - b * 5 + c * 4 - d) * (u * u) + (b * 3 - a - c * 3 + d) * (u * u * u)) * 0.5f;
                        len.Add(len[len.Count - 1] + (p - smp[smp.Count - 1]).magnitude);
                        smp.Add(p);
                    }
                    wpLen[i + 1] = len[len.Count - 1];
                }
                tw.dist = len[len.Count - 1];
                int wp = -1;
                return e =>
                {
                    float dd = e * tw.dist;
                    int j = 1;
                    while (j < len.Count - 1 && len[j] < dd)
                    {
                        j++;
                    }
                    float seg = len[j] - len[j - 1];
                    Vector3 dir = smp[j] - smp[j - 1], p = smp[j - 1] + dir * (seg > 0 ? (dd - len[j - 1]) / seg : 1);
                    SetPos(tr, local, p);
                    if (tw.lookAt && seg > 0)
                    {
                        tr.rotation = Quaternion.Euler(0, 0, MathF.Atan2(dir.y, MathF.Abs(dir.x)) * (dir.x < 0 ? -1 : 1) * 57.29578f);
                    }
                    int n = 0;
                    while (n + 1 < wpLen.Length && wpLen[n + 1] <= dd)
                    {
                        n++;
                    }
                    if (n != wp)
                    {
                        wp = n;
                        tw.onWaypointChange?.Invoke(n);
                    }
                };
            };
            return DOTween.Add(tw);
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration) => To(g, () => C(g.color), v => g.color = Col(v), new V4(0, 0, 0, endValue), duration, W);

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) => To(g, () => C(g.color), v => g.color = Col(v), C(endValue), duration, V4.One);

        public static Tweener DOBlendableColor(this Graphic g, Color endValue, float duration) => To(g, () => C(g.color), v => g.color = Col(v), C(endValue), duration, V4.One, Blend);

        public static Tweener DOFade(this AudioSource a, float endValue, float duration) => To(a, () => new V4(a.volume, 0, 0, 0), v => a.volume = v.X, new V4(endValue, 0, 0, 0), duration, X);

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);

        public static int DOComplete(this Component c)
        {
            return DOTween.Each(c, t =>
            {
                if (t.loops >= 0)
                {
                    t.DoKill(true);
                }
            });
        }

        public static int DOPause(this Component c) => DOTween.Each(c, t => t.playing = false);

        public static int DOPlay(this Component c) => DOTween.Each(c, t => t.playing = true);
    }
}
