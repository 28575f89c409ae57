// Stand-in for Unity's renderer components: Renderer and its kinds, MeshFilter, ParticleSystemRenderer.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        MaterialPropertyBlock block;
        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.owner != this)
                    sharedMaterial = new Material(sharedMaterial ?? new Material(Shader.Find("Standard"))) { owner = this };
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.floats.Clear();
            if (block != null) foreach (var kv in block.floats) dest.floats[kv.Key] = kv.Value;
        }
        /// <summary>
        /// Only float properties are copied because this stub's block holds nothing else, unlike
        /// Unity's, which also carries colors, vectors and textures.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock source)
        {
            block = new MaterialPropertyBlock();
            foreach (var kv in source.floats) block.floats[kv.Key] = kv.Value;
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { public Mesh mesh; }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}
