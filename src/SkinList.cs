using UnityEngine;

/// <summary>
/// Skins of one type, opened on the player's current skin.
/// </summary>
public class SkinList : ScrollList {

	public int type;

	private void Awake()
	{
		itemCount = GameManager.instance.allSkins[type].skins.Length;
		selectIndex = GameManager.instance.GetPlayerSkin(type).index;
	}

	private void OnEnable()
	{
		// Jumps straight to the selected skin each time the list is shown; the first time, before
		// the base Start has found the ScrollRect, Start jumps to selectIndex instead.
		if (scrollRect != null) {
			ScrollTo(GameManager.instance.GetPlayerSkin(type).index, 0);
		}
	}
}
