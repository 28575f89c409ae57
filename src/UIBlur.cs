/*
 * Each frame writes size to the Image material's Size float, clamped to 0–20, so 25 becomes 20.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBlur : MonoBehaviour
{
	Image image;

	public float size = 1.0f;

	void OnEnable()
	{
		image = GetComponent<Image>();
		UpdateBlur();
	}

	void OnDisable()
	{
		UpdateBlur();
	}

	void Update()
	{
		UpdateBlur();
	}

	void UpdateBlur()
	{
		image.material.SetFloat("Size", Mathf.Clamp(size, 0, 20));
	}
}
