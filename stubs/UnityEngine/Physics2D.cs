// Stand-in for the Unity engine: simple 2D physics, enough for the game. Bodies fall and take forces;
// box colliders (not turned) overlap; a trigger sends OnTriggerEnter2D then OnTriggerStay2D, and two
// solid colliders push the dynamic body out, stop its velocity into the contact and send OnCollisionStay2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float gravityScale = 1;
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        Vector2 force;
        Vector2? moveTo;

        public Vector2 position {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 force) { this.force += force; }
        // The force turns with the body.
        public void AddRelativeForce(Vector2 relativeForce) { force += (Vector2)(transform.rotation * relativeForce); }
        public void MovePosition(Vector2 position) { moveTo = position; }

        internal void integrate(float dt) {
            if (moveTo.HasValue) {
                position = moveTo.Value;
                moveTo = null;
            } else if (!isKinematic) {
                velocity += (Physics2D.gravity * gravityScale + force * (1f / mass)) * dt;
                position += velocity * dt;
                transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z + angularVelocity * dt);
            }
            force = new Vector2(0, 0);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, new Vector3(0, 0, 0)); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, size); } }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float friction = 0.4f;
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void step(float dt) {
            List<GameObject> active = Engine.objects.Where(o => o.activeInHierarchy).ToList();
            foreach (Rigidbody2D body in active.SelectMany(o => o.GetComponents<Rigidbody2D>())) body.integrate(dt);

            Collider2D[] colliders = active.SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToArray();
            Rigidbody2D[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            var touching = new List<(Collider2D, Collider2D, bool)>();
            for (int i = 0; i < colliders.Length; i++) {
                for (int j = i + 1; j < colliders.Length; j++) {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = bodies[i], bodyB = bodies[j];
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB) continue;
                    Bounds boxA = a.bounds, boxB = b.bounds;
                    float overlapX = Math.Min(boxA.max.x, boxB.max.x) - Math.Max(boxA.min.x, boxB.min.x);
                    float overlapY = Math.Min(boxA.max.y, boxB.max.y) - Math.Max(boxA.min.y, boxB.min.y);
                    if (overlapX <= 0 || overlapY <= 0) continue;
                    if (a.isTrigger || b.isTrigger) {
                        touching.Add((a, b, true));
                        continue;
                    }
                    bool dynamicA = bodyA != null && !bodyA.isKinematic, dynamicB = bodyB != null && !bodyB.isKinematic;
                    if (!dynamicA && !dynamicB) continue;
                    // Only one body moves: the dynamic one, or the lighter of two dynamic ones
                    // (the first on equal mass). It is pushed out by the whole overlap in one
                    // step, where Unity's solver shares the response between both bodies by mass.
                    bool pushA = dynamicA && (!dynamicB || bodyA.mass <= bodyB.mass);
                    pushOut(pushA ? bodyA : bodyB, pushA ? boxA : boxB, pushA ? boxB : boxA, overlapX, overlapY);
                    touching.Add((a, b, false));
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var (a, b, trigger) in touching) {
                string message = (trigger ? "OnTrigger" : "OnCollision") + (contacts.Contains((a, b)) ? "Stay2D" : "Enter2D");
                now.Add((a, b));
                notify(a, b, message, trigger);
                notify(b, a, message, trigger);
            }
            // A pair that stops touching is just dropped: no OnTriggerExit2D or OnCollisionExit2D
            // is sent, unlike Unity.
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void pushOut(Rigidbody2D body, Bounds box, Bounds other, float overlapX, float overlapY) {
            bool alongX = overlapX < overlapY;
            float sign = alongX ? Math.Sign(box.center.x - other.center.x) : Math.Sign(box.center.y - other.center.y);
            if (sign == 0) sign = 1;
            Vector2 normal = alongX ? new Vector2(sign, 0) : new Vector2(0, sign);
            body.position += normal * (alongX ? overlapX : overlapY);

            Vector2 v = body.velocity;
            float into = v.x * normal.x + v.y * normal.y;
            if (into >= 0) return;
            v -= normal * into;
            Vector2 tangent = new Vector2(v.x * Math.Abs(normal.y), v.y * Math.Abs(normal.x));
            float slide = tangent.magnitude;
            float slowed = Math.Max(0, slide - friction * -into);
            body.velocity = (v - tangent) + (slide > 0 ? tangent * (slowed / slide) : tangent);
        }

        static void notify(Collider2D self, Collider2D other, string message, bool trigger) {
            object argument = trigger ? (object)other : new Collision2D { collider = other };
            // Only the collider's own object gets the message; Unity also sends it to the object
            // of the attached Rigidbody2D.
            foreach (MonoBehaviour behaviour in self.GetComponents<MonoBehaviour>()) Engine.send(behaviour, message, argument);
        }
    }
}
