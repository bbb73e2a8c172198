// Stand-in for the Unity engine: physics 2D, renderers, art assets, audio, Animator, Camera, Canvas and CanvasGroup (values only).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public bool isKinematic { get; set; }
        /// <summary>
        /// Only Impulse does anything here, adding the force straight to velocity with no mass;
        /// Unity divides an impulse by the body's mass and applies a Force-mode force over the
        /// physics steps, which this stub ignores.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) { if (mode == ForceMode2D.Impulse) velocity += force; }
    }

    public class ConstantForce2D : Behaviour
    {
        public Vector2 force { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class CircleCollider2D : Collider2D { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public class Renderer : Component
    {
        Material mat;
        bool own;
        public Material sharedMaterial => mat ??= new Material(new Shader { name = "Sprites/Default" });
        // As in Unity, the first read of material gives this renderer its own copy.
        public Material material { get { if (!own) { mat = new Material(sharedMaterial); own = true; } return mat; } }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object { }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source)
        {
            shader = source.shader; color = source.color; mainTextureScale = source.mainTextureScale; renderQueue = source.renderQueue;
            name = source.name + " (Instance)";
        }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public int renderQueue { get; set; } = 3000;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// ReadPixels and Apply do nothing here; Unity copies screen pixels into the texture and
        /// uploads it to the GPU.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, name = texture?.name ?? "" };
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        float startedAt = float.NegativeInfinity;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying => clip != null && (loop ? startedAt >= 0 : Time.time < startedAt + clip.length);
        public void Play() { startedAt = Time.time; Sound(clip); }
        public void PlayOneShot(AudioClip clip) => Sound(clip);
        public void Stop() => startedAt = float.NegativeInfinity;
        void Sound(AudioClip c) { if (c != null && isActiveAndEnabled && volume > 0 && AudioListener.volume > 0) EngineHost.Print($"sound: {c.name}"); }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class Animator : Behaviour { }

    public class Camera : Behaviour
    {
        public static Camera main => System.Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.CompareTag("MainCamera"));
        public float orthographicSize { get; set; } = 5;
        public float aspect => (float)Screen.width / Screen.height;
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                var inv = Quaternion.Inverse(transform.rotation);
                return new Matrix4x4 { rotation = inv, translation = inv * -transform.position, flipZ = true };
            }
        }
        /// <summary>
        /// The camera's rotation is ignored here, so the result holds only for an unrotated
        /// orthographic camera; Unity's ScreenToWorldPoint applies the full view and projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100;
        public string sortingLayerName { get; set; } = "Default";
        public float scaleFactor { get; set; } = 1;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }
}
