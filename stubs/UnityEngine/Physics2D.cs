// Stand-in for Unity's Physics2D (engine is not rebuilt): moves bodies (kinematic ones by velocity only), sends trigger/collision/mouse messages for overlapping axis-aligned boxes and circles (rotation ignored), no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;

        struct Item
        {
            public Collider2D Col;
            public Rigidbody2D Body;
            public Vector2 Center, Half;
            public float Radius;
        }

        class Contact
        {
            public Collider2D A, B;
            public bool Trigger;
        }

        static Dictionary<(int, int), Contact> s_Contacts = new Dictionary<(int, int), Contact>();
        static Collider2D s_MouseTarget;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Engine.FixedStepped += Simulate;
            Engine.FrameStarted += Mouse;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 d = len > 0f ? new Vector2(direction.x / len, direction.y / len) : new Vector2(0f, 0f);
            RaycastHit2D best = default;
            float bestT = float.PositiveInfinity;
            foreach (Item s in Gather(new List<GameObject>(Engine.AllGameObjects)))
            {
                if ((layerMask & (1 << s.Col.gameObject.layer)) == 0 || (s.Col.isTrigger && !queriesHitTriggers))
                {
                    continue;
                }
                if (Ray(s, origin, d, out float t, out Vector2 n) && t <= distance && t < bestT)
                {
                    bestT = t;
                    best = new RaycastHit2D
                    {
                        collider = s.Col, normal = n, distance = t, fraction = t / distance,
                        point = new Vector2(origin.x + d.x * t, origin.y + d.y * t)
                    };
                }
            }
            return best;
        }

        static List<Item> Gather(List<GameObject> objects)
        {
            List<Item> items = new List<Item>();
            foreach (GameObject go in objects)
            {
                if (go == null || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (c.enabled)
                    {
                        c.Shape(out Vector2 center, out Vector2 half, out float radius);
                        items.Add(new Item { Col = c, Body = c.attachedRigidbody, Center = center, Half = half, Radius = radius });
                    }
                }
            }
            return items;
        }

        static bool Contains(Item s, Vector2 p)
        {
            float dx = p.x - s.Center.x, dy = p.y - s.Center.y;
            return s.Radius >= 0f ? dx * dx + dy * dy <= s.Radius * s.Radius : Math.Abs(dx) <= s.Half.x && Math.Abs(dy) <= s.Half.y;
        }

        static bool Overlap(Item a, Item b)
        {
            if (a.Radius < 0f && b.Radius < 0f)
            {
                return Math.Abs(a.Center.x - b.Center.x) < a.Half.x + b.Half.x && Math.Abs(a.Center.y - b.Center.y) < a.Half.y + b.Half.y;
            }
            if (a.Radius >= 0f && b.Radius >= 0f)
            {
                float dx = a.Center.x - b.Center.x, dy = a.Center.y - b.Center.y, r = a.Radius + b.Radius;
                return dx * dx + dy * dy < r * r;
            }
            Item box = a.Radius < 0f ? a : b, circle = a.Radius < 0f ? b : a;
            float px = Math.Clamp(circle.Center.x, box.Center.x - box.Half.x, box.Center.x + box.Half.x) - circle.Center.x;
            float py = Math.Clamp(circle.Center.y, box.Center.y - box.Half.y, box.Center.y + box.Half.y) - circle.Center.y;
            return px * px + py * py < circle.Radius * circle.Radius;
        }

        static bool Ray(Item s, Vector2 o, Vector2 d, out float t, out Vector2 n)
        {
            t = 0f;
            n = new Vector2(-d.x, -d.y);
            if (Contains(s, o))
            {
                return true;
            }
            if (s.Radius >= 0f)
            {
                float mx = o.x - s.Center.x, my = o.y - s.Center.y;
                float b = mx * d.x + my * d.y, disc = b * b - (mx * mx + my * my - s.Radius * s.Radius);
                if (b > 0f || disc < 0f)
                {
                    return false;
                }
                t = -b - (float)Math.Sqrt(disc);
                n = new Vector2((mx + d.x * t) / s.Radius, (my + d.y * t) / s.Radius);
                return true;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = (axis == 0 ? s.Center.x : s.Center.y) - (axis == 0 ? s.Half.x : s.Half.y);
                float hi = lo + 2f * (axis == 0 ? s.Half.x : s.Half.y);
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float enter = ((da > 0f ? lo : hi) - oa) / da, exit = ((da > 0f ? hi : lo) - oa) / da;
                if (enter > tMin)
                {
                    tMin = enter;
                    n = axis == 0 ? new Vector2(-Math.Sign(da), 0f) : new Vector2(0f, -Math.Sign(da));
                }
                tMax = Math.Min(tMax, exit);
            }
            t = tMin;
            return tMin <= tMax && tMin >= 0f;
        }

        static void Simulate(float dt)
        {
            List<GameObject> objects = new List<GameObject>(Engine.AllGameObjects);
            foreach (GameObject go in objects)
            {
                if (go != null && go.activeInHierarchy)
                {
                    foreach (Rigidbody2D rb in go.GetComponents<Rigidbody2D>())
                    {
                        rb.Step(dt);
                    }
                }
            }
            List<Item> items = Gather(objects);
            Dictionary<(int, int), Contact> now = new Dictionary<(int, int), Contact>();
            List<Contact> enters = new List<Contact>(), stays = new List<Contact>();
            for (int i = 0; i < items.Count; i++)
            {
                for (int j = i + 1; j < items.Count; j++)
                {
                    Item a = items[i], b = items[j];
                    bool trigger = a.Col.isTrigger || b.Col.isTrigger;
                    bool aDynamic = a.Body != null && !a.Body.isKinematic, bDynamic = b.Body != null && !b.Body.isKinematic;
                    if (a.Body == b.Body || (!trigger && !aDynamic && !bDynamic) || !Overlap(a, b))
                    {
                        continue;
                    }
                    int ia = a.Col.GetInstanceID(), ib = b.Col.GetInstanceID();
                    (int, int) key = ia < ib ? (ia, ib) : (ib, ia);
                    if (s_Contacts.TryGetValue(key, out Contact old) && old.Trigger == trigger)
                    {
                        stays.Add(old);
                        now[key] = old;
                    }
                    else
                    {
                        Contact c = new Contact { A = a.Col, B = b.Col, Trigger = trigger };
                        enters.Add(c);
                        now[key] = c;
                    }
                }
            }
            List<Contact> exits = new List<Contact>();
            foreach (KeyValuePair<(int, int), Contact> kv in s_Contacts)
            {
                if (!now.TryGetValue(kv.Key, out Contact c) || c != kv.Value)
                {
                    exits.Add(kv.Value);
                }
            }
            s_Contacts = now;
            foreach (Contact c in exits)
            {
                Send(c, "Exit2D");
            }
            foreach (Contact c in enters)
            {
                Send(c, "Enter2D");
            }
            foreach (Contact c in stays)
            {
                Send(c, "Stay2D");
            }
        }

        static void Send(Contact c, string phase)
        {
            Notify(c.A, c.B, c.Trigger, phase);
            Notify(c.B, c.A, c.Trigger, phase);
        }

        static void Notify(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self == null || !self.gameObject.activeInHierarchy)
            {
                return;
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            object arg = trigger ? other : new Collision2D { collider = other, otherCollider = self };
            GameObject go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != go)
            {
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        static Collider2D Pick()
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return null;
            }
            Vector3 w = cam.ScreenToWorldPoint(Input.mousePosition);
            Collider2D top = null;
            float topZ = float.PositiveInfinity;
            foreach (Item s in Gather(new List<GameObject>(Engine.AllGameObjects)))
            {
                float z = s.Col.transform.position.z;
                if (s.Col.gameObject.layer != 2 && z < topZ && Contains(s, new Vector2(w.x, w.y)))
                {
                    top = s.Col;
                    topZ = z;
                }
            }
            return top;
        }

        /// <summary>
        /// This stub sends only OnMouseDown, OnMouseDrag, OnMouseUp and OnMouseUpAsButton. Unity
        /// also sends OnMouseEnter, OnMouseOver and OnMouseExit as the pointer moves over
        /// colliders.
        /// </summary>
        static void Mouse()
        {
            if (Input.GetMouseButtonDown(0))
            {
                s_MouseTarget = Pick();
                if (s_MouseTarget != null)
                {
                    s_MouseTarget.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (s_MouseTarget != null && Input.GetMouseButton(0))
            {
                s_MouseTarget.gameObject.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
            }
            else if (s_MouseTarget != null && Input.GetMouseButtonUp(0))
            {
                GameObject go = s_MouseTarget.gameObject;
                bool over = Pick() == s_MouseTarget;
                s_MouseTarget = null;
                go.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
                if (over)
                {
                    go.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
