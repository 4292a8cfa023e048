// Stand-in for the Unity engine's rendering, lighting, physics, audio and VR types (not the real engine):
// they keep state or do nothing; no picture and no sound is made.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>Material: a shader plus named values.</summary>
    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name; shader = source.shader; mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out var c) ? c : Color.white; }
        /// <summary>
        /// Does nothing and returns true for any pass number, whereas in Unity SetPass activates
        /// the pass for immediate drawing with GL.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }

    /// <summary>Shader: only a name.</summary>
    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new Shader holding the name, even for a name that matches no shader.
        /// Unity returns null when it finds no shader of that name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>Renderer: materials and lighting settings; draws nothing.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material[] materialList = new Material[1];
        [System.NonSerialized] Material instance;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;
        public bool useLightProbes = true;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0);

        public Material sharedMaterial
        {
            get { return materialList.Length > 0 ? materialList[0] : null; }
            set { if (materialList.Length == 0) materialList = new Material[1]; materialList[0] = value; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])materialList.Clone(); }
            set { materialList = (Material[])value.Clone(); }
        }

        /// <summary>This renderer's own copy of its shared material, made on first use (as in Unity).</summary>
        public Material material
        {
            get
            {
                if (instance == null || !ReferenceEquals(sharedMaterial, instance))
                {
                    instance = new Material(sharedMaterial);
                    instance.name = (sharedMaterial != null ? sharedMaterial.name : "Default-Material") + " (Instance)";
                    sharedMaterial = instance;
                }
                return instance;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class Light : Behaviour
    {
        public bool alreadyLightmapped;
        public float intensity = 1f;
        public Color color = Color.white;
    }

    /// <summary>Camera: objects with an enabled one get OnPostRender.</summary>
    public class Camera : Behaviour { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
    }

    public class LightProbes : Object { }

    public enum LightmapsMode { NonDirectional, CombinedDirectional, SeparateDirectional }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
        public static LightmapsMode lightmapsMode;
        public static LightProbes lightProbes;
    }

    public static class RenderSettings
    {
        public static AmbientMode ambientMode;
        public static Color ambientLight;
        public static float ambientIntensity = 1f;
    }

    /// <summary>Immediate-mode drawing: does nothing.</summary>
    public static class GL
    {
        public const int QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Color(Color c) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox, Trilight, Flat = 3, Custom }
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.UI
{
    internal class Placeholder { }
}

namespace UnityEngine.VR
{
    /// <summary>Headset settings; the host sets enabled (from -vrmode).</summary>
    public static class VRSettings
    {
        public static bool enabled;
        public static bool showDeviceView = true;
        public static string loadedDeviceName = "";
    }

    public static class InputTracking
    {
        /// <summary>How many times the headset view was recentred.</summary>
        public static int RecenterCount;
        /// <summary>
        /// Only raises the count, whereas Unity's Recenter resets the headset's tracking origin.
        /// </summary>
        public static void Recenter() { RecenterCount++; }
    }
}
