// Stand-in for UnityEngine's renderers and render assets (see README): Renderer, MeshRenderer, SkinnedMeshRenderer,
// TrailRenderer, LineRenderer, Mesh, BoneWeight, Material, Shader, Texture, Texture2D, RenderSettings, FogMode, the legacy
// ParticleEmitter (with Particle), ParticleSystem, GUIStyle and GUIStyleState. Nothing is drawn: every value set on them
// (but Texture2D's pixels) is kept and can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;
        // Whether m_Material is this renderer's own instance; a copy made by Instantiate does not own it.
        [System.NonSerialized] bool m_Owned;

        public Material sharedMaterial
        {
            get => m_Material;
            set { m_Material = value; m_Owned = false; }
        }

        /// <summary>This renderer's own material: on first use a copy of the shared one ("NAME (Instance)").</summary>
        public Material material
        {
            get
            {
                if (m_Material == null) return null;
                if (!m_Owned)
                {
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    m_Owned = true;
                }
                return m_Material;
            }
            set { m_Material = value; m_Owned = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
        public Mesh sharedMesh;
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>How long a trail point lasts, in seconds.</summary>
        public float time = 5f;
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, Vector3.forward };

        public int positionCount
        {
            get => m_Positions.Count;
            set
            {
                var p = m_Positions;
                if (value < p.Count) p.RemoveRange(System.Math.Max(0, value), p.Count - System.Math.Max(0, value));
                while (p.Count < value) p.Add(Vector3.zero);
            }
        }

        public void SetVertexCount(int count) => positionCount = count;

        public void SetPosition(int index, Vector3 position)
        {
            var p = m_Positions;
            if (index < 0 || index >= p.Count) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
            else p[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            var p = m_Positions;
            return index >= 0 && index < p.Count ? p[index] : Vector3.zero;
        }
    }

    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
        public float weight0, weight1, weight2, weight3;
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        BoneWeight[] m_BoneWeights = new BoneWeight[0];

        // As in Unity the arrays are copied in and out, so changing a returned array does not change the mesh.
        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set => m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
        }

        public BoneWeight[] boneWeights
        {
            get => (BoneWeight[])m_BoneWeights.Clone();
            set => m_BoneWeights = value == null ? new BoneWeight[0] : (BoneWeight[])value.Clone();
        }

        public int vertexCount => m_Vertices.Length;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        Shader() { }

        /// <summary>The shader of that name (one object per name); every name exists here.</summary>
        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out Shader s) || s == null) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = ""; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            m_Properties = new Dictionary<string, object>(source.m_Properties);
        }

        T Get<T>(string key) => m_Properties.TryGetValue(key, out object v) ? (T)v : default;

        public Vector2 mainTextureOffset
        {
            get => GetTextureOffset("_MainTex");
            set => SetTextureOffset("_MainTex", value);
        }

        public void SetFloat(string name, float value) => m_Properties["float " + name] = value;
        public float GetFloat(string name) => Get<float>("float " + name);
        public void SetVector(string name, Vector4 value) => m_Properties["vector " + name] = value;
        public Vector4 GetVector(string name) => Get<Vector4>("vector " + name);
        public void SetTextureOffset(string name, Vector2 value) => m_Properties["offset " + name] = value;
        public Vector2 GetTextureOffset(string name) => Get<Vector2>("offset " + name);
    }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }

        /// <summary>Nothing reads pixels back, so none are kept.</summary>
        public void SetPixel(int x, int y, Color color) { }

        /// <summary>Nothing to upload.</summary>
        public void Apply() { }
    }

    public enum FogMode { Linear = 1, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;

        // Back to the defaults (for Host.Reset).
        internal static void ResetState()
        {
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogDensity = 0.01f;
            fogMode = FogMode.ExponentialSquared;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }

    /// <summary>A legacy particle, as handed to ParticleEmitter.Emit.</summary>
    public struct Particle
    {
        public Vector3 position, velocity;
        public float size, energy;
        public Color color;
    }

    /// <summary>The legacy particle emitter: Emit counts the particles and keeps the last one.</summary>
    public class ParticleEmitter : Component
    {
        public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f;
        public int emitCount;           // host's side, not a Unity API: particles emitted so far
        public Particle lastParticle;   // host's side, not a Unity API: the last particle emitted

        public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color)
        {
            emitCount++;
            lastParticle = new Particle { position = pos, velocity = velocity, size = size, energy = energy, color = color };
        }
    }

    public class ParticleSystem : Component { }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }
}
