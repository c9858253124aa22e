// Stand-in for the Unity engine: Material (properties kept by name, nothing drawn) and Shader.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Any name gives a shader, made once and then reused. Unity's Shader.Find returns null
            // for a shader it cannot find.
            if (!found.TryGetValue(name, out var s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props;
        public Shader shader;
        internal Renderer owner; // the renderer whose own copy this is
        Material() : this((Shader)null) { }
        public Material(Shader shader) { this.shader = shader; props = new Dictionary<string, object>(); }
        public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }

        T Get<T>(string n) => props.TryGetValue(n, out var v) && v is T t ? t : default;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => Get<float>(n);
        public void SetColor(string n, Color v) => props[n] = v;
        public Color GetColor(string n) => Get<Color>(n);
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public Vector4 GetVector(string n) => Get<Vector4>(n);
        public void SetTexture(string n, Texture v) => props[n] = v;
        public Texture GetTexture(string n) => Get<Texture>(n);
    }
}
