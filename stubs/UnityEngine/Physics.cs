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

    /// <summary>A box, taken as axis-aligned in the world.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }

        internal override void CopyEngineState(Component src, Func<Object, Object> remap)
        {
            base.CopyEngineState(src, remap);
            var s = (BoxCollider)src;
            size = s.size;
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
        public float damper;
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
        public bool useSpring { get; set; }

        internal override void CopyEngineState(Component src, Func<Object, Object> remap)
        {
            base.CopyEngineState(src, remap);
            var s = (HingeJoint)src;
            spring = s.spring;
            useSpring = s.useSpring;
        }
    }

    /// <summary>Trigger checks, once a frame after FixedUpdate.</summary>
    public static class Physics
    {
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        internal static void Clear() => touching.Clear();

        /// <summary>Pairs of enabled colliders on active scene objects, one a trigger, that start to
        /// overlap send OnTriggerEnter(other) to both objects.</summary>
        internal static void CheckTriggers()
        {
            var cols = new List<Collider>();
            foreach (var c in Engine.allComponents.ToArray())
                if (c is Collider col && Object.Alive(col) && col.enabled && !col.gameObject.isAsset && col.gameObject.activeInHierarchy
                    && (col is SphereCollider || col is BoxCollider))
                    cols.Add(col);
            var now = new HashSet<(int, int)>();
            var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (!Overlap(a, b)) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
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

        static void Box(BoxCollider b, out Vector3 min, out Vector3 max)
        {
            var c = b.transform.TransformPoint(b.center);
            var s = b.transform.lossyScale;
            var h = new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), Math.Abs(b.size.z * s.z)) * 0.5f;
            min = c - h;
            max = c + h;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                float r = sa.radius * MaxScale(sa.transform) + sb.radius * MaxScale(sb.transform);
                return (sa.transform.TransformPoint(sa.center) - sb.transform.TransformPoint(sb.center)).sqrMagnitude <= r * r;
            }
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                Box(ba, out var amin, out var amax);
                Box(bb, out var bmin, out var bmax);
                return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
            }
            var s = a as SphereCollider ?? (SphereCollider)b;
            var box = a as BoxCollider ?? (BoxCollider)b;
            Box(box, out var min, out var max);
            var p = s.transform.TransformPoint(s.center);
            float rad = s.radius * MaxScale(s.transform);
            var q = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
            return (p - q).sqrMagnitude <= rad * rad;
        }
    }
}
