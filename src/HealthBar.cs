/*
 * A two-layer health bar whose widths stay proportional to health over max health. Hurt snaps the
 * primary bar down and tints the secondary with the hurt color, while Heal snaps the secondary up
 * with the heal color. Update then eases both toward the current width, so the gap between them
 * shows the recent change. InitHealth must run before Update, since the width divides by max
 * health.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour {
	public Color highHealthColor;
	public Color mediumHealthColor;
	public Color lowHealthColor;
	public Color hurtHealthColor;
	public Color healHealthColor;

	private RectTransform primaryBar;
	private RectTransform secondaryBar;
	private Image primaryImage;
	private Image secondaryImage;

	private float maxHealth;
	private float health;
	private float maxLength;

	public float mediumHeathThreshold = 0.6f;
	public float lowHeathThreshold = 0.3f;
	public float healthChangeSpeed = 3f;

	/// <summary>
	/// Example: health 45 of 100 on a 200-wide bar gives a width of 90.
	/// </summary>
	private float length{
		get{ return health * maxLength / maxHealth; }
	}

	private bool mediumHealth{
		get{ return health < maxHealth * mediumHeathThreshold; }
	}

	private bool lowHealth{
		get{ return health < maxHealth * lowHeathThreshold; }
	}

	private Color healthColor{
		// Low is tested first because its threshold is the smaller: with a max of 100, 25 is low,
		// 50 is medium and 70 is high.
		get{ return lowHealth ? lowHealthColor : mediumHealth ? mediumHealthColor : highHealthColor; }
	}

	void Awake(){
		maxLength = GetComponent<RectTransform>().sizeDelta.x;
		primaryBar = transform.Find("PrimaryBar").GetComponent<RectTransform>();
		secondaryBar = transform.Find("SecondaryBar").GetComponent<RectTransform>();
		primaryImage = primaryBar.GetComponent<Image>();
		secondaryImage = secondaryBar.GetComponent<Image>();
	}

	void Update () {
		// Each frame covers a fraction Time.deltaTime × healthChangeSpeed of the remaining
		// distance, about 5% at 60 frames per second.
		primaryBar.sizeDelta = Vector2.Lerp(primaryBar.sizeDelta, primaryBar.sizeDelta.NewX(length), Time.deltaTime * healthChangeSpeed);
		secondaryBar.sizeDelta = Vector2.Lerp(secondaryBar.sizeDelta, secondaryBar.sizeDelta.NewX(length), Time.deltaTime * healthChangeSpeed);
		primaryImage.color = healthColor;
	}

	public void InitHealth(float hp, float maxHP){
		maxHealth = maxHP;
		health = Mathf.Clamp(hp, 0, maxHP);

		primaryBar.sizeDelta = primaryBar.sizeDelta.NewX(length);
		secondaryBar.sizeDelta = secondaryBar.sizeDelta.NewX(length);
	}

	public float Hurt(float damage){
		health -= damage;
		health = Mathf.Clamp(health, 0, maxHealth);

		primaryBar.sizeDelta = primaryBar.sizeDelta.NewX(length);
		secondaryImage.color = hurtHealthColor;

		return health;
	}

	public float Heal(float recover){
		health += recover;
		health = Mathf.Clamp(health, 0, maxHealth);

		secondaryBar.sizeDelta = secondaryBar.sizeDelta.NewX(length);
		secondaryImage.color = healHealthColor;

		return health;
	}
}
