// The "Other public calls" jobs O1-O3 and the rules the game jobs rest on, in the stand-in engine.
using System.Collections.Generic;
using System.Linq;
using PrimitivePlus;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Most tests run the Game scene for 1.2 to 1.6 s so its spawners have placed their actors, then
/// set fields directly and check the rule that results.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Actors come back in hierarchy order, which the tests rely on when they index them.
	/// </summary>
	static Actor[] Actors() => GameObject.Find("ActorSpawner/Actors").GetComponentsInChildren<Actor>();

	/// <summary>
	/// The extra components are added before T, so they already exist when T is added.
	/// </summary>
	static T Make<T>(string name, params System.Type[] others) where T : Component
	{
		var go = new GameObject(name);
		foreach (var type in others) go.AddComponent(type);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Steps one sixtieth of a second at a time, so 3 s allows at most 180 steps. It returns the
	/// final check, so a condition met on the last step still counts.
	/// </summary>
	static bool Until(System.Func<bool> done, float seconds)
	{
		for (var t = 0f; !done() && t < seconds; t += 1 / 60f) Engine.Step();
		return done();
	}

	static UnetManager Net(string name)
	{
		// Both managers in O1 get the same address and port.
		var address = Make<UnetAddress>(name, typeof(UnetManager));
		address.ip = "127.0.0.1";
		address.port = 7070;
		return address.GetComponent<UnetManager>();
	}

	[Fact]
	public void O1_UnetManagerRunsCallbacksAndCreatesOrJoins()
	{
		Host.Start("Home");
		var first = Net("First");
		var second = Net("Second");
		// One step lets the address and port reach networkAddress and networkPort.
		Engine.Step();
		Assert.Equal("127.0.0.1", first.networkAddress);
		Assert.Equal(7070, first.networkPort);
		var calls = new List<string>();
		first.StartClient(client => calls.Add("start"));
		first.StopClient(() => calls.Add("stop"));
		// Restarting stops and then starts the client, so the callbacks run start, stop, start.
		first.RestartClient();
		Assert.Equal(new[] { "start", "stop", "start" }, calls);
		// The restart's stop callback ran once: a later stop does not start the client again.
		((UnityEngine.Networking.NetworkManager)first).StopClient();
		Assert.Equal(3, calls.Count);
		var results = new List<bool>();
		first.matchName = "arena";
		// The first manager creates the match and reports true. A step later the second joins it,
		// reports false, and takes on its name and size.
		first.StartCoroutine(first.CreateOrJoinGame(created => results.Add(created)));
		Engine.Step();
		second.StartCoroutine(second.CreateOrJoinGame(created => results.Add(created)));
		Engine.Step();
		Assert.Equal(new[] { true, false }, results);
		Assert.Equal("arena", second.matchName);
		Assert.Equal(first.matchSize, second.matchSize);
	}

	[Fact]
	public void O2_CreatePrimitivePlusAddsMeshMaterialAndCollider()
	{
		Host.Start("Home");
		// Each shape is paired with the one collider it must get: Heart gets a sphere collider and
		// Cone a mesh collider.
		var cases = new[] { (PrimitivePlusType.Cube, typeof(BoxCollider)), (PrimitivePlusType.Sphere, typeof(SphereCollider)),
			(PrimitivePlusType.Heart, typeof(SphereCollider)), (PrimitivePlusType.Cone, typeof(MeshCollider)) };
		foreach (var (type, collider) in cases) {
			var go = PrimitivePlusObject.CreatePrimitivePlus(type);
			Assert.Equal(type.ToString(), go.name);
			Assert.Equal(type.ToString(), go.GetComponent<MeshFilter>().sharedMesh.name);
			Assert.NotNull(go.GetComponent<MeshRenderer>().sharedMaterial);
			Assert.IsType(collider, Assert.Single(go.GetComponents<Collider>()));
		}
	}

	[Fact]
	public void O3_VisualHelpersFollowTheirInputs()
	{
		Host.Start("Home");
		var camera = Make<Camera>("Camera");
		camera.tag = "MainCamera";
		camera.transform.rotation = Quaternion.Euler(55, 30, 0);
		var billboard = Make<Billboard>("Billboard");

		var sprite = Make<SpriteRenderer>("Tile");
		sprite.sprite = Resources.Load<Sprite>("Tile");
		// The 2 × 0.5 sprite tiled 3 × 4 must scale to (2·3, 0.5·4, 1) = (6, 2, 1) and write 3 and
		// 4 into its repeat properties.
		sprite.sprite.bounds = new Bounds(Vector3.zero, new Vector3(2, 0.5f, 0));
		var tile = sprite.gameObject.AddComponent<SpriteTile>();
		tile.tilesX = 3;
		tile.tilesY = 4;

		var blur = Make<UIBlur>("Blur", typeof(Image));
		// The blur moves towards its size over time: one step after size 30 it reads 20, and 3 s
		// after size 5 it reads 5.
		blur.size = 30;

		var particles = Make<ParticleSystem>("Particles");
		var main = particles.main;
		main.startSize3D = true;
		main.startSizeYMultiplier = 2;
		var sizes = particles.gameObject.AddComponent<ParticleSizeUpdate>();
		// The start sizes (1, 2, 1) times the scale (2, 3, 4) give (2, 6, 4). The copy below also
		// reads (2, 6, 4), not a second scaling of (4, 18, 16).
		sizes.transform.localScale = new Vector3(2, 3, 4);

		var bar = Make<RectTransform>("Bar");
		bar.sizeDelta = new Vector2(0, 20);
		new GameObject("Text").AddComponent<Text>().transform.SetParent(bar, false);
		var progressBar = bar.gameObject.AddComponent<ProgressBar>();
		// Half of maxSize 200 is 100. The bar is partway after one step, at 100 after 3 s, and its
		// label shows 50% in the "0%" format.
		progressBar.maxSize = 200;
		progressBar.progress = 0.5f;

		Engine.Step();
		Assert.True(Vector3.Angle(camera.transform.forward, billboard.transform.forward) < 0.1f);
		Assert.True(Vector3.Angle(camera.transform.up, billboard.transform.up) < 0.1f);
		Assert.Equal(new Vector3(6, 2, 1), tile.transform.localScale);
		var block = new MaterialPropertyBlock();
		sprite.GetPropertyBlock(block);
		Assert.Equal((3f, 4f), (block.GetFloat("_RepeatX"), block.GetFloat("_RepeatY")));
		Assert.Equal(20, blur.GetComponent<Image>().material.GetFloat("Size"));
		Assert.Equal((2f, 6f, 4f), (main.startSizeXMultiplier, main.startSizeYMultiplier, main.startSizeZMultiplier));
		// A copy made after scaling keeps the unscaled base.
		var copy = Object.Instantiate(particles).main;
		Engine.Step();
		Assert.Equal((2f, 6f, 4f), (copy.startSizeXMultiplier, copy.startSizeYMultiplier, copy.startSizeZMultiplier));
		Assert.InRange(bar.sizeDelta.x, 1, 99);
		blur.size = 5;
		Engine.Run(3);
		Assert.Equal(5, blur.GetComponent<Image>().material.GetFloat("Size"));
		Assert.Equal(100, bar.sizeDelta.x, 1);
		Assert.Equal(string.Format("{0:0%}", 0.5f), bar.GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void Damage_ScalesByAttackOverDefence_PlayerTakesTen_ShieldBlocks()
	{
		Host.Start("Game");
		Random.InitState(1);
		Engine.Run(1.6f);
		var actors = Actors();
		var player = actors.OfType<Player>().Single();
		var ais = actors.OfType<AI>().ToArray();
		// The hit scales by 1.5 / 1.2 = 1.25 and leaves 50 health. The player loses a flat 10
		// whatever the attacker's stat, and a shield leaves the health unchanged.
		ais[0].attack = 1.5f;
		ais[1].defence = 1.2f;
		ais[0].Attack(ais[1]);
		Assert.Equal(50, ais[1].health, 3);
		ais[0].Attack(player);
		Assert.Equal(90, player.health, 3);
		ais[1].StartShield();
		ais[0].Attack(ais[1]);
		Assert.Equal(50, ais[1].health, 3);
	}

	[Fact]
	public void ExpAndLevels_FollowTheCurveAndStopAtNine()
	{
		Host.Start("Game");
		// Level thresholds are 0, 20 and 60 exp for levels 0 to 2, and 900 for level 9. Levels
		// round down between thresholds and stop at 9 even at 5000 exp.
		Assert.Equal(new[] { 0f, 20, 60, 900 }, new[] { 0, 1, 2, 9 }.Select(EzLevelExp.GetExpAtLevel));
		Assert.Equal(new[] { 0, 1, 1, 2, 9 }, new[] { 19f, 20, 59, 60, 5000 }.Select(EzLevelExp.GetLevelAtExp));
		Random.InitState(2);
		Engine.Run(1.2f);
		var player = GameController.instance.player;
		var fill = GameObject.Find("Canvas/ExpBars").transform.GetChild(0).Find("PrimaryBar").GetComponent<Image>();
		player.GainExp(19);
		Assert.Equal(0, player.level);
		// 19 + 11 = 30 exp reaches level 1 and scale 1.1. The bar fills (30 - 20) / (60 - 20) =
		// 0.25, and a further 101000 exp stops at level 9 and scale 1.9.
		player.GainExp(11);
		Engine.Run(0.1f);
		Assert.Equal(1, player.level);
		Assert.Equal(1.1f, player.transform.localScale.x, 3);
		Assert.Equal(0.25f, fill.fillAmount, 3);
		player.GainExp(1000);
		player.GainExp(100000);
		Assert.Equal(9, player.level);
		Assert.Equal(1.9f, player.transform.localScale.x, 3);
	}

	[Fact]
	public void PoolCapacity_KeepsExtraKillsHintsQueuedUntilOneIsFree()
	{
		Host.Start("Game");
		Random.InitState(3);
		Engine.Run(1.6f);
		var actors = Actors();
		var hints = GameObject.Find("Canvas/KillsHintSpawner").transform;
		// Three kills are reported at once, but only two hints show. The third waits and appears
		// within 2 s, while the spawner still holds just two children.
		foreach (var dead in actors.Skip(1).Take(3)) KillsHintSpawner.Spawn(actors[0], dead);
		Engine.Run(0.5f);
		string Shown() => string.Join(",", hints.GetComponentsInChildren<KillsHint>().Select(h => h.transform.Find("Killed/Dead").GetComponent<Text>().text));
		Assert.Equal(actors[1].nickname + "," + actors[2].nickname, Shown());
		Assert.Equal(2, hints.childCount);
		Engine.Run(2);
		Assert.Contains(actors[3].nickname, Shown().Split(','));
		Assert.Equal(2, hints.childCount);
	}

	[Fact]
	public void PropChoice_SkipsTheHeldPropAndActiveBuffs()
	{
		Host.Start("Game");
		Random.InitState(4);
		Engine.Run(1.2f);
		var player = GameController.instance.player;
		var buffs = new[] { typeof(Shield), typeof(SpeedUp), typeof(Strong) };
		// All three buff types are active on the player, so no pick may be one of them.
		foreach (var buff in buffs) player.AddEffect(buff).host = player;
		var boxes = PropSpawner.instance;
		for (var i = 0; i < 20; i++) {
			var held = player.propType;
			// Even rounds drop a box on the player and odd rounds send a projectile to itself.
			// Each pick must be non-null, differ from the prop held before and avoid the buffs.
			if (i % 2 == 0) boxes.Create(player.transform.position);
			// A projectile the player sends itself starts on its target and hits at once.
			else GameController.instance.CreatePropBoxProjectile().Track(player, player);
			Engine.Run(0.1f);
			Assert.NotNull(player.propType);
			Assert.NotEqual(held, player.propType);
			Assert.DoesNotContain(player.propType, buffs);
		}
	}

	[Fact]
	public void BackButton_ClosesTheTopPanelFirstThenRunsOnBack()
	{
		Host.Start("Home");
		Host.Command("tap Canvas/PropsButton");
		Host.Command("tap Canvas/SkinsButton");
		Assert.NotNull(GameObject.Find("Canvas/Skins"));
		// Escape closes the panel opened last first, then the one beneath it, and only then quits.
		Host.Command("key Escape");
		Assert.Null(GameObject.Find("Canvas/Skins"));
		Assert.NotNull(GameObject.Find("Canvas/Props"));
		Host.Command("key Escape");
		Assert.Null(GameObject.Find("Canvas/Props"));
		Assert.False(Engine.quit);
		Host.Command("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Cooldown_BlocksASecondCastUntilItEnds()
	{
		Host.Start("Game");
		Random.InitState(5);
		Engine.Run(1.2f);
		var cast = GameController.instance.player.skillCast;
		// A press fills progress to 1. A second press 2 s later must leave the cooldown between
		// 2.5 and 3.1, and after a further 3.1 s progress is 0 and a press works again.
		Host.Command("button Skill");
		Assert.Equal(1, cast.progress, 2);
		Host.Command("wait 2");
		Host.Command("button Skill");
		Assert.InRange(cast.cooldown, 2.5f, 3.1f);
		Host.Command("wait 3.1");
		Assert.Equal(0, cast.progress);
		Host.Command("button Skill");
		Assert.Equal(1, cast.progress, 2);
	}

	[Fact]
	public void Leaderboard_RanksByScoreAndCrownsTheFirst()
	{
		Host.Start("Game");
		Random.InitState(6);
		Engine.Run(1.2f);
		var player = GameController.instance.player;
		var ai = Actors().OfType<AI>().First();
		var sorted = new Actor[] { player, ai };
		(player.score, ai.score) = (5, 30);
		// Sorting puts the higher score first: 30 ahead of 5.
		Actor.SortByScore(sorted);
		Assert.Equal(new Actor[] { ai, player }, sorted);
		var first = GameObject.Find("Canvas/Leaderboard").transform.GetChild(0);
		bool Crowned(int i) => GameObject.Find("Canvas/Nicknames").transform.GetChild(i).Find("Crown").gameObject.activeSelf;
		// Each round gives one actor the top score and runs 0.6 s. The top actor gets rank 0, the
		// first board row, a yellow colour and the crown at its nickname index, and the other
		// actor loses the crown.
		foreach (var (top, other, score, index) in new (Actor, Actor, int, int)[] { (player, ai, 500, 0), (ai, player, 900, 1) }) {
			top.score = score;
			Engine.Run(0.6f);
			Assert.Equal((0, 1), (top.rank, other.rank));
			Assert.Equal(top.nickname, first.Find("Name").GetComponent<Text>().text);
			Assert.Equal(score.ToString(), first.Find("Score").GetComponent<Text>().text);
			Assert.Equal(Color.yellow, top.color);
			Assert.True(Crowned(index));
			Assert.False(Crowned(1 - index));
		}
	}

	[Fact]
	public void AIScan_SeeksAStoneThenItsRivalThenAProp()
	{
		Host.Start("Game");
		Random.InitState(7);
		// Only the player and one AI spawn, with no stones or props, so the placed stone and box
		// are the only targets.
		ActorSpawner.instance.maxActors = 2;
		StoneProjectileSpawner.instance.maxStones = 0;
		PropSpawner.instance.maxProps = 0;
		Engine.Run(1.2f);
		var player = GameController.instance.player;
		var ai = Actors().OfType<AI>().Single();
		player.transform.position = new Vector3(2.5f, 0, 0);
		ai.transform.position = Vector3.zero;
		// The stone lies 2 units to the AI's left and the player 2.5 to its right. The AI must
		// take the stone before anything else, then hurt the player, and only then take the box.
		StoneProjectileSpawner.instance.Create().transform.position = new Vector3(-2, 0.3f, 0);
		var box = PropSpawner.instance.Create(new Vector3(0, 0.5f, 5)).gameObject;
		// Scans now, before its patrol can walk it onto the stone by chance.
		Assert.Equal("AIController.Scan: True", Host.Command("send ActorSpawner/Actors/" + ai.name + " Scan"));
		Assert.True(Until(() => ai.hasStone, 3));
		Assert.Equal(100, player.health);
		Assert.True(box.activeSelf);
		Assert.True(Until(() => player.health < 100, 4));
		Assert.True(box.activeSelf);
		Assert.True(Until(() => !box.activeSelf, 6));
	}
}
