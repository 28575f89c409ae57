/*
 * Small helpers that return altered copies of a Vector3, replacing or offsetting components,
 * rotating or dropping z, and that place points on circles in the XZ ground plane.
 */
using UnityEngine;

public static class Vector3Extension
{
	public static Vector3 NewX(this Vector3 v, float x)
	{
		return new Vector3(x, v.y, v.z);
	}

	public static Vector3 NewY(this Vector3 v, float y)
	{
		return new Vector3(v.x, y, v.z);
	}

	public static Vector3 NewZ(this Vector3 v, float z)
	{
		return new Vector3(v.x, v.y, z);
	}

	public static Vector3 NewXY(this Vector3 v, float x, float y)
	{
		return new Vector3(x, y, v.z);
	}

	public static Vector3 NewXZ(this Vector3 v, float x, float z)
	{
		return new Vector3(x, v.y, z);
	}

	public static Vector3 NewYZ(this Vector3 v, float y, float z)
	{
		return new Vector3(v.x, y, z);
	}

	public static Vector3 OffsetY(this Vector3 v, float dy)
	{
		return new Vector3(v.x, v.y + dy, v.z);
	}

	public static Vector3 OffsetXY(this Vector3 v, float dx, float dy)
	{
		return new Vector3(v.x + dx, v.y + dy, v.z);
	}

	/// <summary>
	/// Turns v by angle degrees about axis.
	/// </summary>
	public static Vector3 RotateBy(this Vector3 v, float angle, Vector3 axis)
	{
		return Quaternion.AngleAxis(angle, axis) * v;
	}

	/// <summary>
	/// Keeps x and y and drops z, so a ground-plane position loses its depth, not its height.
	/// </summary>
	public static Vector2 ToV2(this Vector3 v)
	{
		return new Vector2(v.x, v.y);
	}

	/// <summary>
	/// The point radius away from center on the ground plane, angle degrees from the x axis.
	/// </summary>
	public static Vector3 PositionOnArcXZ(this Vector3 center, float radius, float angle)
	{
		var radian = angle * Mathf.Deg2Rad;
		// Angle 0 points along +x; angle 90 with radius 2 gives center plus about (0, 0, 2).
		return center + new Vector3(Mathf.Cos(radian), 0, Mathf.Sin(radian)) * radius;
	}

	public static Vector3 RandomPositionOnArcXZ(this Vector3 center, float radius, float fromAngle, float toAngle)
	{
		// The angle is drawn uniformly between fromAngle and toAngle, so points spread evenly
		// along the arc.
		return center.PositionOnArcXZ(radius, Random.Range(fromAngle, toAngle));
	}
}
