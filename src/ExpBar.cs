/*
 * Fills a bar with progress through the current level. It animates exp toward targetExp and rolls
 * over levels until maxLevel, where the bar stays full. InitExp must run first to set level and
 * maxExp. Gain returns the level that the new total reaches.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpBar : MonoBehaviour
{
	public const int maxLevel = 9;

	public float expChangeSpeed = 3f;

	Image primaryBar;
	Transform maxTag;
	int level = 0;
	float exp;
	float targetExp;
	float totalExp;
	float maxExp;

	void Awake ()
	{
		primaryBar = transform.Find("PrimaryBar").GetComponent<Image>();
	}

	void Update ()
	{
		if (level < maxLevel) {
			// Mathf.Lerp clamps t to 1, so with the default expChangeSpeed of 3, exp reaches
			// targetExp in the same frame.
			exp = Mathf.Lerp (exp, targetExp, expChangeSpeed);
			if (exp >= maxExp) {
				if (++level < maxLevel) {
					exp = 0;
					// Overflow carries into the next level: a target of 12 with maxExp 10 leaves 2
					// toward the next level.
					targetExp -= maxExp;
					maxExp = EzLevelExp.GetExpForNextLevel(level);
				} else {
					exp = maxExp;
					targetExp = maxExp;
				}
			}
		}

		primaryBar.fillAmount = progress;
	}

	float progress {
		get {
			return exp / maxExp;
		}
	}

	public int InitExp(float totalExp) {
		this.totalExp = totalExp;
		level = EzLevelExp.GetLevelAtExp(totalExp);
		targetExp = exp = totalExp - EzLevelExp.GetExpAtLevel(level);
		maxExp = EzLevelExp.GetExpForNextLevel(level);
		primaryBar.fillAmount = progress;
		return level;
	}

	public int Gain (float deltaExp)
	{
		if (level < maxLevel) {
			targetExp += deltaExp;
			totalExp += deltaExp;
			return EzLevelExp.GetLevelAtExp (totalExp);
		} else {
			level = maxLevel;
			return maxLevel;
		}
	}
}
