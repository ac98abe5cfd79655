// Stand-in for Unity's rendering: Camera, Renderer and SpriteRenderer hold their values, Camera.Render runs the image effects
// textures are blank placeholders with a name.
namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public class Texture : Object { public int width, height; public FilterMode filterMode = FilterMode.Bilinear; }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture
    {
        /// <summary>The texture that Graphics.Blit last drew into this one.</summary>
        public Texture drawnFrom;
        /// <summary>
        /// A new texture is made on every call and ReleaseTemporary does nothing, unlike Unity,
        /// which hands out and takes back pooled textures.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture { width = width, height = height };
        public static void ReleaseTemporary(RenderTexture texture) { }
    }
    public class Sprite : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
    }
    public static class Graphics
    {
        /// <summary>
        /// Only records which texture was the source, and no pixels are copied, unlike Unity's
        /// Blit, which draws the source into the destination.
        /// </summary>
        public static void Blit(Texture source, RenderTexture destination) { if (destination != null) destination.drawnFrom = source; }
    }
    public static class SystemInfo
    {
        public static bool supportsImageEffects => true;
    }
    public class Material : Object
    {
        public Color color = Color.white;
        readonly System.Collections.Generic.Dictionary<string, Vector2> offsets = new System.Collections.Generic.Dictionary<string, Vector2>();
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindWithTag("MainCamera");
                return g == null ? null : g.GetComponent<Camera>();
            }
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // Assumes an orthographic camera that is not rotated, unlike Unity, which also handles
            // perspective and rotated cameras.
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
        /// <summary>Renders the view: each enabled behaviour on the camera's object with OnRenderImage gets the rendered
        /// image as source and targetTexture (null: the screen) as destination, as image effects do.</summary>
        public void Render()
        {
            // Unlike Unity, no scene is drawn here. Every image effect gets the same blank source
            // and the final target, not the previous effect's output as its input.
            RenderTexture source = new RenderTexture { width = pixelWidth, height = pixelHeight };
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                var m = mb.GetType().GetMethod("OnRenderImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                    null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
                if (mb.enabled && m != null) m.Invoke(mb, new object[] { source, targetTexture });
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class Renderer : Component
    {
        bool enabledFlag = true;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public Material material = new Material();
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public virtual Bounds bounds
        {
            // The box is the object's scale centred on its position, not the world box of the
            // drawn sprite or mesh as in Unity.
            get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }
        public bool isVisible
        {
            get
            {
                // Only Camera.main counts here, unlike Unity, where a renderer seen by any camera
                // is visible.
                Camera cam = Camera.main;
                if (cam == null || !enabledFlag || !gameObject.activeInHierarchy) return false;
                Bounds view = new Bounds(cam.transform.position, new Vector3(2 * cam.orthographicSize * cam.aspect, 2 * cam.orthographicSize, float.MaxValue));
                return view.Intersects(bounds);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
        public Color color = Color.white;
    }
}
