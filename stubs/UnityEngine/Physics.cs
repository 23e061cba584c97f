// Stand-in for the Unity engine's 2D physics: bodies moved by gravity and forces in the fixed
// steps, circle and box colliders whose first overlap sends OnCollisionEnter2D (no collision
// response), and a hinge that holds its connected body at a fixed offset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float gravityScale = 1;
        public bool simulated = true;
        public bool isKinematic;
        [NonSerialized]
        Vector2 force;
        [NonSerialized]
        bool moving;
        [NonSerialized]
        Vector2 moveTarget;

        /// <summary>
        /// Moves the body to position at the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position)
        {
            moving = true;
            moveTarget = position;
        }

        public void AddForce(Vector2 f)
        {
            force += f;
        }

        internal void Step(float dt)
        {
            Vector3 p = transform.position;
            if (!isKinematic)
            {
                ConstantForce2D constant = GetComponent<ConstantForce2D>();
                Vector2 total = force + (constant != null ? constant.force : Vector2.zero);
                velocity += (Physics2D.gravity * gravityScale + total / mass) * dt;
            }
            force = Vector2.zero;
            // A kinematic body moves only through MovePosition here. Unity also moves a kinematic
            // body by its velocity, untouched by gravity and forces.
            if (moving)
            {
                transform.position = new Vector3(moveTarget.x, moveTarget.y, p.z);
                moving = false;
            }
            else if (!isKinematic)
            {
                transform.position = p + (Vector3)(velocity * dt);
                transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
            }
        }
    }

    public class ConstantForce2D : Behaviour
    {
        public Vector2 force;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal Vector2 Center
        {
            get { return transform.position + transform.rotation * Vector3.Scale(offset, transform.lossyScale); }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get { return radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y)); }
        }

        public bool OverlapPoint(Vector2 point)
        {
            return (point - Center).magnitude <= WorldRadius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 HalfSize
        {
            get { return new Vector2(Mathf.Abs(size.x * transform.lossyScale.x) / 2, Mathf.Abs(size.y * transform.lossyScale.y) / 2); }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Collider2D collider { get; internal set; }
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        [NonSerialized]
        internal bool holding;
        [NonSerialized]
        internal Vector3 anchorOffset;

        internal override void Live(bool on)
        {
            holding = false;
        }
    }

    /// <summary>
    /// The class is internal here, so game scripts cannot reach it, and gravity is a plain field.
    /// Unity's Physics2D is public, and its gravity is a property.
    /// </summary>
    internal static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        static HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        public static void Step(float dt, List<Component> live)
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (Component c in live.ToArray())
            {
                if (c is Rigidbody2D body && body.simulated)
                {
                    body.Step(dt);
                }
                else if (c is Collider2D col)
                {
                    colliders.Add(col);
                }
            }

            foreach (Component c in live.ToArray())
            {
                if (c is HingeJoint2D joint && joint.connectedBody != null)
                {
                    Transform held = joint.connectedBody.transform;
                    if (!joint.holding)
                    {
                        joint.holding = true;
                        joint.anchorOffset = held.position - joint.transform.position;
                    }
                    held.position = joint.transform.position + joint.anchorOffset;
                    joint.connectedBody.velocity = Vector2.zero;
                }
            }

            HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            List<Rigidbody2D> bodies = colliders.ConvertAll(col => col.GetComponentInParent<Rigidbody2D>());
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Rigidbody2D a = bodies[i];
                    Rigidbody2D b = bodies[j];
                    if ((a != null && (a == b || !a.simulated)) || (b != null && !b.simulated)
                        || !(Moving(a) || Moving(b)) || !Overlap(colliders[i], colliders[j]))
                    {
                        continue;
                    }
                    KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(colliders[i], colliders[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair))
                    {
                        Enter(colliders[i], a, colliders[j]);
                        Enter(colliders[j], b, colliders[i]);
                    }
                }
            }
            touching = now;
        }

        static bool Moving(Rigidbody2D body)
        {
            return body != null && !body.isKinematic;
        }

        /// <summary>
        /// Sends OnCollisionEnter2D to the scripts on the collider's object, and on its body's
        /// object where that is another one.
        /// </summary>
        static void Enter(Collider2D self, Rigidbody2D body, Collider2D other)
        {
            Collision2D collision = new Collision2D { gameObject = other.gameObject, collider = other };
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject go in targets)
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (mb.awoken && !mb.destroyed)
                    {
                        Host.Send(mb, "OnCollisionEnter2D", collision);
                    }
                }
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                return (ca.Center - cb.Center).magnitude <= ca.WorldRadius + cb.WorldRadius;
            }
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
            {
                // Boxes are tested as axis-aligned rectangles, so a rotated box counts as
                // unrotated. Only its offset turns with the object, while Unity's box collider
                // turns with its object.
                Vector2 d = ba.Center - bb.Center;
                Vector2 h = ba.HalfSize + bb.HalfSize;
                return Mathf.Abs(d.x) <= h.x && Mathf.Abs(d.y) <= h.y;
            }
            // The box is also taken as unrotated here. The circle is tested against the nearest
            // point of the box's axis-aligned rectangle.
            CircleCollider2D circle = a as CircleCollider2D ?? b as CircleCollider2D;
            BoxCollider2D box = a as BoxCollider2D ?? b as BoxCollider2D;
            Vector2 c = circle.Center;
            Vector2 bc = box.Center;
            Vector2 hs = box.HalfSize;
            Vector2 closest = new Vector2(Mathf.Clamp(c.x, bc.x - hs.x, bc.x + hs.x), Mathf.Clamp(c.y, bc.y - hs.y, bc.y + hs.y));
            return (c - closest).magnitude <= circle.WorldRadius;
        }
    }
}
