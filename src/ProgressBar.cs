/*
 * Animates a bar's width or height toward progress times maxSize and shows the currently displayed
 * fraction as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical
	}

	public Direction direction;
	public float maxSize;
    public float minProgress = 0.2f;
    public string progressFormat = "{0:0%}";
	public float updateSpeed = 5;

    private RectTransform bar;
	private Text text;
	private Vector2 targetSize;

	public float progress
	{
		get
		{
			// This reads the current, still-animating size, so it lags behind a value that was
			// just set.
			return this.direction == Direction.Vertical ? 
				this.bar.sizeDelta.y / this.maxSize :
				this.bar.sizeDelta.x / this.maxSize;
		}
		set
		{
            // Values below minProgress are raised to it; nothing caps the top.
            value = Mathf.Max(this.minProgress, value);

            this.targetSize = this.direction == Direction.Vertical ? 
				this.targetSize.NewY(value * this.maxSize) : 
				this.targetSize.NewX(value * this.maxSize);
		}
	}

	void Awake()
	{
		this.bar = this.transform.GetComponent<RectTransform>();
		this.text = this.transform.GetComponentInChildren<Text>();

		this.targetSize = this.bar.sizeDelta;
	}

    // Update is called once per frame
    void Update () 
	{
		this.text.text = string.Format(this.progressFormat, this.progress);
		// Each frame covers updateSpeed*deltaTime of the remaining gap; at 5 and 60 fps that is
		// about 8%.
		this.bar.sizeDelta = Vector2.Lerp(this.bar.sizeDelta, this.targetSize, this.updateSpeed * Time.deltaTime);
	}
}
