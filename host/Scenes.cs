// The Home and Game scenes, built in code as Unity would load them: the objects the scripts find, with their inspector fields.
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
	static void Home()
	{
		// The Home canvas is a 1280 x 720 root for every button and counter below.
		var canvas = Ui("Canvas", null, 0, 0, 1280, 720, typeof(Canvas));
		var top = Ui("TopRightButtons", canvas, 1100, 670, 340, 60);
		// Leaderboard and Achievement sit 85 either side of their TopRightButtons group.
		Btn("Leaderboard", top, -85, 0, typeof(LeaderboardButton));
		Btn("Achievement", top, 85, 0, typeof(AchievementButton));
		Btn("PlayButton", canvas, 640, 300, typeof(PlayButton));
		Btn("RateButton", canvas, 120, 200, typeof(RateButton));
		Btn("ShareAppButton", canvas, 120, 130, typeof(ShareAppButton));
		Btn("ShareRewardButton", canvas, 120, 60, typeof(ShareRewardButton));
		Btn("ShareVirusButton", canvas, 300, 60, typeof(ShareVirusButton));
		// The two GotoUrlButtons differ only in their url field, and the two SceneButtons in their
		// target: one names the Game scene, the other sets reload.
		Btn("GotoUrlButton", canvas, 300, 130, typeof(GotoUrlButton)).Get<GotoUrlButton>().url = "https://example.com/hands";
		Btn("EmptyUrlButton", canvas, 300, 200, typeof(GotoUrlButton)).Get<GotoUrlButton>().url = "";
		Btn("SceneButton", canvas, 640, 200, typeof(SceneButton)).Get<SceneButton>().targetScene = "Game";
		Btn("ReloadButton", canvas, 640, 130, typeof(SceneButton)).Get<SceneButton>().reload = true;
		var y = 270;
		// Four OpenPanelButtons sit 70 apart, from y 270 down to 60; three name the Props, Skins
		// and Coins panel prefabs, and the last carries an empty name and is called
		// EmptyPanelButton.
		foreach (var panel in new[] { "Props", "Skins", "Coins", "" }) {
			Btn(panel == "" ? "EmptyPanelButton" : panel + "Button", canvas, 1160, y, typeof(OpenPanelButton)).Get<OpenPanelButton>().panelName = panel;
			y -= 70;
		}
		var icon = Ui("CoinIcon", canvas, 60, 670, 40, 40, typeof(Image));
		var coinText = Ui("CoinText", canvas, 160, 670, 140, 40, typeof(Text), typeof(IntText)).Get<IntText>();
		// The counter starts at the GameManager's current coins, which can be read here because
		// MakePrefabs created the GameManager before any scene.
		coinText.targetValue = GameManager.instance.coins;
		var flying = Ui("FlyingCoins", canvas, 640, 360, 1280, 720, typeof(FlyingCoins)).Get<FlyingCoins>();
		// FlyingCoins gets a hidden full-screen InnerPanel, the FlyingCoin prefab, the coin icon
		// as its target and the counter.
		Ui("InnerPanel", flying.transform, 0, 0, 1280, 720, typeof(Image)).gameObject.SetActive(false);
		flying.prefab = flyingCoin.Get<FlyingCoin>();
		flying.target = icon;
		flying.coinText = coinText;
		var gain = Ui("GainCoins", canvas, 640, 420, 100, 100, typeof(GainCoins)).Get<GainCoins>();
		// GainCoins has a hidden Coin image and aims at the same icon.
		Ui("Coin", gain.transform, 0, 0, 40, 40, typeof(Image)).gameObject.SetActive(false);
		gain.target = icon;
		// Added last, so the buttons it hides have started (and wired their clicks) first.
		canvas.gameObject.AddComponent<HomeController>();
		Node("Effect", null, typeof(ParticleSystem));
	}

	// Scripts start in creation order: GameController before the actors, the actors before the HUD that reads the player.
	static void Game()
	{
		// Tagged MainCamera so Camera.main finds it; it sits 14 up and 10 back, tilted 55 degrees
		// down toward the arena.
		var camera = Node("Main Camera", null, new Vector3(0, 14, -10), typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.rotation = Quaternion.Euler(55, 0, 0);
		// The minimap camera looks straight down from 40 up.
		Node("MiniMap Camera", null, new Vector3(0, 40, 0), typeof(Camera)).transform.rotation = Quaternion.Euler(90, 0, 0);
		Node("GameController", null, typeof(GameController));
		Node("PropProjectiles", null);
		Node("PropBoxProjectiles", null);

		// Only coins, exp balls and stones spawn at random, so only their pools get an Areas box.
		Pool<Coin, CoinSpawner>("CoinSpawner", coin, true);
		Pool<ExpBall, ExpBallSpawner>("ExpBallSpawner", expBall, true);
		Pool<BigExpBall, BigExpBallSpawner>("BigExpBallSpawner", bigExpBall, false);
		Pool<HealthBall, HealthBallSpawner>("HealthBallSpawner", healthBall, false);
		var props = Pool<PropBox, PropSpawner>("PropSpawner", propBox, false);
		props.propPrefab = propBox;
		var positions = Node("Positions", props.transform).transform;
		// The twenty prop positions form a 5 x 4 grid: x runs -14, -7, 0, 7, 14 and z runs -13,
		// -4.3, 4.4, 13.1, so i = 7 lands at (0, 0.5, -4.3).
		for (var i = 0; i < 20; i++) Node("Position" + i, positions, new Vector3(-14 + 7 * (i % 5), 0.5f, -13 + 8.7f * (i / 5)));
		var stones = Pool<StoneProjectile, StoneProjectileSpawner>("StoneProjectileSpawner", stone, true);
		stones.maxStones = 10;
		stones.spawnInterval = 1;
		Pool<Bomb, BombSpawner>("BombSpawner", bomb, false);
		Pool<ChangeSkillEffect, ChangeSkillEffectSpawner>("ChangeSkillEffectSpawner", changeEffect, false);
		Pool<KnockSkillEffect, KnockSkillEffectSpawner>("KnockSkillEffectSpawner", knockEffect, false);
		Pool<StunSkillEffect, StunSkillEffectSpawner>("StunSkillEffectSpawner", stunEffect, false);

		var spawner = Node("ActorSpawner", null, typeof(ActorSpawner)).Get<ActorSpawner>();
		spawner.playerPrefab = player;
		spawner.aiPrefab = ai;
		spawner.maxActors = 12;
		spawner.spawnInterval = 0.5f;
		positions = Node("Positions", spawner.transform).transform;
		// Sixteen spawn points sit every 22.5 degrees, alternating radius 13 (even i) and 7 (odd
		// i): i = 0 is (0, 0, 13) and i = 1 is about (2.68, 0, 6.47).
		for (var i = 0; i < 16; i++) {
			var angle = i * 22.5f * Mathf.Deg2Rad;
			var radius = i % 2 == 0 ? 13 : 7;
			Node("Position" + i, positions, new Vector3(radius * Mathf.Sin(angle), 0, radius * Mathf.Cos(angle)));
		}
		Node("Actors", spawner.transform);

		for (var type = 0; type < 3; type++) {
			// There are three altars: type 0 at (-16, 0, -17), type 1 at (0, 0, 17) and type 2 at
			// (16, 0, -17).
			var altar = Node("Altar" + type, null, new Vector3(-16 + 16 * type, 0, type == 1 ? 17 : -17), typeof(BoxCollider), typeof(Altar));
			altar.Get<Altar>().type = type;
			// A 2 x 1 x 2 box raised by half its height, so it stands on the ground.
			altar.Get<BoxCollider>().size = new Vector3(2, 1, 2);
			altar.Get<BoxCollider>().center = new Vector3(0, 0.5f, 0);
			Node("Glow", altar.transform);
			Node("mesh", altar.transform, typeof(MeshRenderer)).Get<MeshRenderer>().material = new Material(Shader.Find("Standard"));
		}
		var food = Flyer("Food", new Vector3(5, 0.5f, -4), typeof(Food));
		// Food is a Flyer moved under a Foods root.
		food.transform.SetParent(Node("Foods", null).transform);
		// Pooled: it waits inactive until something activates it and tells it to Track an actor.
		food.SetActive(false);
		Node("Cube", food.transform);
		Node("Spirit", food.transform, typeof(ParticleSystem));
		var border = Node("Border", null).transform;
		foreach (var wall in new[] { new Vector3(0, 1, 20.5f), new Vector3(0, 1, -20.5f), new Vector3(20.5f, 1, 0), new Vector3(-20.5f, 1, 0) }) {
			var box = Node("Wall", border, wall, typeof(BoxCollider)).Get<BoxCollider>();
			// Walls at z = ±20.5 (where x is 0) run 42 along x, and those at x = ±20.5 run 42
			// along z; all are 2 high, 1 thick and on layer 14, Border.
			box.size = wall.x == 0 ? new Vector3(42, 2, 1) : new Vector3(1, 2, 42);
			box.gameObject.layer = 14;
		}

		var canvas = Ui("Canvas", null, 0, 0, 1280, 720, typeof(Canvas));
		// Zero-size containers, one for each kind of per-actor HUD prefab the GameManager holds.
		foreach (var name in new[] { "Nicknames", "EffectStates", "HealthBars", "ExpBars", "LevelMarks" }) Ui(name, canvas, 0, 0, 0, 0);
		var board = Ui("Leaderboard", canvas, 1120, 690, 300, 360, typeof(VerticalLayoutGroup), typeof(Leaderboard)).Get<Leaderboard>();
		// Ranks 1, 2 and 3 map to yellow, white and an orange, by key and value.
		board.colorSections = new[] { Section(Color.yellow, 1), Section(Color.white, 2), Section(new Color(1f, 0.6f, 0.3f), 3) };
		// Record is the row layout: a rank image and text, a name and a score.
		var record = Ui("Record", board.transform, 0, 0, 300, 30, typeof(Image));
		var rank = Ui("Rank", record, -120, 0, 40, 30);
		Ui("Image", rank, 0, 0, 30, 30, typeof(Image));
		Ui("Text", rank, 0, 0, 40, 30, typeof(Text));
		Ui("Name", record, -10, 0, 160, 30, typeof(Text));
		Ui("Score", record, 110, 0, 80, 30, typeof(Text));
		Ui("KillsText", canvas, 640, 690, 200, 40, typeof(Text), typeof(KillsText));
		var skill = Ui("SkillButton", canvas, 1180, 90, 120, 120, typeof(Image), typeof(SkillButton));
		Ui("Icon", skill, 0, 0, 100, 100, typeof(Image));
		Ui("Cooldown", Ui("Cover", skill, 0, 0, 120, 120, typeof(Image)), 0, 0, 100, 40, typeof(Text));
		Ui("Icon", Ui("PropButton", canvas, 1040, 90, 120, 120, typeof(Image), typeof(PropButton)), 0, 0, 100, 100, typeof(Image));
		var kill = Ui("KillButton", canvas, 1180, 230, 120, 120, typeof(Image), typeof(KillButton));
		Ui("Icon", kill, 0, 0, 100, 100, typeof(Image));
		Ui("Cover", kill, 0, 0, 120, 120, typeof(Image));
		var hints = Ui("KillsHintSpawner", canvas, 640, 580, 600, 40, typeof(KillsHintSpawner)).Get<KillsHintSpawner>();
		hints.prefab = killsHint.Get<KillsHint>();
		hints.capacity = 2;
		Ui("LevelUpHintSpawner", canvas, 0, 0, 0, 0, typeof(LevelUpHintSpawner)).Get<LevelUpHintSpawner>().prefab = levelUpHint.Get<LevelUpHint>();
		var countdown = Ui("CountdownImage", canvas, 640, 360, 200, 200, typeof(Image), typeof(CountdownImage)).Get<CountdownImage>();
		// The countdown sprites go in the order 3, 2, 1 and are loaded by name from Resources.
		countdown.sprites = new[] { Resources.Load<Sprite>("Count3"), Resources.Load<Sprite>("Count2"), Resources.Load<Sprite>("Count1") };
		countdown.countSound = "count";
		countdown.destoryOnFinish = true;
		// No parameterless method in the scripts fits a finished countdown, so onFinish has no persistent call.
		countdown.onFinish = new CountdownImage.FinishEvent();
	}

	// A pool root with its spawner and prefab; an "Areas" child with a trigger box over the arena when it spawns at random.
	static TPool Pool<T, TPool>(string name, GameObject prefab, bool areas) where T : Component where TPool : EzPool<T, TPool>
	{
		// Each pool object carries its TPool script, whose prefab is the T component on the given
		// prefab.
		var pool = Node(name, null, typeof(TPool)).Get<TPool>();
		pool.prefab = prefab.Get<T>();
		if (areas) {
			var box = Node("Area", Node("Areas", pool.transform).transform, new Vector3(0, 0.5f, 0), typeof(BoxCollider)).Get<BoxCollider>();
			// A 36 x 36 trigger box centred on the arena, inside the walls at ±20.5, on layer 2
			// (Ignore Raycast in the table).
			box.size = new Vector3(36, 1, 36);
			box.isTrigger = true;
			box.gameObject.layer = 2;
		}
		return pool;
	}

	static Leaderboard.ColorSection Section(Color color, int rank)
	{
		return new Leaderboard.ColorSection { key = rank, value = color };
	}
}
