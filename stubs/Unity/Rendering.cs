// Stand-in for Unity: cameras, rendering, physics and sound stay plain values; nothing is drawn,
// simulated or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// No perspective mode: the conversions below are always orthographic, as in Unity only for
        /// an orthographic camera.
        /// </summary>
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;

        public static Camera main => Resources.FindObjectsOfTypeAll<Camera>()
            .FirstOrDefault(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");

        private float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        /// <summary>An orthographic view along the camera's forward axis, the screen's centre on the camera.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 origin = transform.position
                + transform.right * ((pos.x - Screen.width / 2f) * UnitsPerPixel)
                + transform.up * ((pos.y - Screen.height / 2f) * UnitsPerPixel);
            return new Ray(origin, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
        }
    }

    public static class GeometryUtility
    {
        /// <summary>The six planes of the camera's orthographic view box, normals pointing inwards.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            float height = camera.orthographicSize;
            float width = height * Screen.width / Screen.height;
            // Near plane at the camera and far plane at a fixed 1000 units, where Unity uses the
            // camera's clip distances.
            return new[]
            {
                new Plane(t.right, t.position - t.right * width),
                new Plane(-t.right, t.position + t.right * width),
                new Plane(t.up, t.position - t.up * height),
                new Plane(-t.up, t.position + t.up * height),
                new Plane(t.forward, t.position),
                new Plane(-t.forward, t.position + t.forward * 1000f)
            };
        }
    }

    public class Material : Object
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;

        public void Lerp(Material start, Material end, float t)
        {
            color = Color.Lerp(start.color, end.color, t);
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Unity's is read-only and set by rendering; here it is a plain value that starts true.
        /// </summary>
        [field: SerializeField] public bool isVisible { get; set; } = true;
        [field: SerializeField] public Material material { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        [field: SerializeField] public Vector3[] normals { get; set; } = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        [field: SerializeField] public Mesh mesh { get; set; } = new Mesh();
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        [field: SerializeField] public RigidbodyConstraints constraints { get; set; }
    }

    public class Collision
    {
        public Transform transform { get; set; }
        public GameObject gameObject => transform.gameObject;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>What this source played, in order (what a listener would have heard).</summary>
        public List<AudioClip> played { get; } = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }

    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Any name gives true here; Unity gives false for a parameter the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}
