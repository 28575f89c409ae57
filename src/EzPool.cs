using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps copies of prefab under the pool object and hands out inactive ones before making new
/// ones. With a capacity above zero, Create returns null once that many copies are in use.
/// </summary>
public class EzPool<T, TPool> : Singleton<TPool> where T : Component where TPool : MonoBehaviour
{
	public T prefab;
	public int capacity;

	private List<T> items = new List<T>();

	public virtual T Create()
	{
		items.RemoveAll(item => item == null);
		var pooled = items.Find(item => !item.gameObject.activeSelf);
		if (pooled == null)
		{
			if (capacity > 0 && items.Count >= capacity)
			{
				return null;
			}
			pooled = Instantiate(prefab, transform);
			items.Add(pooled);
		}
		pooled.gameObject.SetActive(true);
		return pooled;
	}

	public virtual void Recycle(T item)
	{
		item.gameObject.SetActive(false);
		item.transform.SetParent(transform, false);
	}
}
