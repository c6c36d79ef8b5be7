// Stand-in of Unity's UnityEngine API (plain, no renderer or physics simulation): built-in components, assets, Camera and Physics.Raycast.
using System;

namespace UnityEngine
{
    // Perspective camera looking along its +z; screen (0,0) is bottom-left.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>
        /// This is read-only and always the screen's ratio, unlike Unity, where a script may set
        /// the aspect.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;
        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float sx = c.x / (c.z * TanHalf * aspect), sy = c.y / (c.z * TanHalf);
            return new Vector3((sx + 1) / 2 * Screen.width, (sy + 1) / 2 * Screen.height, c.z);
        }
        // Camera-space direction through a pixel, at depth 1.
        Vector3 Through(Vector3 s) =>
            new Vector3((2 * s.x / Screen.width - 1) * TanHalf * aspect, (2 * s.y / Screen.height - 1) * TanHalf, 1);
        public Vector3 ScreenToWorldPoint(Vector3 s) => transform.position + transform.rotation * (Through(s) * s.z);
        public Ray ScreenPointToRay(Vector3 s) => new Ray(transform.position, transform.rotation * Through(s));
    }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }
    /// <summary>
    /// Here rpm and the torques are plain fields that nothing updates; in Unity physics drives rpm
    /// and it is read-only.
    /// </summary>
    public class WheelCollider : Collider { public float rpm, motorTorque, brakeTorque, steerAngle; }
    public class Rigidbody : Component { public Vector3 centerOfMass { get; set; } }
    public class HingeJoint : Component { public float angle; public Rigidbody connectedBody; }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        public Material material { get => mat ??= new Material { name = gameObject.name }; set => mat = value; }
        // A TextMesh measures its text; anything else is a unit box scaled by lossyScale.
        public Bounds bounds
        {
            get
            {
                TextMesh tm = GetComponent<TextMesh>();
                Vector3 size = tm ? new Vector3(tm.width, tm.lineCount * tm.characterSize, 0) : transform.lossyScale;
                return new Bounds(transform.position, size);
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1;
        string[] Lines => (text ?? "").Split('\n');
        internal int lineCount => Lines.Length;
        // The longest line's length in characters times characterSize.
        public float width
        {
            get { int n = 0; foreach (string l in Lines) n = Math.Max(n, l.Length); return n * characterSize; }
        }
    }
    public class GUIText : Behaviour { public string text = ""; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only marks isPlaying when a clip is set and makes no sound. A non-looping clip
        /// never ends here, unlike Unity, where isPlaying turns false once the clip finishes.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        // Each enabled collider (not a wheel) on an active object in the mask is a unit box in its local space.
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = default;
            float best = float.PositiveInfinity;
            foreach (GameObject g in Engine.Objects)
            {
                if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                foreach (Component c in g.components)
                {
                    if (!(c is Collider col) || c is WheelCollider || !col.enabled) continue;
                    Vector3 o = g.transform.InverseTransformPoint(ray.origin);
                    Vector3 d = g.transform.InverseTransformPoint(ray.origin + ray.direction) - o;
                    if (Enter(o, d, out float t) && t <= distance && t < best)
                    {
                        best = t;
                        hit = new RaycastHit { collider = col, point = ray.GetPoint(t), distance = t };
                    }
                }
            }
            return hit.collider != null;
        }

        // Slab test against -0.5..0.5; a ray starting inside the box does not hit it.
        static bool Enter(Vector3 o, Vector3 d, out float tMin)
        {
            tMin = 0;
            float tMax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (os[i] < -0.5f || os[i] > 0.5f) inside = false;
                if (Math.Abs(ds[i]) < 1e-12f)
                {
                    if (os[i] < -0.5f || os[i] > 0.5f) return false;
                    continue;
                }
                float a = (-0.5f - os[i]) / ds[i], b = (0.5f - os[i]) / ds[i];
                if (a > b) (a, b) = (b, a);
                tMin = Math.Max(tMin, a);
                tMax = Math.Min(tMax, b);
                if (tMin > tMax) return false;
            }
            return !inside;
        }
    }
}
