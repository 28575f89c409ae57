using System;
using UnityEngine;

public static class UnityExtension
{
	public static Color NewA(this Color color, float a)
	{
		return new Color(color.r, color.g, color.b, a);
	}

	public static Vector3 RandomPosition(this Bounds bounds)
	{
		var min = bounds.min;
		var max = bounds.max;
		return new Vector3(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y), UnityEngine.Random.Range(min.z, max.z));
	}

	/// <summary>
	/// The nearest T within radius on the mask, never source itself, that passes filter when one is
	/// given. Only as many colliders as results holds are weighed.
	/// </summary>
	public static T FindNearestNonAlloc<T>(this Transform source, float radius, Collider[] results, int mask, Func<T, Transform, bool> filter = null) where T : Component
	{
		var count = Physics.OverlapSphereNonAlloc(source.position, radius, results, mask);
		T nearest = null;
		var nearestDistance = float.MaxValue;
		for (var i = 0; i < count; i++)
		{
			var candidate = results[i].GetComponent<T>();
			if (candidate == null || candidate.transform == source || (filter != null && !filter(candidate, source)))
			{
				continue;
			}
			var distance = (candidate.transform.position - source.position).sqrMagnitude;
			if (distance < nearestDistance)
			{
				nearestDistance = distance;
				nearest = candidate;
			}
		}
		return nearest;
	}

	public static Transform FindFirstInactiveChild(this Transform parent)
	{
		foreach (Transform child in parent)
		{
			if (!child.gameObject.activeSelf)
			{
				return child;
			}
		}
		return null;
	}

	public static void SetActiveAllChildren(this Transform parent, bool value, bool recursive = true)
	{
		foreach (Transform child in parent)
		{
			child.gameObject.SetActive(value);
			if (recursive)
			{
				child.SetActiveAllChildren(value, true);
			}
		}
	}

	/// <summary>
	/// Toggles the renderers, so calling it again and again blinks the object.
	/// </summary>
	public static void Blink(this Transform transform)
	{
		foreach (var renderer in transform.GetComponentsInChildren<Renderer>(true))
		{
			renderer.enabled = !renderer.enabled;
		}
	}

	public static void Show(this Transform transform)
	{
		foreach (var renderer in transform.GetComponentsInChildren<Renderer>(true))
		{
			renderer.enabled = true;
		}
	}

	/// <summary>
	/// Whether a screen point falls inside the rect, which sits centred on its position.
	/// </summary>
	public static bool HitTest(this RectTransform rect, Vector3 screenPoint)
	{
		var scale = rect.lossyScale;
		return Mathf.Abs(screenPoint.x - rect.position.x) <= rect.sizeDelta.x * scale.x * 0.5f
			&& Mathf.Abs(screenPoint.y - rect.position.y) <= rect.sizeDelta.y * scale.y * 0.5f;
	}
}
