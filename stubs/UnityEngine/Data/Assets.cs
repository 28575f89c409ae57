// Stand-in for Unity's asset types: Sprite, Mesh, Material, Shader, MaterialPropertyBlock, AudioClip.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
    }

    public class AudioClip : Object { }

    public class Mesh : Object
    {
        public int[] triangles = new int[0];
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Makes and caches a shader for any name, so it never returns null, unlike Unity,
            // which returns null for a shader it cannot find.
            if (!found.TryGetValue(name, out var s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        internal Renderer owner;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source)
        {
            name = source.name; color = source.color; shader = source.shader;
            floats = new Dictionary<string, float>(source.floats);
        }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
    }
}
