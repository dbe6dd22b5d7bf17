// Stand-in for Unity's animation, audio, particle, rendering, collider, camera and physics
// components. Nothing is drawn or played: each keeps the state that the code sets and reads.
// Physics.RaycastAll tests a ray against the active box and sphere colliders' bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        /// <summary>
        /// Play changes nothing here, while Unity's Animator moves to the named state.
        /// </summary>
        public void Play(string stateName) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public void Play() { }
    }

    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public Color startColor = Color.white;
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public MainModule main { get { return new MainModule(this); } }
        internal MinMaxCurve rate = new MinMaxCurve { constantMax = 10f };

        public void Play() { }
        public void Stop() { }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve rate { get { return system.rate; } set { system.rate = value; } }
        }
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value.color; } }
        }
        public struct MinMaxCurve
        {
            public float constantMax;
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// material and materials are separate fields here, so setting one leaves the other
        /// unchanged, while in Unity material is the first entry of materials.
        /// </summary>
        public Material material = new Material();
        public Material[] materials = { new Material() };
        public string sortingLayerName = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }

        // A ray against an axis-aligned box around the given world centre.
        internal static bool HitBox(Ray ray, Vector3 center, Vector3 half, out float distance)
        {
            float tmin = 0f, tmax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] c = { center.x, center.y, center.z }, h = { half.x, half.y, half.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < c[i] - h[i] || o[i] > c[i] + h[i]) return false; continue; }
                float t1 = (c[i] - h[i] - o[i]) / d[i], t2 = (c[i] + h[i] - o[i]) / d[i];
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            // A ray that starts inside the box hits it at distance 0 here, whereas Unity's
            // raycasts skip colliders that hold the ray's origin.
            distance = tmin;
            return true;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override bool Hit(Ray ray, out float distance)
        {
            return HitBox(ray, transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale) * 0.5f, out distance);
        }
    }

    public sealed class BoxCollider2D : Component
    {
        public bool enabled = true;
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Engine.AllObjects(typeof(Collider), false).Cast<Collider>())
                if (c.enabled && c.Hit(ray, out float d) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
            return hits.ToArray();
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        /// <summary>
        /// With no camera tagged MainCamera, this falls back to any camera, whereas Unity's
        /// Camera.main then returns null.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera") ?? Object.FindObjectOfType<Camera>(); } }

        // A perspective camera looking along its forward axis, the screen centred on it.
        public Ray ScreenPointToRay(Vector3 p)
        {
            // Orthographic cameras get this perspective ray too, while Unity casts an orthographic
            // camera's ray straight along its forward axis from the screen point.
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * 2f;
            float x = (p.x / Screen.width - 0.5f) * h * Screen.width / Screen.height, y = (p.y / Screen.height - 0.5f) * h;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            if (orthographic)
            {
                float hh = orthographicSize, hw = hh * Screen.width / Screen.height;
                return transform.TransformPoint(new Vector3((p.x / Screen.width * 2f - 1f) * hw, (p.y / Screen.height * 2f - 1f) * hh, p.z));
            }
            return ScreenPointToRay(p).GetPoint(p.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
    }

    public sealed class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
