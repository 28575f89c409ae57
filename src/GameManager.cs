/*
 * Holds game-wide data and services on one object that survives scene loads. Awake reads layer
 * numbers, loads map markers and role meshes by index, indexes allProps by type into props, and
 * builds each role's skin group from shared skill objects. Saved progress lives in PlayerPrefs
 * keys: each prop's level, the coin total (saved on every change), the chosen skin per role, the
 * finished-game count and the rated flag. PropData turns a saved level into efficacy, cost and
 * texts via Localization, and spends coins through the singleton instance. Game events go to
 * EzAnalytics, scores and achievement progress to Unity's Social API, and menus open through
 * Panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Game-wide state kept across scene loads: prefabs, layers, colours, art, skins, props, coins,
/// scenes and the social platform. Choices and progress are kept in PlayerPrefs.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	public class SkillData
	{
		public float cooldown;
		public float duration;
		public float efficacy;
	}

	public class Skill
	{
		public Sprite icon;
		public Type castType;   // the SkillCast subclass that casts it
		public SkillData data;
	}

	public class Skin
	{
		/// <summary>
		/// Position within its SkinGroup, which is the value the saved "Skin" + type key selects in
		/// GetPlayerSkin.
		/// </summary>
		public int index;
		public Skill skill;
	}

	public class SkinGroup
	{
		public Skin[] skins;
	}

	public class LevelDatum
	{
		public float efficacy;
		public int cost;   // coins to reach this level
	}

	public class PropData
	{
		public Type type;
		public LevelDatum[] levelData;

		/// <summary>
		/// Builds one LevelDatum per efficacy and takes each level's cost from upgradeCosts at the
		/// same index, so level 0 costs nothing and a prop may have at most four levels. With
		/// Shield's 3, 4, 5, 6, level 2 has efficacy 5 and cost 500.
		/// </summary>
		public PropData(Type type, params float[] efficacies)
		{
			this.type = type;
			levelData = new LevelDatum[efficacies.Length];
			for (var i = 0; i < efficacies.Length; i++)
			{
				levelData[i] = new LevelDatum { efficacy = efficacies[i], cost = upgradeCosts[i] };
			}
		}

		public string name { get { return Localization.GetText(type.Name); } }
		public Sprite icon { get { return instance.GetPropIcon(type.Name); } }
		/// <summary>
		/// Fills the type's "Desc" text with the current level's efficacy; Healing at level 1
		/// passes 0.15, which its {0:0%} format shows as 15%.
		/// </summary>
		public string desc { get { return string.Format(Localization.GetText(type.Name + "Desc"), levelData[level].efficacy); } }

		public string upgradeDesc
		{
			get
			{
				// Empty at the top level; otherwise the next level's description is wrapped in the
				// UpgradeN text.
				return isLevelMax ? "" : string.Format(Localization.GetText("UpgradeN"),
					string.Format(Localization.GetText(type.Name + "Desc"), upgradeDatum.efficacy));
			}
		}

		/// <summary>
		/// A zero-based index into levelData, saved per type name and 0 until the first upgrade.
		/// </summary>
		public int level
		{
			get { return PlayerPrefs.GetInt("PropLevel" + type.Name, 0); }
			private set { PlayerPrefs.SetInt("PropLevel" + type.Name, value); }
		}

		/// <summary>
		/// With four levels the top is 3, where upgradeDatum is null, so isLevelMax must be checked
		/// before reading it.
		/// </summary>
		public bool isLevelMax { get { return level >= levelData.Length - 1; } }
		public LevelDatum upgradeDatum { get { return isLevelMax ? null : levelData[level + 1]; } }

		/// <summary>
		/// Spends the next level's cost and raises the level; false when maxed or short of coins.
		/// </summary>
		public bool Upgrade()
		{
			// isLevelMax is tested first, so upgradeDatum is not null when its cost is read.
			// Example: at level 1 with 600 coins, levelData[2].cost of 500 is paid, leaving 100
			// coins and level 2.
			if (isLevelMax || instance.coins < upgradeDatum.cost)
			{
				return false;
			}
			instance.coins -= upgradeDatum.cost;
			level += 1;
			return true;
		}
	}

	/// <summary>
	/// Indexed by level: the price of reaching that level.
	/// </summary>
	static readonly int[] upgradeCosts = { 0, 200, 500, 1000 };
	static readonly string[] nicknames = { "Ace", "Blaze", "Comet", "Dash", "Echo", "Flint", "Gale", "Hex", "Ivy", "Jinx", "Koi", "Lynx", "Moss", "Nova", "Onyx", "Pike" };
	/// <summary>
	/// Achievement ids in the order of the indices 0 to 4 that the Reach methods pass.
	/// </summary>
	static readonly string[] killAchievements = { "SuperRock", "SuperScissors", "SuperPaper", "PoisonHand", "GhostHand" };
	const int achievementKills = 10;

	public GameObject nicknamePrefab;
	public GameObject effectStatesPrefab;
	public GameObject effectStatePrefab;
	public GameObject healthBarPrefab;
	public GameObject expBarPrefab;
	public GameObject levelMarkPrefab;
	public GameObject propProjectilePrefab;
	public GameObject propBoxProjectilePrefab;
	public GameObject actorPrefab;

	/// <summary>
	/// Its length, four, sets how many map markers and role meshes Awake loads, as MapMarker0 to
	/// MapMarker3 and Role0 to Role3 from Resources, so index i of each belongs to one role.
	/// </summary>
	public Color[] roleColors = { new Color(0.9f, 0.3f, 0.2f), new Color(0.2f, 0.6f, 0.9f), new Color(0.3f, 0.8f, 0.3f), new Color(1f, 0.8f, 0.1f) };
	public Color normalColor = Color.white;
	public Color poisonColor = new Color(0.5f, 1f, 0.2f);
	public Color markColor = Color.gray;
	public Color[] actorColors = {
		Color.red, Color.green, Color.blue, Color.yellow, Color.cyan, Color.magenta,
		new Color(1f, 0.5f, 0f), new Color(0.5f, 0f, 1f), new Color(0f, 0.5f, 0.3f), new Color(1f, 0.6f, 0.8f), new Color(0.6f, 0.4f, 0.2f), Color.white
	};

	public int[] coinPacks = { 100, 300, 1000, 2500, 5000 };
	public int rateInterval = 3;   // finished games between asks for a rating
	public string storeUrl = "market://details?id=com.example.hands";

	public PropData[] allProps = {
		new PropData(typeof(Healing), 0.1f, 0.15f, 0.2f, 0.25f),
		new PropData(typeof(Shield), 3, 4, 5, 6),
		new PropData(typeof(SpeedUp), 4, 5, 6, 7),
		new PropData(typeof(Sneak), 4, 5, 6, 7),
		new PropData(typeof(Invincible), 3, 3, 3, 3),
		new PropData(typeof(Strong), 5, 5, 5, 5),
		new PropData(typeof(Poison), 0.1f, 0.15f, 0.2f, 0.25f),
		new PropData(typeof(SlowDown), 3, 4, 5, 6),
		new PropData(typeof(Confuse), 3, 4, 5, 6),
		new PropData(typeof(Invert), 6, 6, 6, 6),
		new PropData(typeof(Stun), 1, 1, 1, 1),
		new PropData(typeof(Roll), 10, 10, 10, 10),
	};

	/// <summary>
	/// Filled from allProps in Awake; a repeated type keeps the later entry.
	/// </summary>
	public Dictionary<Type, PropData> props = new Dictionary<Type, PropData>();
	public SkinGroup[] allSkins;

	public int[] roleLayers;
	public int actorLayer;
	public int stoneLayer;
	public int propLayer;
	public int roleLayerMask;

	public Sprite[] mapMarkers;
	public Mesh[] roleMeshes;

	public int reviveCount;

	private AudioSource audioSource;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		// PlaySound(name) plays through this source, so the object needs an AudioSource.
		audioSource = GetComponent<AudioSource>();

		actorLayer = LayerMask.NameToLayer("Actor");
		// The invincible form has no role layer of its own and uses the actor layer, as Actor.roleLayer does.
		roleLayers = new[] { LayerMask.NameToLayer("Rock"), LayerMask.NameToLayer("Scissors"), LayerMask.NameToLayer("Paper"), actorLayer };
		stoneLayer = LayerMask.NameToLayer("Stone");
		propLayer = LayerMask.NameToLayer("Prop");
		// Covers the three hand layers only, not the actor layer that stands in at roleLayers[3].
		roleLayerMask = LayerMask.GetMask("Rock", "Scissors", "Paper");

		mapMarkers = new Sprite[roleColors.Length];
		roleMeshes = new Mesh[roleColors.Length];
		for (var i = 0; i < roleColors.Length; i++)
		{
			mapMarkers[i] = Resources.Load<Sprite>("MapMarker" + i);
			roleMeshes[i] = Resources.Load<Mesh>("Role" + i);
		}

		foreach (var prop in allProps)
		{
			props[prop.type] = prop;
		}

		// Each type's skins, the invincible form's last; every skill is some skin's.
		var dash = NewSkill(typeof(DashSkillCast), 5, 0.5f, 15);
		var knock = NewSkill(typeof(KnockSkillCast), 6, 0, 30);
		var speedUp = NewSkill(typeof(SpeedUpSkillCast), 8, 3, 0.5f);
		var steal = NewSkill(typeof(StealSkillCast), 8, 0, 0.5f);
		var change = NewSkill(typeof(ChangeSkillCast), 10, 0, 0);
		var stun = NewSkill(typeof(StunSkillCast), 8, 1.5f, 0);
		var bomb = NewSkill(typeof(BombSkillCast), 8, 2, 5);
		// Skills are shared objects: dash, knock and stun each sit in two groups, so changing one
		// skill's data changes it in both.
		allSkins = new[] { NewSkins(dash, knock, stun), NewSkins(speedUp, steal, knock), NewSkins(change, stun, dash), NewSkins(bomb) };

		// Sign-in is requested once here and its result only logged; the Social reports below do
		// not check it.
		Social.localUser.Authenticate(success => Debug.Log("Social authenticated: " + success));
	}

	static Skill NewSkill(Type castType, float cooldown, float duration, float efficacy)
	{
		var data = new SkillData { cooldown = cooldown, duration = duration, efficacy = efficacy };
		// The icon is loaded from Resources under the cast type's name, such as "DashSkillCast".
		return new Skill { icon = Resources.Load<Sprite>(castType.Name), castType = castType, data = data };
	}

	static SkinGroup NewSkins(params Skill[] skills)
	{
		var skins = new Skin[skills.Length];
		for (var i = 0; i < skills.Length; i++)
		{
			skins[i] = new Skin { index = i, skill = skills[i] };
		}
		return new SkinGroup { skins = skins };
	}

	public GameObject Instantiate(string name)
	{
		// Returns null when Resources has no prefab of that name, so callers must check.
		var prefab = Resources.Load<GameObject>(name);
		if (prefab == null)
		{
			return null;
		}
		// Named as the prefab, so Actor.GetEffect finds the copy by name next time.
		var copy = Instantiate(prefab);
		copy.name = name;
		return copy;
	}

	public Color randomActorColor
	{
		// Each channel is uniform in 0 to 1; the three-argument Color has alpha 1.
		get { return new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value); }
	}

	public Sprite GetPropIcon(string name)
	{
		return Resources.Load<Sprite>("Prop" + name);
	}

	public Sprite GetEffectIcon(string name)
	{
		return Resources.Load<Sprite>("Effect" + name);
	}

	public void PlaySound(string name)
	{
		PlaySound(audioSource, name, 1f);
	}

	public void PlaySound(AudioSource source, string name, float volumeScale)
	{
		// The clip is loaded from Resources by name on every call.
		source.PlayOneShot(Resources.Load<AudioClip>(name), volumeScale);
	}

	#region Player and skins
	public string playerName
	{
		get { return PlayerPrefs.GetString("PlayerName", "Player"); }
	}

	public string randomNickname
	{
		get { return nicknames[UnityEngine.Random.Range(0, nicknames.Length)]; }
	}

	public Skin GetPlayerSkin(int type)
	{
		var skins = allSkins[type].skins;
		// Clamping keeps a stale saved index in range: a saved 2 for group 3, which has one skin,
		// gives skin 0.
		return skins[Mathf.Clamp(PlayerPrefs.GetInt("Skin" + type, 0), 0, skins.Length - 1)];
	}

	public Skin GetRandomSkin(int type)
	{
		var skins = allSkins[type].skins;
		// The int Range excludes its upper bound, so each skin of the group can come out and none
		// beyond it.
		return skins[UnityEngine.Random.Range(0, skins.Length)];
	}
	#endregion

	#region Props
	/// <summary>
	/// A new list each call, so callers may remove from it.
	/// </summary>
	public List<Type> clonePropTypes
	{
		get { return new List<Type>(props.Keys); }
	}

	public Type randomPropType
	{
		// Picks from allProps, each entry equally likely.
		get { return allProps[UnityEngine.Random.Range(0, allProps.Length)].type; }
	}

	public int GetPropLevel(Type type)
	{
		// The Dictionary indexer throws KeyNotFoundException for a type missing from props.
		return props[type].level;
	}
	#endregion

	#region Coins
	public int coins
	{
		get { return PlayerPrefs.GetInt("Coins", 0); }
		set
		{
			PlayerPrefs.SetInt("Coins", value);
			// PlayerPrefs.Save writes every pending key, not only Coins.
			PlayerPrefs.Save();
		}
	}

	public void GainCoins(int amount, string source)
	{
		coins += amount;
		EzAnalytics.LogEvent("Coins", source, amount.ToString());
	}
	#endregion

	#region Scenes
	public string currentScene
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	public void LoadScene(string name)
	{
		SceneManager.LoadScene(name);
	}

	public void ReloadScene()
	{
		LoadScene(currentScene);
	}
	#endregion

	#region Game
	public void OnGameStart()
	{
		EzAnalytics.LogEvent("Game", "Start", playerName);
	}

	/// <summary>
	/// Counts the finished game and, when openPanel is set, opens the GameOver panel.
	/// </summary>
	public void OnGameOver(bool openPanel)
	{
		// OnGameOver must run before CheckRate for this game to count in the rate check.
		PlayerPrefs.SetInt("Games", PlayerPrefs.GetInt("Games", 0) + 1);
		EzAnalytics.LogEvent("Game", "Over", playerName);
		if (openPanel)
		{
			Panel.Open("GameOver", null);
		}
	}

	public void UpdateScore(int score)
	{
		Social.ReportScore(score, "Score", null);
	}

	public void UpdateKills(int kills)
	{
		Social.ReportScore(kills, "Kills", null);
	}

	/// <summary>
	/// Opens the Rate panel instead, and returns true, every rateInterval finished games until the
	/// player has rated.
	/// </summary>
	public bool CheckRate()
	{
		// With rateInterval 3 this fires at counts 3, 6, 9 and also 0, before any game is counted.
		// rateInterval must not be 0, as an int modulo by zero throws.
		if (PlayerPrefs.GetInt("Rated", 0) == 0 && PlayerPrefs.GetInt("Games", 0) % rateInterval == 0)
		{
			Panel.Open("Rate", null);
			return true;
		}
		return false;
	}

	public void GotoRate()
	{
		// Setting Rated stops CheckRate from opening the panel again.
		PlayerPrefs.SetInt("Rated", 1);
		Application.OpenURL(storeUrl);
	}
	#endregion

	#region Platform
	public static void ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}

	public static void ShowLeaderboards()
	{
		Social.ShowLeaderboardUI();
	}

	public static void ReachSuperRock(int kills)
	{
		ReportKills(0, kills);
	}

	public static void ReachSuperScissors(int kills)
	{
		ReportKills(1, kills);
	}

	public static void ReachSuperPaper(int kills)
	{
		ReportKills(2, kills);
	}

	public static void ReachPoisonHand(int kills)
	{
		ReportKills(3, kills);
	}

	public static void ReachGhostHand(int kills)
	{
		ReportKills(4, kills);
	}

	/// <summary>
	/// Reports progress toward achievementKills kills, in percent.
	/// </summary>
	static void ReportKills(int achievement, int kills)
	{
		// Example: 4 kills give 100 * 4 / 10 = 40 percent and 15 give 150, capped at 100. The
		// float 100f keeps the division from truncating.
		Social.ReportProgress(killAchievements[achievement], Mathf.Min(100f, 100f * kills / achievementKills), null);
	}
	#endregion

	#region Sharing
	public void ShareApp()
	{
		EzAnalytics.LogEvent("Share", currentScene, "App");
		Application.OpenURL(storeUrl);
	}

	public void OpenShareReward()
	{
		Panel.Open("ShareReward", null);
	}

	public void OpenShareVirus()
	{
		Panel.Open("ShareVirus", null);
	}
	#endregion
}
