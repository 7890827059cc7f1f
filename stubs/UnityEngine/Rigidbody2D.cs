// Stand-in for Unity's Rigidbody2D (engine is not rebuilt): a point mass that Physics2D moves each fixed step; torque uses inertia = mass.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        Vector2 m_Velocity;
        float m_AngularVelocity;
        Vector2 m_Force;
        float m_Torque;
        bool m_Sleeping;

        public Vector2 velocity
        {
            get => m_Velocity;
            set { m_Velocity = value; m_Sleeping = false; }
        }

        public float angularVelocity
        {
            get => m_AngularVelocity;
            set { m_AngularVelocity = value; m_Sleeping = false; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                m_Velocity = new Vector2(m_Velocity.x + force.x / mass, m_Velocity.y + force.y / mass);
            }
            else
            {
                m_Force = new Vector2(m_Force.x + force.x, m_Force.y + force.y);
            }
            m_Sleeping = false;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                m_AngularVelocity += torque / mass * 57.29578f;
            }
            else
            {
                m_Torque += torque;
            }
            m_Sleeping = false;
        }

        public void Sleep()
        {
            m_Sleeping = true;
        }

        public void WakeUp()
        {
            m_Sleeping = false;
        }

        internal void Step(float dt)
        {
            // Unity also puts slow bodies to sleep on its own and wakes them on contact. Here only
            // Sleep sets the flag, and only the two velocity setters, AddForce, AddTorque and
            // WakeUp clear it.
            if (m_Sleeping)
            {
                return;
            }
            if (!isKinematic)
            {
                Vector2 g = Physics2D.gravity;
                float damp = 1f / (1f + drag * dt);
                m_Velocity = new Vector2((m_Velocity.x + (g.x * gravityScale + m_Force.x / mass) * dt) * damp,
                    (m_Velocity.y + (g.y * gravityScale + m_Force.y / mass) * dt) * damp);
                m_AngularVelocity += m_Torque / mass * 57.29578f * dt;
            }
            m_Force = new Vector2(0f, 0f);
            m_Torque = 0f;
            Transform t = transform;
            if (m_Velocity.x != 0f || m_Velocity.y != 0f)
            {
                Vector3 p = t.position;
                t.position = new Vector3(p.x + m_Velocity.x * dt, p.y + m_Velocity.y * dt, p.z);
            }
            if (m_AngularVelocity != 0f)
            {
                t.rotation = Quaternion.Euler(0f, 0f, m_AngularVelocity * dt) * t.rotation;
            }
        }
    }
}
