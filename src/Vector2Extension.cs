using UnityEngine;

public static class Vector2Extension
{
	public static Vector2 NewX(this Vector2 v, float x)
	{
		return new Vector2(x, v.y);
	}

	public static Vector2 NewY(this Vector2 v, float y)
	{
		return new Vector2(v.x, y);
	}

	/// <summary>
	/// A random point between minRadius and maxRadius from center, fromAngle to toAngle degrees.
	/// </summary>
	public static Vector2 RandomPositionInSector(this Vector2 center, float maxRadius, float minRadius, float fromAngle, float toAngle)
	{
		var radian = Random.Range(fromAngle, toAngle) * Mathf.Deg2Rad;
		return center + new Vector2(Mathf.Cos(radian), Mathf.Sin(radian)) * Random.Range(minRadius, maxRadius);
	}
}
