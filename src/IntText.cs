using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an int in its Text, counting the shown value toward targetValue.
/// </summary>
public class IntText : MonoBehaviour
{
	public int targetValue;
	public float changeSpeed = 5;

	private Text text;
	private float value;

	void Awake()
	{
		text = GetComponent<Text>();
		value = targetValue;
	}

	void Update()
	{
		// Closes changeSpeed times the gap a second, at least one a second, so it always arrives.
		var step = Mathf.Max(1, Mathf.Abs(targetValue - value) * changeSpeed) * Time.deltaTime;
		value = Mathf.MoveTowards(value, targetValue, step);
		text.text = Mathf.RoundToInt(value).ToString();
	}
}
