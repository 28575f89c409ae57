// Stand-in for the A* Pathfinding Project's VectorMath: the one line helper the code calls.
using UnityEngine;

namespace Pathfinding
{
	public static class VectorMath
	{
		// The factor along lineStart..lineEnd of point's projection, unclamped (0 for a zero-length line).
		public static float ClosestPointOnLineFactor(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
		{
			Vector3 dir = lineEnd - lineStart, rel = point - lineStart;
			float sqr = dir.x * dir.x + dir.y * dir.y + dir.z * dir.z;
			if (sqr <= 0.000001f) return 0;
			return (rel.x * dir.x + rel.y * dir.y + rel.z * dir.z) / sqr;
		}
	}
}
