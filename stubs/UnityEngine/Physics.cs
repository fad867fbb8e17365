// Stand-in for the Unity engine (UnityEngine): colliders, layers and Physics.Raycast, a real ray
// test against the enabled BoxColliders of active GameObjects.
using System;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal virtual bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        // The box is center ± size/2 in the transform's local space, so it is scaled, rotated and
        // moved with the transform. The ray is taken into that space, where the box is axis-aligned;
        // the ray parameter stays the world distance. A ray starting inside the box does not hit it.
        internal override bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformVector(ray.direction);
            float[] origin = { o.x, o.y, o.z };
            float[] dir = { d.x, d.y, d.z };
            float[] half = { Mathf.Abs(size.x) / 2f, Mathf.Abs(size.y) / 2f, Mathf.Abs(size.z) / 2f };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dir[i]) < 1e-9f)
                {
                    if (Mathf.Abs(origin[i]) > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - origin[i]) / dir[i];
                float t2 = (half[i] - origin[i]) / dir[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far) return false;
            }
            if (near < 0f) return false;
            distance = near;
            return true;
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers, and the project's user layer "LeftEye" in the first user slot.
        static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "LeftEye" };

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layerNames, layerName);
        }
    }

    public static class Physics
    {
        const int IgnoreRaycastLayer = 2;

        /// <summary>
        /// The nearest hit within maxDistance, on every layer but "Ignore Raycast". The gaze finds
        /// UI objects here too, so one under a canvas whose GraphicRaycaster is off is left out.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject g in GameObject.All.ToArray())
            {
                if (!g.activeInHierarchy || g.layer == IgnoreRaycastLayer || RaycasterOff(g)) continue;
                foreach (Collider c in g.GetComponents<Collider>())
                {
                    float distance;
                    if (!c.enabled || !c.Intersect(ray, out distance) || distance > maxDistance) continue;
                    if (found && distance >= hitInfo.distance) continue;
                    found = true;
                    hitInfo.point = ray.origin + ray.direction * distance;
                    hitInfo.distance = distance;
                    hitInfo.collider = c;
                }
            }
            return found;
        }

        static bool RaycasterOff(GameObject g)
        {
            Canvas canvas = g.transform is RectTransform ? g.GetComponentInParent<Canvas>() : null;
            GraphicRaycaster raycaster = canvas ? canvas.GetComponent<GraphicRaycaster>() : null;
            return raycaster && !raycaster.enabled;
        }
    }
}
