/*
 * Plays a countdown: each sprite in turn grows to scaleRate and fades out over one second, with an
 * optional sound, and then the next one starts. After the last sprite, onFinish is invoked and the
 * object may be destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CountdownImage : MonoBehaviour
{
	[System.Serializable] public class FinishEvent : UnityEvent {}

	public Sprite[] sprites;

	public float scaleRate = 1.5f;
	public float fadeDelay = 0.5f;
	public string countSound;

	public bool destoryOnFinish;
	public FinishEvent onFinish;	

	private Image image;
	private Vector3 scale;

	private int index = 0;

	void Start()
	{
		this.image = GetComponent<Image>();
		this.scale = new Vector3(this.scaleRate, this.scaleRate, 1);

		if (this.sprites.Length > 0)
		{
			this.Count();
		}
	}

	void Update()
	{
		if(this.index < this.sprites.Length)
		{
			// The sprite is set from index every frame, so advancing index in OnCounted is what
			// swaps the picture.
			this.image.sprite = this.sprites[this.index];
		}
	}

	void Count()
	{
		if(!string.IsNullOrEmpty(this.countSound))
		{
			GameManager.instance.PlaySound(this.countSound);	
		}

		iTween.ScaleTo(this.gameObject, iTween.Hash(
			"scale", this.scale,
			"time", 1,
			"easetype", iTween.EaseType.easeOutCubic,
			"oncomplete", "OnCounted"
		));

		// The fade starts after fadeDelay and lasts the rest of the second, so both tweens end
		// together; with 0.5 it runs from 0.5s to 1s.
		iTween.FadeTo(this.gameObject, iTween.Hash(
			"alpha", 0,
			"time", 1.0f - this.fadeDelay,
			"delay", this.fadeDelay
		));
	}

	void OnCounted()
	{
		// Only the scale tween calls back here, so the scale and the colour (through NewA(1)) are
		// reset here before the next sprite starts.
		iTween.Stop(this.gameObject);

		this.transform.localScale = Vector3.one;
		this.image.color = this.image.color.NewA(1);

		if(++this.index < this.sprites.Length)
		{
			this.Count();
		}
		else
		{
			if(this.onFinish != null)
			{
				this.onFinish.Invoke();
			}

			if(this.destoryOnFinish)
			{
				Destroy(this.gameObject);
			}		
		}
	}
}
