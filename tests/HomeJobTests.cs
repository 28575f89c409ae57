// One test for each Home job (H1-H13) of jobs.md, through the scenes the host builds.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from a freshly started scene and seeds Random afterwards, so the random draws
/// that follow the start repeat from run to run and the asserted names, levels and positions stay
/// fixed.
/// </summary>
public class HomeJobTests
{
	static void Home()
	{
		Host.Start("Home");
		Random.InitState(1);
	}

	/// <summary>
	/// Only commands whose reply should be empty go through here; any non-empty reply fails the
	/// test at that line, and the remaining lines are never sent.
	/// </summary>
	static void Cmd(params string[] lines)
	{
		foreach (var line in lines) Assert.Equal("", Host.Command(line));
	}

	// Finds inactive objects too, as the host's commands do.
	static GameObject At(string path)
	{
		// Transform.Find takes a path relative to Canvas, so paths given to At and Text leave out
		// the "Canvas/" prefix that tap commands need; a missing path yields null here rather than
		// an exception.
		var t = GameObject.Find("Canvas").transform.Find(path);
		return t == null ? null : t.gameObject;
	}

	/// <summary>
	/// Throws if the path is missing or has no Text, because At then returns null.
	/// </summary>
	static string Text(string path) => At(path).GetComponent<Text>().text;

	/// <summary>
	/// Engine.log holds whole lines, so this matches a complete line exactly, not a fragment of
	/// one.
	/// </summary>
	static bool Logged(string line) => Engine.log.Contains(line);

	/// <summary>
	/// Read through GameManager.instance on every use, so it follows whichever manager the current
	/// scene holds.
	/// </summary>
	static int coins => GameManager.instance.coins;

	[Fact]
	public void H1_HomeHidesSocialButtonsAndEscapeQuits()
	{
		Home();
		Assert.False(At("TopRightButtons/Leaderboard").activeSelf);
		Assert.False(At("TopRightButtons/Achievement").activeSelf);
		Assert.False(Engine.quit);
		// With no panel open, Escape goes straight to quitting.
		Cmd("key Escape");
		Assert.True(Engine.quit);
		Assert.True(Logged("Quit"));
	}

	[Fact]
	public void H2_PlayLoadsGame()
	{
		Home();
		Cmd("tap Canvas/PlayButton");
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		// The Game scene must bring up its GameController on load.
		Assert.NotNull(Object.FindObjectOfType<GameController>());
	}

	[Fact]
	public void H3_PanelsOpenAndCloseByButtonAndEscape()
	{
		Home();
		// The count taken here shows that the empty panel button adds nothing under Canvas.
		var children = GameObject.Find("Canvas").transform.childCount;
		Cmd("tap Canvas/EmptyPanelButton");
		Assert.Equal(children, GameObject.Find("Canvas").transform.childCount);
		Cmd("tap Canvas/PropsButton");
		Assert.NotNull(GameObject.Find("Canvas/Props").GetComponent<Panel>());
		Cmd("tap Canvas/Props/Close");
		Assert.Null(GameObject.Find("Canvas/Props"));
		Cmd("tap Canvas/SkinsButton");
		Assert.NotNull(GameObject.Find("Canvas/Skins"));
		// Escape closes the open panel instead of quitting while a panel is up.
		Cmd("key Escape");
		Assert.Null(GameObject.Find("Canvas/Skins"));
		Assert.False(Engine.quit);
	}

	[Fact]
	public void H4_PropUpgradeSpendsCoinsAndRaisesLevel()
	{
		Home();
		// Prefs are set before the panel opens so it reads them while building; half a second lets
		// it finish. Healing has no stored level, so its label shows the stored level plus one:
		// "level 1" now and "level 2" once the pref reads 1.
		Cmd("pref Coins 600", "pref PropLevelShield 3", "tap Canvas/PropsButton", "wait 0.5");
		const string item = "Props/ScrollView/Content/1/";
		Assert.Equal("Healing", Text(item + "Preview/Name"));
		Assert.Equal("level 1", Text(item + "Preview/Level/Text"));
		Assert.Equal("200", Text(item + "Desc/Buttons/Upgrade/Bg/Cost"));
		// With PropLevelShield preset to 3, item 2 shows LevelMax in place of Upgrade, while
		// Healing, below its cap, keeps Upgrade.
		Assert.True(At("Props/ScrollView/Content/2/Desc/Buttons/LevelMax").activeSelf);
		Assert.False(At("Props/ScrollView/Content/2/Desc/Buttons/Upgrade").activeSelf);
		Assert.False(At(item + "Desc/Buttons/LevelMax").activeSelf);

		// Paying the 200 shown leaves 600 - 200 = 400 coins and raises the next cost to 500. The
		// level label pulses above 1.1 scale and settles back to 1 within a second.
		Cmd("tap Canvas/" + item + "Desc/Buttons", "wait 0.1");
		Assert.Equal(400, coins);
		Assert.Equal(1, PlayerPrefs.GetInt("PropLevelHealing"));
		Assert.Equal("level 2", Text(item + "Preview/Level/Text"));
		Assert.Equal("500", Text(item + "Desc/Buttons/Upgrade/Bg/Cost"));
		Assert.Equal("Next level: Heals 20% of full health a second for 4 s.", Text(item + "Desc/Upgrade"));
		Assert.True(GameObject.Find("Effect").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(At(item + "Preview/Level/Text").transform.localScale.x > 1.1f);
		Cmd("wait 1");
		Assert.Equal(1f, At(item + "Preview/Level/Text").transform.localScale.x, 2);

		// 499 is one short of the 500 cost, so the tap must change neither the coins, the pref nor
		// the label.
		Cmd("pref Coins 499", "tap Canvas/" + item + "Desc/Buttons", "wait 0.5");
		Assert.Equal(499, coins);
		Assert.Equal(1, PlayerPrefs.GetInt("PropLevelHealing"));
		Assert.Equal("level 2", Text(item + "Preview/Level/Text"));
	}

	[Fact]
	public void H5_SkinListOpensOnPlayerSkinAndSnapsToNearest()
	{
		Home();
		// Skin1 set to 2 opens the list with the child named "3" at SnapCenter. The centred item
		// is full size and interactable, and its neighbour is 0.75 and not interactable.
		Cmd("pref Skin1 2", "tap Canvas/SkinsButton", "wait 0.5");
		const string list = "Canvas/Skins/List1/Content";
		var content = GameObject.Find(list).GetComponent<RectTransform>();
		var item = content.Find("3");
		Assert.Equal(GameObject.Find("Canvas/Skins/List1/SnapCenter").transform.position.x, item.position.x, 1);
		Assert.True(item.GetComponent<CanvasGroup>().interactable);
		Assert.False(content.Find("2").GetComponent<CanvasGroup>().interactable);
		Assert.Equal(1f, item.localScale.x, 2);
		Assert.Equal(0.75f, content.Find("2").localScale.x, 2);

		var snapped = content.anchoredPosition;
		// BeginDrag holds the snapping off, so the manual 100-unit shift stays put, and the
		// centred item shrinks to 0.875, halfway between 1 and 0.75. After EndDrag the list
		// returns to within 1 unit of the snapped position.
		Cmd("send " + list + " BeginDrag");
		content.anchoredPosition = snapped - new Vector2(100, 0);
		Cmd("wait 0.5");
		Assert.Equal(snapped.x - 100, content.anchoredPosition.x, 1);
		Assert.Equal(0.875f, item.localScale.x, 2);
		Cmd("send " + list + " EndDrag", "wait 1");
		Assert.Equal(snapped.x, content.anchoredPosition.x, 1);

		// A list whose template child stands at the player's skin index, shown for the first time.
		var view = new GameObject("View", typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
		view.horizontal = true;
		var own = new GameObject("Content", typeof(RectTransform), typeof(HorizontalLayoutGroup)).transform;
		own.SetParent(view.transform, false);
		new GameObject("Skin", typeof(RectTransform), typeof(CanvasGroup), typeof(ScrollListItem)).transform.SetParent(own, false);
		// SkinList is added last, once its template child is in place, and is expected to fill
		// Content without logging an exception.
		own.gameObject.AddComponent<SkinList>();
		Cmd("wait 0.1");
		Assert.DoesNotContain(Engine.log, line => line.StartsWith("Exception"));
		// The list must end with exactly as many children as the first skin set has skins.
		Assert.Equal(GameManager.instance.allSkins[0].skins.Length, own.childCount);
	}

	[Fact]
	public void H6_CoinShopPaysOnlyWhenStorePays()
	{
		Home();
		const string buy = "tap Canvas/Coins/ScrollView/Content/1/Bg/Fg/Purchase";
		// The second tap's target is item 1, yet the log names purchase 0, so logged indices count
		// from zero.
		Cmd("tap Canvas/CoinsButton", buy);
		Assert.True(Logged("Purchase 0: unpaid"));
		Assert.Equal(0, coins);
		// The finally resets the flag even when the paid tap fails, so later tests never see a
		// paying store.
		try {
			// Only the test's own call makes the billing stand-in pay.
			Store.paying = true;
			Cmd(buy);
		} finally {
			Store.paying = false;
		}
		Assert.True(Logged("Purchase 0: paid"));
		Assert.Equal(100, coins);
		var flying = GameObject.Find("Canvas/FlyingCoins").transform;
		// A paid purchase credits 100 coins and sends 10 active FlyingCoin children. After 4 s the
		// label shows the total and the inner panel is hidden.
		Assert.Equal(10, flying.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.GetComponent<FlyingCoin>() != null));
		Cmd("wait 4");
		Assert.Equal("100", Text("CoinText"));
		Assert.False(At("FlyingCoins/InnerPanel").activeSelf);
	}

	[Fact]
	public void H7_RateLogsEventAndOpensStore()
	{
		Home();
		// One tap logs the analytics event, opens storeUrl and stores the Rated pref as 1.
		Cmd("tap Canvas/RateButton");
		Assert.True(Logged("Event: Rate / Home / Click"));
		Assert.True(Logged("OpenURL: " + GameManager.instance.storeUrl));
		Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
	}

	[Fact]
	public void H8_ShareButtonsShareAndOpenFlows()
	{
		Home();
		// Sharing the app opens the same storeUrl that rating uses; the other two share buttons
		// open panels of their own names under Canvas.
		Cmd("tap Canvas/ShareAppButton");
		Assert.True(Logged("Event: Share / Home / App"));
		Assert.True(Logged("OpenURL: " + GameManager.instance.storeUrl));
		Cmd("tap Canvas/ShareRewardButton");
		Assert.NotNull(GameObject.Find("Canvas/ShareReward"));
		Cmd("tap Canvas/ShareVirusButton");
		Assert.NotNull(GameObject.Find("Canvas/ShareVirus"));
	}

	[Fact]
	public void H9_SocialButtonsOpenPlatformViews()
	{
		Home();
		// Home hides them, so they are shown again before the taps.
		Cmd("send Canvas/TopRightButtons/Leaderboard SetActive true", "send Canvas/TopRightButtons/Achievement SetActive true");
		// Each tap must log the matching Social call.
		Cmd("tap Canvas/TopRightButtons/Leaderboard");
		Assert.True(Logged("Social: ShowLeaderboardUI"));
		Cmd("tap Canvas/TopRightButtons/Achievement");
		Assert.True(Logged("Social: ShowAchievementsUI"));
	}

	[Fact]
	public void H10_GotoUrlOpensItsUrlUnlessEmpty()
	{
		Home();
		// The empty button is checked by the absence of any OpenURL line; the other logs its own
		// URL.
		Cmd("tap Canvas/EmptyUrlButton");
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("OpenURL"));
		Cmd("tap Canvas/GotoUrlButton");
		Assert.True(Logged("OpenURL: https://example.com/hands"));
	}

	[Fact]
	public void H11_SceneButtonLoadsTargetOrReloads()
	{
		Home();
		// This is kept from before the reload. Afterwards Unity's overloaded == reports it as null
		// while a new ReloadButton exists, which proves the same scene was loaded again.
		var canvas = GameObject.Find("Canvas");
		Cmd("tap Canvas/ReloadButton");
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
		Assert.True(canvas == null);
		Assert.NotNull(GameObject.Find("Canvas/ReloadButton"));
		Cmd("wait 0.1", "tap Canvas/SceneButton");
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void H12_GainCoinsAndFlyingCoinsCredit()
	{
		Home();
		// The five spawned coins are credited within 2 s.
		GainCoins.GetInstance().SpawnCoins(5);
		Cmd("wait 2");
		Assert.Equal(5, coins);
		// After this first flight the coin label's target is 3 and the inner panel stays up; it
		// hides only after the second flight, when the label reads 5.
		FlyingCoins.GetInstance().FlyCoins(2, 2, 1);
		Assert.True(At("FlyingCoins/InnerPanel").activeSelf);
		Cmd("wait 4");
		Assert.Equal(3, At("CoinText").GetComponent<IntText>().targetValue);
		Assert.True(At("FlyingCoins/InnerPanel").activeSelf);
		FlyingCoins.GetInstance().FlyCoins(1, 2);
		Cmd("wait 4");
		Assert.Equal("5", Text("CoinText"));
		Assert.False(At("FlyingCoins/InnerPanel").activeSelf);
	}

	[Fact]
	public void H13_CountdownShowsSpritesThenFinishes()
	{
		Host.Start("Game");
		Random.InitState(1);
		var countdown = Object.FindObjectOfType<CountdownImage>();
		var image = countdown.GetComponent<Image>();
		var finished = 0;
		// The listener counts finishes, so the loop can check that none fires before the last
		// sprite.
		countdown.onFinish.AddListener(() => finished++);
		// The "count" clip is already playing when the scene has just started.
		Assert.Equal("count", GameManager.instance.GetComponent<AudioSource>().lastClip.name);
		Cmd("wait 0.5");
		// After the first half second, Count3, Count2 and Count1 each show for one second. Then
		// onFinish fires once and the countdown object is destroyed, which Unity's == reports as
		// null.
		foreach (var sprite in new[] { "Count3", "Count2", "Count1" }) {
			Assert.Equal(sprite, image.sprite.name);
			Assert.Equal(0, finished);
			Cmd("wait 1");
		}
		Assert.Equal(1, finished);
		Assert.True(countdown == null);
	}
}
