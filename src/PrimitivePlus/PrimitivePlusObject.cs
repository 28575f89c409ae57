/*
 * Builds a GameObject for a PrimitivePlusType from the mesh that PrimitivePlusMeshes returns, a
 * new Standard-shader material and a collider picked by type name, then adds
 * PrimitivePlusMaterial.
 */
using UnityEngine;


namespace PrimitivePlus
{
    public static class PrimitivePlusObject
    {
        public static GameObject CreatePrimitivePlus(PrimitivePlusType type)
        {
            string objectName = type.ToString();
            
            
            GameObject @object = new GameObject(objectName);
            MeshFilter meshFilter = @object.AddComponent<MeshFilter>();

            meshFilter.sharedMesh = PrimitivePlusMeshes.GetMeshType(type);
            meshFilter.sharedMesh.name = objectName;

            Material defaultMaterial = new Material(Shader.Find("Standard"));
            MeshRenderer meshRenderer = @object.AddComponent<MeshRenderer>();
            meshRenderer.sharedMaterial = defaultMaterial;

            // Cube gets a box and Sphere or Heart a sphere; other meshes get a MeshCollider only
            // under 255 triangles, otherwise no collider.
            if (objectName == "Cube")
            {
                @object.AddComponent<BoxCollider>();
            }
            else if (objectName == "Sphere" || objectName == "Heart")
            {
                @object.AddComponent<SphereCollider>();
            }
            else if (meshFilter.sharedMesh.triangles.Length / 3 < 255)
            {
                @object.AddComponent<MeshCollider>();
            }

            @object.AddComponent<PrimitivePlusMaterial>();

            return @object;
        }
    }
}
