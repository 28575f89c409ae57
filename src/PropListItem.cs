/*
 * One entry in the prop list. OnInit binds the item to the prop at its index and fills in name,
 * icon, level, description and upgrade cost. Clicking inside the buttons area upgrades the prop
 * unless it is at max level. A successful upgrade refreshes the texts and swaps in the max-level
 * button when needed. It also plays a scale pulse on the level text. Further upgrades are blocked
 * until that pulse finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropListItem : ScrollListItem {

	private CanvasGroup canvasGroup;
	private GameManager.PropData prop;

	private Transform desc;
	private RectTransform buttons;

	private Text levelText;
	private Text descText;
	private Text upgradeText;
	private Text upgradeCost;
	private ContentSizeFitter upgradeCostSizeFitter;
	private Transform upgradeButton;
	private Transform levelMaxButton;

	/// <summary>
	/// True from a successful upgrade until OnFinish, about 0.4 seconds later.
	/// </summary>
	private bool animating;

	protected override void OnInit ()
	{
		base.OnInit();

		canvasGroup = GetComponent<CanvasGroup>();
		prop = GameManager.instance.allProps[index];

		var preview = base.transform.Find("Preview");
		preview.Find("Name").GetComponent<Text>().text = prop.name;
		preview.Find("Icon").GetComponent<Image>().sprite = prop.icon;

		levelText = preview.Find("Level/Text").GetComponent<Text>();
		// Levels are stored from 0 and shown from 1: level 0 displays as LevelN with 1.
		levelText.text = string.Format(Localization.GetText("LevelN"), prop.level + 1);

		desc = base.transform.Find("Desc");
		descText = desc.Find("Text").GetComponent<Text>();
		descText.text = prop.desc;
		upgradeText = desc.Find("Upgrade").GetComponent<Text>();
		upgradeText.text = prop.upgradeDesc;

		buttons = desc.Find("Buttons").GetComponent<RectTransform>();
		upgradeButton = buttons.Find("Upgrade");
		upgradeCost = upgradeButton.Find("Bg/Cost").GetComponent<Text>();
		upgradeCostSizeFitter = upgradeCost.GetComponent<ContentSizeFitter>();
		levelMaxButton = buttons.Find("LevelMax");

		if (prop.isLevelMax) {
			levelMaxButton.gameObject.SetActive(true);
			upgradeButton.gameObject.SetActive(false);
		} else {
			levelMaxButton.gameObject.SetActive(false);
			upgradeButton.gameObject.SetActive(true);
			upgradeCost.text = prop.upgradeDatum.cost.ToString();
		}
	}

	private void Update()
	{
		// Any mouse press inside the buttons rect counts, not only one on the upgrade button
		// itself.
		if (Input.GetMouseButtonDown(0) && buttons.HitTest(Input.mousePosition) && !prop.isLevelMax) {
			OnUpgrade();
		}
		// The description panel shows only while the canvas group is interactable.
		desc.gameObject.SetActive(canvasGroup.interactable);
	}

	public void OnUpgrade ()
	{
		// The animating check comes first, so prop.Upgrade is not called while a pulse is running.
		if (!animating && prop.Upgrade()) {
			Debug.Log("Upgrade prop: " + prop.name);
			animating = true;
			levelText.text = string.Format(Localization.GetText("LevelN"), prop.level + 1);
			descText.text = prop.desc;

			if (prop.isLevelMax) {
				// The upgrade text is replaced by a newline rather than emptied.
				upgradeText.text = "\n";
				upgradeButton.gameObject.SetActive(false);
				levelMaxButton.gameObject.SetActive(true);
			} else {
				upgradeCost.text = prop.upgradeDatum.cost.ToString();
				upgradeText.text = prop.upgradeDesc;
				// The size fitter and canvas are forced to update now, so the button fits the new
				// cost width at once.
				upgradeCostSizeFitter.SetLayoutHorizontal();
				Canvas.ForceUpdateCanvases();
				upgradeText.gameObject.SetActive(true);
				upgradeButton.gameObject.SetActive(true);
				levelMaxButton.gameObject.SetActive(false);
			}

			// Looks up a scene object named Effect by name on each upgrade.
			GameObject.Find("Effect").GetComponent<ParticleSystem>().Play();

			iTween.ScaleTo(levelText.gameObject, iTween.Hash(
				"time", 0.2f,
				"scale", Vector3.one * 1.5f,
				"easetype", iTween.EaseType.easeOutSine,
				"oncomplete", "OnScaled",
				"oncompletetarget", gameObject
			));
		}
	}

	/// <summary>
	/// Second half of the pulse: shrinks the level text back from 1.5 to 1, then clears animating
	/// through OnFinish.
	/// </summary>
	private void OnScaled ()
	{
		iTween.ScaleTo(levelText.gameObject, iTween.Hash(
			"time", 0.2f,
			"scale", Vector3.one,
			"easetype", iTween.EaseType.easeInSine,
			"oncomplete", "OnFinish",
			"oncompletetarget", gameObject
		));
	}

	private void OnFinish ()
	{
		animating = false;
	}
}
