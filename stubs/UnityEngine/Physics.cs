// Stand-in of the Unity engine: plain physics (colliders for triggers; rigidbodies and joints only hold values).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal override void CopyEngineState(Component src, Func<Object, Object> remap)
        {
            var s = (Collider)src;
            enabled = s.enabled;
            isTrigger = s.isTrigger;
        }
    }

    /// <summary>A sphere: world centre and radius times the largest scale.</summary>
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }

        internal override void CopyEngineState(Component src, Func<Object, Object> remap)
        {
            base.CopyEngineState(src, remap);
            var s = (SphereCollider)src;
            radius = s.radius;
            center = s.center;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }

        internal override void CopyEngineState(Component src, Func<Object, Object> remap) => isKinematic = ((Rigidbody)src).isKinematic;
    }

    public struct JointSpring
    {
        public float spring;
        public float targetPosition;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }

        internal override void CopyEngineState(Component src, Func<Object, Object> remap)
        {
            var s = (Joint)src;
            connectedBody = (Rigidbody)remap(s.connectedBody);
            anchor = s.anchor;
        }
    }

    public class HingeJoint : Joint
    {
        public JointSpring spring { get; set; }

        internal override void CopyEngineState(Component src, Func<Object, Object> remap)
        {
            base.CopyEngineState(src, remap);
            var s = (HingeJoint)src;
            spring = s.spring;
        }
    }

    /// <summary>Trigger checks, once a frame after FixedUpdate.</summary>
    public static class Physics
    {
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        internal static void Clear() => touching.Clear();

        /// <summary>Pairs of enabled sphere colliders on active scene objects, one a trigger, that start to
        /// overlap send OnTriggerEnter(other) to both objects.</summary>
        internal static void CheckTriggers()
        {
            var cols = new List<SphereCollider>();
            foreach (var c in Engine.allComponents.ToArray())
                if (c is SphereCollider col && Object.Alive(col) && col.enabled && !col.gameObject.isAsset && col.gameObject.activeInHierarchy)
                    cols.Add(col);
            var now = new HashSet<(int, int)>();
            var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    // Unlike Unity, which sends trigger messages only when at least one of the two
                    // objects has a Rigidbody, this stub pairs any two sphere colliders on
                    // different objects when either one is a trigger.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (!Overlap(a, b)) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
                    // Only OnTriggerEnter is ever sent here; Unity also sends OnTriggerStay while
                    // the pair keeps overlapping and OnTriggerExit when it parts, and this stub
                    // sends neither.
                    if (!touching.Contains(key)) enter.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in enter)
            {
                if (Object.Alive(a) && Object.Alive(b)) SendTrigger(a.gameObject, b);
                if (Object.Alive(a) && Object.Alive(b)) SendTrigger(b.gameObject, a);
            }
        }

        static void SendTrigger(GameObject go, Collider other)
        {
            if (!Object.Alive(go) || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !Object.Alive(mb)) continue;
                var m = Messages.Find(mb.GetType(), "OnTriggerEnter", true, other);
                if (m != null) Engine.Invoke(mb, m, other);
            }
        }

        static float MaxScale(Transform t)
        {
            var s = t.lossyScale;
            return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        static bool Overlap(SphereCollider sa, SphereCollider sb)
        {
            float r = sa.radius * MaxScale(sa.transform) + sb.radius * MaxScale(sb.transform);
            return (sa.transform.TransformPoint(sa.center) - sb.transform.TransformPoint(sb.center)).sqrMagnitude <= r * r;
        }
    }
}
