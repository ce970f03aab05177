// Stand-in for the Unity engine: plain rendering state (cameras, textures, renderers) kept as set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear
    }

    public class Texture : Object
    {
    }

    /// <summary>width x height pixels, allocated when first written.</summary>
    public class RenderTexture : Texture
    {
        private Color[] _pixels;
        public int width { get; }
        public int height { get; }
        public int depth { get; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);
        public static void ReleaseTemporary(RenderTexture temp) => temp.Release();
        public void Release() => _pixels = null;

        public Color GetPixel(int x, int y) => _pixels == null ? Color.clear : _pixels[y * width + x];

        public void SetPixel(int x, int y, Color color)
        {
            _pixels ??= new Color[width * height];
            _pixels[y * width + x] = color;
        }
    }

    public static class Graphics
    {
        /// <summary>Copies source into dest with nearest-pixel sampling; a null dest is the screen.</summary>
        public static void Blit(RenderTexture source, RenderTexture dest)
        {
            dest ??= Camera.Screen;
            for (var y = 0; y < dest.height; y++)
            for (var x = 0; x < dest.width; x++)
                dest.SetPixel(x, y, source.GetPixel(x * source.width / dest.width, y * source.height / dest.height));
        }
    }

    public class Camera : Behaviour
    {
        private const int ScreenWidth = 320, ScreenHeight = 180;
        private RenderTexture _rendered;

        /// <summary>Host's part: the screen's image, where cameras without a target texture draw.</summary>
        public static readonly RenderTexture Screen = new RenderTexture(ScreenWidth, ScreenHeight, 24);

        public float orthographicSize = 5f;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth => targetTexture?.width ?? ScreenWidth;
        public int pixelHeight => targetTexture?.height ?? ScreenHeight;

        public static Camera main => Engine.Live().Where(g => g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        /// <summary>What the camera rendered this frame, handed to OnRenderImage; the host's part may draw into it.</summary>
        public RenderTexture Source => _rendered != null && _rendered.width == pixelWidth && _rendered.height == pixelHeight
            ? _rendered
            : _rendered = new RenderTexture(pixelWidth, pixelHeight, 24);

        /// <summary>Orthographic, looking down the camera's +z.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var aspect = (float)pixelWidth / pixelHeight;
            return new Vector3(p.x / (2f * orthographicSize * aspect) + 0.5f, p.y / (2f * orthographicSize) + 0.5f, p.z);
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        public Color color = Color.white;
        public void SetTexture(string name, Texture value) => _textures[name] = value;
        public Texture GetTexture(string name) => _textures.TryGetValue(name, out var t) ? t : null;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] Positions = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;
        public void SetPositions(Vector3[] positions) => Positions = (Vector3[])positions.Clone();
        public void SetPosition(int index, Vector3 position) => Positions[index] = position;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private readonly Dictionary<int, float> _weights = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float value) => _weights[index] = value;
        public float GetBlendShapeWeight(int index) => _weights.TryGetValue(index, out var w) ? w : 0f;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out var b) && b;
    }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }
        public void Emit(int count) => particleCount += count;
    }

    /// <summary>Editor drawing: ignored outside the editor.</summary>
    public static class Gizmos
    {
        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }
}
