// Stand-in for Unity's physics queries and cameras: colliders as oriented boxes (a MeshCollider has
// no mesh here and counts as its object's unit box), Physics.Raycast, the OnMouse messages sent to
// the collider under the pointer, OnTriggerEnter on overlap, and a perspective Camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 boxCenter { get { return Vector3.zero; } }
        internal virtual Vector3 boxSize { get { return Vector3.one; } }

        internal bool live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        // Distance along the ray to the box, or -1.
        internal float hit(Ray ray, float max)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - boxCenter;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - boxCenter - o;
            float near = 0, far = max;
            for (int i = 0; i < 3; i++)
            {
                float h = Math.Abs(boxSize[i]) / 2;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -h || o[i] > h) return -1;
                    continue;
                }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1;
            }
            // An origin inside the box leaves near at 0, so that collider counts as hit at
            // distance 0. Unity's Raycast does not detect colliders that contain the ray origin.
            return near;
        }

        internal Vector3[] corners()
        {
            Vector3[] c = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                c[i] = transform.TransformPoint(boxCenter + Vector3.Scale(p, boxSize));
            }
            return c;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 boxCenter { get { return center; } }
        internal override Vector3 boxSize { get { return size; } }
    }

    public class MeshCollider : Collider { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        static GameObject mouseTarget;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> all()
        {
            foreach (GameObject go in Engine.objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is Collider && ((Collider)c).live) yield return (Collider)c;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in all())
            {
                float t = c.hit(ray, maxDistance);
                if (t >= 0 && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(t), distance = t };
                }
            }
            return hitInfo.collider != null;
        }

        internal static void mouseEvents()
        {
            // Only OnMouseDown, OnMouseDrag and OnMouseUp are sent. Unity also sends OnMouseEnter,
            // OnMouseOver, OnMouseExit and OnMouseUpAsButton.
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Camera cam = Camera.main;
                mouseTarget = cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, cam.farClipPlane) ? hit.collider.gameObject : null;
                if (mouseTarget) Engine.sendAll(mouseTarget, "OnMouseDown");
            }
            else if (!Input.GetMouseButton(0))
            {
                if (mouseTarget) Engine.sendAll(mouseTarget, "OnMouseUp");
                mouseTarget = null;
            }
            else if (mouseTarget)
            {
                Engine.sendAll(mouseTarget, "OnMouseDrag");
            }
        }

        internal static void triggers()
        {
            List<Collider> list = new List<Collider>(all());
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in list)
            {
                if (!a.isTrigger) continue;
                foreach (Collider b in list)
                {
                    if (a == b || b.gameObject == a.gameObject || (b.isTrigger && now.Contains((b, a))) || !overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                    // Any new overlap involving a trigger sends OnTriggerEnter to both objects,
                    // with no Rigidbody required and no OnTriggerStay or OnTriggerExit ever sent.
                    // Unity reports trigger contacts only when at least one of the pair has a
                    // Rigidbody.
                    Engine.sendAll(a.gameObject, "OnTriggerEnter", b);
                    Engine.sendAll(b.gameObject, "OnTriggerEnter", a);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        // Separating axis test of two oriented boxes.
        static bool overlap(Collider a, Collider b)
        {
            Vector3[] ca = a.corners(), cb = b.corners();
            List<Vector3> axes = new List<Vector3>();
            Vector3[] ea = { ca[1] - ca[0], ca[2] - ca[0], ca[4] - ca[0] }, eb = { cb[1] - cb[0], cb[2] - cb[0], cb[4] - cb[0] };
            axes.AddRange(ea);
            axes.AddRange(eb);
            foreach (Vector3 u in ea)
                foreach (Vector3 v in eb) axes.Add(Vector3.Cross(u, v));
            foreach (Vector3 axis in axes)
            {
                if (axis.sqrMagnitude < 1e-12f) continue;
                float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
                foreach (Vector3 p in ca)
                {
                    float d = Vector3.Dot(p, axis);
                    minA = Math.Min(minA, d);
                    maxA = Math.Max(maxA, d);
                }
                foreach (Vector3 p in cb)
                {
                    float d = Vector3.Dot(p, axis);
                    minB = Math.Min(minB, d);
                    maxB = Math.Max(maxB, d);
                }
                if (maxA < minB || maxB < minA) return false;
            }
            return true;
        }

        internal static void reset()
        {
            mouseTarget = null;
            touching.Clear();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        float aspect { get { return (float)Screen.width / Screen.height; } }
        float tanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        // Camera-space point (x right, y up, z forward) at depth z for a screen point.
        Vector3 unproject(Vector3 screen)
        {
            float nx = screen.x / Screen.width * 2 - 1, ny = screen.y / Screen.height * 2 - 1;
            return new Vector3(nx * tanHalf * aspect * screen.z, ny * tanHalf * screen.z, screen.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            position.z = nearClipPlane;
            Vector3 origin = ScreenToWorldPoint(position);
            return new Ray(origin, origin - transform.position);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * unproject(position);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float sx = p.x / (p.z * tanHalf * aspect), sy = p.y / (p.z * tanHalf);
            return new Vector3((sx + 1) / 2 * Screen.width, (sy + 1) / 2 * Screen.height, p.z);
        }
    }
}
