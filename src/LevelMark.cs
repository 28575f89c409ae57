/*
 * Shows a level as text, colored by the first bgColors area whose maxLevel is at least the level,
 * so the areas must be listed in ascending order.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMark : MonoBehaviour {
	[System.Serializable]
	public class ColorArea{
		public Color color;
		public int maxLevel;
	}

	public ColorArea[] bgColors;

	public string textFormat = "Lv{0:g}";

	private int _level;

	private Image bgImage;
	private Text levelText;

	void Awake(){
		bgImage = GetComponent<Image>();
		levelText = GetComponentInChildren<Text>();
	}

	public int level{
		get{
			return _level;
		}

		set{
			// Since _level starts at 0, assigning 0 first leaves the text and color untouched; if
			// no area matches, the color stays as it was.
			if(_level != value){
				_level = value;
				foreach(var area in bgColors){
					if(_level <= area.maxLevel){
						bgImage.color = area.color;
						break;
					}
				}
				levelText.text = string.Format(textFormat, _level);
			}
		}
	}
}
