// Stand-in for UnityEngine's renderers, Material, Shader and primitives (Unity can't be had here): written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        // One shader object per name.
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var shader))
            {
                shader = new Shader { name = name };
                shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; set; }
        public void SetFloat(string name, float value) { _floats[name] = value; }
        public void SetColor(string name, Color value) { _colors[name] = value; }
        public Color GetColor(string name) { return _colors.TryGetValue(name, out var v) ? v : default(Color); }
    }

    // One material per renderer: material and sharedMaterial both read and set it (an
    // instantiated object shares its prefab's material).
    public class Renderer : Component
    {
        [SerializeField] Material _material;
        public Material material { get { return _material; } set { _material = value; } }
        public Material sharedMaterial { get { return _material; } set { _material = value; } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public enum PrimitiveType { Sphere }

    public partial class GameObject
    {
        // A unit sphere with its collider and a renderer.
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<SphereCollider>();
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            return go;
        }
    }
}
