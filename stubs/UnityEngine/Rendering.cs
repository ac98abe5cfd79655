// Stand-in for Unity's rendering: Camera, Renderer and SpriteRenderer hold their values; Sprites, Materials and
// textures are blank placeholders with a name.
namespace UnityEngine
{
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public Color backgroundColor;
        public float aspect => (float)Screen.width / Screen.height;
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
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class Renderer : Component
    {
        bool enabledFlag = true;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public Material material = new Material();
        public Material sharedMaterial { get => material; set => material = value; }
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.Scale(Vector3.one, transform.lossyScale));
        public bool isVisible
        {
            get
            {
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

    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
        public Color color = Color.white;
    }
}
