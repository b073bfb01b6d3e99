// Stand-in for Unity's physics, triggers only: no forces or collisions; box overlaps send OnTriggerEnter/Stay/Exit each fixed step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        static List<(Collider a, Collider b)> touching = new List<(Collider, Collider)>();

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);

        // A box round the object's position; a collider without a size is a unit box. Rotation is ignored.
        internal virtual Vector3 Size => Vector3.one;

        // Pairs of an enabled collider on an active object, one a trigger, one with a Rigidbody, not the same body.
        internal static void CheckTriggers()
        {
            var live = EngineLoop.components.OfType<Collider>().Where(c => c.enabled && !c.destroyed && c.gameObject.Live).Select(c =>
            {
                Vector3 center = c.transform.position, s = Vector3.Scale(c.Size, c.transform.lossyScale) * 0.5f;
                Vector3 half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                return (c, rb: c.attachedRigidbody, min: center - half, max: center + half);
            }).ToArray();
            List<(Collider, Collider)> now = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
            {
                for (int j = i + 1; j < live.Length; j++)
                {
                    var a = live[i];
                    var b = live[j];
                    if ((a.c.isTrigger || b.c.isTrigger) && (a.rb != null || b.rb != null) && a.rb != b.rb
                        && a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z)
                    {
                        now.Add((a.c, b.c));
                    }
                }
            }
            List<(Collider, Collider)> before = touching;
            touching = now;
            foreach (var p in now)
            {
                Notify(p, before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (var p in before.Except(now))
            {
                Notify(p, "OnTriggerExit");
            }
        }

        static void Notify((Collider a, Collider b) p, string message)
        {
            Deliver(p.a, p.b, message);
            Deliver(p.b, p.a, message);
        }

        // To the collider's object and its Rigidbody's object; as in Unity, disabled behaviours get it too.
        static void Deliver(Collider self, Collider other, string message)
        {
            GameObject go = self.gameObject, body = self.attachedRigidbody?.gameObject;
            foreach (GameObject target in body == null || body == go ? new[] { go } : new[] { go, body })
            {
                foreach (Component c in target.components.ToArray())
                {
                    if (c.awoken && !c.destroyed && target.Live)
                    {
                        EngineLoop.Send(c, message, other);
                    }
                }
            }
        }

        internal static void Clear() => touching.Clear();
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 Size => size;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity => Vector3.zero;
        public float mass { get; set; } = 1f;
        public bool freezeRotation { get; set; }
    }
}
