// Stand-in for Unity's 2D colliders (engine is not rebuilt): axis-aligned boxes and circles (rotation ignored) that Physics2D tests.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal virtual Vector2 HalfSize(Vector2 scale) => new Vector2(0f, 0f);

        internal virtual float Radius(Vector2 scale) => -1f;

        internal void Shape(out Vector2 center, out Vector2 half, out float radius)
        {
            Transform t = transform;
            Vector3 s = t.localScale;
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                Vector3 ps = p.localScale;
                s = new Vector3(s.x * ps.x, s.y * ps.y, s.z * ps.z);
            }
            Vector2 scale = new Vector2(s.x, s.y);
            Vector3 pos = t.position;
            // The offset is scaled but not rotated, unlike Unity, where the offset turns with the
            // transform's rotation.
            center = new Vector2(pos.x + offset.x * s.x, pos.y + offset.y * s.y);
            half = HalfSize(scale);
            radius = Radius(scale);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 HalfSize(Vector2 scale) => new Vector2(Math.Abs(size.x * scale.x) * 0.5f, Math.Abs(size.y * scale.y) * 0.5f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius(Vector2 scale) => radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }
}
