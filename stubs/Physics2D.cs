// Stand-in for Unity's 2D physics (UnityEngine): plain bodies, wheel motors and colliders. Each fixed
// step an awake body takes gravity, is driven by its wheel motors, slowed by drag, moved by its
// velocity, turned by its angular velocity and stopped on a flat ground at y = 0. Contacts are the
// host's to deliver (Engine.Touch).
namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f, gravityScale = 1;
        bool sleeping;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float k = (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1) / mass;
            velocity = new Vector2(velocity.x + force.x * k, velocity.y + force.y * k);
        }

        /// <summary>The force is given in the body's own axes.</summary>
        public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float a = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
            AddForce(new Vector2(force.x * Mathf.Cos(a) - force.y * Mathf.Sin(a), force.x * Mathf.Sin(a) + force.y * Mathf.Cos(a)), mode);
        }

        public void AddTorque(float torque) => angularVelocity += torque / mass * Time.fixedDeltaTime / Mathf.Deg2Rad;

        public void WakeUp() => sleeping = false;
        public void Sleep() => sleeping = true;
        public bool IsSleeping() => sleeping;

        internal void Step(float dt)
        {
            if (sleeping)
            {
                return;
            }
            velocity.y -= 9.81f * gravityScale * dt;
            velocity *= 1 / (1 + drag * dt);
            foreach (WheelJoint2D joint in gameObject.GetComponents<WheelJoint2D>())
            {
                float drive = -joint.motor.motorSpeed * Mathf.Deg2Rad * 0.5f;
                if (joint.useMotor && (drive > 0 ? velocity.x < drive : drive < 0 && velocity.x > drive))
                {
                    velocity.x = drive;
                }
            }
            angularVelocity *= 1 / (1 + angularDrag * dt);
            Vector3 p = transform.position;
            float y = p.y + velocity.y * dt;
            if (y < 0 && y < p.y)
            {
                y = velocity.y = 0;
            }
            transform.position = new Vector3(p.x + velocity.x * dt, y, p.z);
            transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + angularVelocity * dt);
        }
    }

    public struct JointMotor2D
    {
        public float motorSpeed, maxMotorTorque;
    }

    public class WheelJoint2D : Behaviour
    {
        public bool useMotor;
        JointMotor2D jointMotor;

        /// <summary>Setting the motor turns it on.</summary>
        public JointMotor2D motor
        {
            get => jointMotor;
            set { jointMotor = value; useMotor = true; }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public Vector2 relativeVelocity;
    }

    public class BuoyancyEffector2D : Behaviour { }
}
