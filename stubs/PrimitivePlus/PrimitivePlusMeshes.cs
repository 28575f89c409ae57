// Stand-in for the PrimitivePlus asset's shape types and meshes: each mesh is a blank placeholder named after its type.
using UnityEngine;

namespace PrimitivePlus
{
	public enum PrimitivePlusType { Cube, Sphere, Heart, Cone }

	public static class PrimitivePlusMeshes
	{
		public static Mesh GetMeshType(PrimitivePlusType type)
		{
			return new Mesh { name = type.ToString() };
		}
	}
}
