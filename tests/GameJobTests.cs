// The Game scene's jobs G1-G14 of jobs.md, driven through the host's scene and commands.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

public class GameJobTests
{
	/// <summary>
	/// Spawned actors, the player included, are children of the spawner's Actors object, so G1's
	/// count of 12 is 11 AIs plus the player.
	/// </summary>
	static Player P => GameController.instance.player;
	static Transform Actors => ActorSpawner.instance.transform.Find("Actors");
	static AI[] AIs => Actors.GetComponentsInChildren<AI>();
	/// <summary>
	/// Paths such as "KillButton/Cover" are looked up below the Canvas, and an absent object gives
	/// null, which G13 checks before the GameOver panel opens.
	/// </summary>
	static Transform Ui(string path) => GameObject.Find("Canvas").transform.Find(path);

	// Seeded before Host.Start too, since it already draws the player's spawn point.
	// Few or no AIs, and the player moved off the spawn points after its 1 s rise, so nothing meddles.
	static void Game(float seconds = 1.2f, int ais = 1)
	{
		Random.InitState(5);
		Host.Start("Game");
		Random.InitState(5);
		if (ais == 0) Cmd("send ActorSpawner StopAllCoroutines");
		// maxActors counts the player too, hence ais + 1; with ais 0 the spawner's coroutines are
		// also stopped so that no AI appears at all.
		ActorSpawner.instance.maxActors = ais + 1;
		Engine.Run(seconds);
		// G1 calls Game(0, 11), so its player keeps the spawn point that G1 compares with the
		// Positions list.
		if (seconds > 1) P.transform.position = Vector3.zero;
	}

	/// <summary>
	/// Every command must answer with an empty string; any other reply fails the test and shows up
	/// in the assertion message.
	/// </summary>
	static void Cmd(string line) => Assert.Equal("", Host.Command(line));

	/// <summary>
	/// Scene path that the send commands use to reach an actor under the spawner's Actors object.
	/// </summary>
	static string PathOf(Component c) => "ActorSpawner/Actors/" + c.name;

	/// <summary>
	/// Offsets are in world units on the ground plane, relative to the player, and the height stays
	/// the player's: Near(ai, 4, 0) puts the AI 4 units to the player's +x side.
	/// </summary>
	static void Near(AI ai, float x, float z) => ai.transform.position = P.transform.position + new Vector3(x, 0, z);

	static void HurtTo(Actor a, float health)
	{
		// Hurts in hits of 10 until health is at or below the target, stopping after 10 hits; G7
		// relies on HurtTo(P, 30) landing on exactly 30.
		for (var i = 0; i < 10 && a.health > health; i++) a.Hurt(10, null);
	}

	/// <summary>
	/// Counts only direct children whose own active flag is on, whatever the parents' state.
	/// </summary>
	static int Active(Transform t) => t.Cast<Transform>().Count(c => c.gameObject.activeSelf);

	static void Add<T>(Actor a, float duration = 0) where T : DurableEffect
	{
		// The player is set as the effect's host, and a duration of 0 keeps the effect's own
		// default duration.
		var e = (T)a.AddEffect(typeof(T));
		e.host = P;
		if (duration > 0) e.duration = duration;
	}

	/// <summary>
	/// Game(0, 11) lets all 11 AIs spawn and leaves the player on its spawn point.
	/// </summary>
	[Fact]
	public void G1_ActorsSpawnAtDistinctPointsWithColoursAndUi()
	{
		Game(0, 11);
		Assert.Contains("Event: Game / Start / Player", Engine.log);
		// The Leaderboard recolours actors by rank, so it is stopped to see the spawner's colours.
		Cmd("send Canvas/Leaderboard SetActive false");
		var points = ActorSpawner.instance.transform.Find("Positions").Cast<Transform>().Select(t => t.position).ToList();
		var spawned = new[] { P.transform.position }.ToList();
		// Steps one frame at a time, at most 600, and records each new actor's position as soon as
		// it appears, before it can move; the new actor is taken to be the child at index n, after
		// the n that were already there.
		for (var i = 0; i < 600 && Actors.childCount < 12; i++) {
			var n = Actors.childCount;
			Engine.Step();
			if (Actors.childCount > n) spawned.Add(Actors.GetChild(n).position);
		}
		Engine.Run(1);
		Assert.Equal(12, Actors.childCount);
		// Twelve distinct positions means no two actors, the player included, shared a spawn
		// point.
		Assert.Equal(12, spawned.Distinct().Count());
		Assert.All(spawned, p => Assert.Contains(p, points));
		// 11 AIs with 11 different colours, all of them from GameManager's actorColors.
		Assert.Equal(11, AIs.Select(a => a.color).Distinct().Count());
		Assert.All(AIs, a => Assert.Contains(a.color, GameManager.instance.actorColors));
		Assert.Single(AIs, a => a.grade == ActorSpawner.smartAIGrade);
		foreach (var ui in new[] { "Nicknames", "HealthBars", "ExpBars", "LevelMarks", "EffectStates" }) Assert.Equal(12, Ui(ui).childCount);
		var names = Ui("Nicknames").Cast<Transform>().Select(t => t.GetComponent<Text>().text).OrderBy(s => s);
		Assert.Equal(Actors.GetComponentsInChildren<Actor>().Select(a => a.nickname).OrderBy(s => s), names);

		// With a player name of the form smartai@3 set as a preference before play, the test
		// expects the game to take it as the nickname and to make 3 AIs smart instead of 1.
		Random.InitState(5);
		Host.Start("Home");
		Cmd("pref PlayerName smartai@3");
		Cmd("tap Canvas/PlayButton");
		Engine.Run(2.2f);
		Assert.Equal("smartai@3", P.nickname);
		Assert.Equal(3, AIs.Count(a => a.grade == ActorSpawner.smartAIGrade));
	}

	[Fact]
	public void G2_AxesMoveThePlayerTurnedAndTheCamerasFollow()
	{
		Game(1.2f, 0);
		var start = P.transform.position;
		// A pure horizontal input is expected to face the player along the diagonal between +x and
		// +z, where cos 45° gives 0.707 on each axis.
		Cmd("axis Horizontal 1");
		Cmd("wait 1");
		Assert.True(P.moving);
		Assert.Equal(0.707f, P.transform.forward.x, 2);
		Assert.Equal(0.707f, P.transform.forward.z, 2);
		Assert.True(Vector3.Distance(start, P.transform.position) > 3);
		// The main camera keeps a fixed offset of 14 up and 10 back, and the minimap camera sits
		// 40 units straight above the player.
		Assert.Equal(P.transform.position + new Vector3(0, 14, -10), Camera.main.transform.position);
		Assert.Equal(P.transform.position + new Vector3(0, 40, 0), GameObject.Find("MiniMap Camera").transform.position);
		Cmd("axis Horizontal 0");
		// The first 0.2 s lets the player come to rest, and the second 0.2 s checks that it no
		// longer moves.
		Cmd("wait 0.2");
		var stop = P.transform.position;
		Cmd("wait 0.2");
		Assert.True(P.standing);
		Assert.Equal(stop, P.transform.position);
	}

	[Fact]
	public void G3_NearestRivalWithinSevenUnitsShowsTheLockMarker()
	{
		Game(1.2f, 2);
		AI a = AIs[0], b = AIs[1];
		// At 4 units a is within seven, while b at 10 is not, so only a is marked.
		Near(a, 4, 0);
		Near(b, 0, 10);
		Cmd("wait 0.15");
		Assert.True(a.transform.Find("LockMarker").gameObject.activeSelf);
		Assert.False(b.transform.Find("LockMarker").gameObject.activeSelf);
		// At 2 units b is now nearer than a at 4, so the marker is expected to move from a to b.
		Near(b, -2, 0);
		Cmd("wait 0.15");
		Assert.False(a.transform.Find("LockMarker").gameObject.activeSelf);
		Assert.True(b.transform.Find("LockMarker").gameObject.activeSelf);

		// A dead player locks nothing; revived, it locks again.
		for (var i = 0; i < 10; i++) b.Attack(P);
		Cmd("wait 2.9");
		Near(b, 0, 20);
		Near(a, 3, 0);
		Cmd("wait 0.15");
		Assert.False(a.transform.Find("LockMarker").gameObject.activeSelf);
		Cmd("send GameController Revive");
		Cmd("wait 1.1");
		// Placed again because Near is relative to the player, whose position may change on
		// revive.
		Near(a, 3, 0);
		Cmd("wait 0.15");
		Assert.True(a.transform.Find("LockMarker").gameObject.activeSelf);
	}

	[Fact]
	public void G4_StonesArePickedUpAndThrownAtTheLockedTarget()
	{
		Game();
		var ai = AIs[0];
		Assert.False(P.hasStone);
		// The KillButton's cover is shown while the player has no stone.
		Assert.True(Ui("KillButton/Cover").gameObject.activeSelf);
		StoneProjectileSpawner.instance.Create().transform.position = P.transform.position;
		Cmd("wait 0.1");
		Assert.True(P.hasStone);
		Assert.False(Ui("KillButton/Cover").gameObject.activeSelf);
		Near(ai, 3, 0);
		Cmd("wait 0.15");
		// The expected damage is baseDamage * attack / defence, computed before the throw so that
		// it uses the AI's full health.
		var expected = ai.health - Actor.baseDamage * P.attack / ai.defence;
		Cmd("key Space");
		Cmd("wait 0.8");
		Assert.False(P.hasStone);
		Assert.Equal(expected, ai.health, 3);

		// The AI's side of the same path, driven by send commands: it picks a stone and throws it
		// at the player, whose health drops from 100 to 90.
		Cmd("send " + PathOf(ai) + " PickStone");
		Cmd("send " + PathOf(ai) + " ThrowStone ActorSpawner/Actors/Player");
		Cmd("wait 0.8");
		Assert.Equal(90, P.health);
	}

	[Fact]
	public void G5_AKilledAiIsCreditedDropsSinksAndComesBack()
	{
		Game();
		var ai = AIs[0];
		Near(ai, 2, 0);
		// An attack of 200 kills outright, and the kill and the SuperRock progress are expected at
		// once, before any wait.
		Cmd("send ActorSpawner/Actors/Player Attack " + PathOf(ai) + " 200");
		Assert.Equal(1, P.kills);
		Assert.Contains("Social: ReportProgress SuperRock 10", Engine.log);
		Cmd("wait 0.6");
		var hint = Ui("KillsHintSpawner").GetChild(0);
		Assert.True(hint.gameObject.activeSelf);
		// The kill hint is centred, with x equal to 0 when rounded to one decimal.
		Assert.Equal(0, hint.GetComponent<RectTransform>().anchoredPosition.x, 1);
		Assert.Equal("Player", hint.Find("Killed/Killer").GetComponent<Text>().text);
		Assert.Equal(ai.nickname, hint.Find("Killed/Dead").GetComponent<Text>().text);
		Assert.True(ai.dying);
		// The dying AI is expected to end up more than 2.5 units from the player, having started 2
		// units away.
		Assert.True(Vector3.Distance(P.transform.position, ai.transform.position) > 2.5f);
		Cmd("wait 0.6");
		Assert.Equal(1, Active(HealthBallSpawner.instance.transform));
		Assert.Equal(1, Active(BigExpBallSpawner.instance.transform));
		Cmd("wait 1");
		Assert.False(hint.gameObject.activeSelf);
		// About 2.2 s after the kill the AI is dead and placed back on a spawn point; 2.2 s later
		// it is controllable again with 100 health.
		Assert.True(ai.dead);
		var points = ActorSpawner.instance.transform.Find("Positions").Cast<Transform>().Select(t => t.position);
		Assert.Contains(ai.transform.position, points);
		Cmd("wait 2.2");
		Assert.True(ai.controllable);
		Assert.Equal(100, ai.health);
	}

	[Fact]
	public void G6_TouchingActorsKnockEachOtherBack()
	{
		Game();
		var ai = AIs[0];
		// 0.8 units apart counts as touching: within 0.1 s both actors are hitting and pushed more
		// than 1.5 units apart, and 0.6 s later the player regains control.
		Near(ai, 0.8f, 0);
		Cmd("wait 0.1");
		Assert.True(P.hitting);
		Assert.True(ai.hitting);
		Assert.True(Vector3.Distance(P.transform.position, ai.transform.position) > 1.5f);
		Cmd("wait 0.6");
		Assert.True(P.controllable);
	}

	[Fact]
	public void G7_CoinsExpHealthAltarAndFoodGiveTheirPickups()
	{
		Game(1.2f, 0);
		CoinSpawner.Spawn(P.transform.position, Vector3.one, Vector3.zero);
		Cmd("wait 0.1");
		Assert.Equal(1, GameManager.instance.coins);

		// Level counts from 0 while the level mark shows it plus one, so level 1 reads Lv2; the
		// player's scale is expected to grow to 1.1 at that level.
		ExpBallSpawner.instance.Create(P.transform.position, 1, 30);
		Cmd("wait 0.1");
		Assert.Equal(1, P.level);
		Assert.Equal(30, P.score);
		Assert.Equal(1.1f, P.transform.localScale.x, 3);
		Assert.Equal("Lv2", Ui("LevelMarks").GetChild(0).GetComponentInChildren<Text>().text);
		Assert.True(P.transform.Find("Effects/LevelUp").GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(1, Active(Ui("LevelUpHintSpawner")));
		// The big exp ball adds 20 score, from 30 to 50.
		BigExpBallSpawner.Spawn(P.transform.position, 0, 5, Vector3.zero);
		Cmd("wait 0.1");
		Assert.Equal(50, P.score);

		HurtTo(P, 30);
		// The health ball is expected to heal 60, from 30 to 90.
		HealthBallSpawner.Spawn(P.transform.position, 0, 5, Vector3.zero);
		Cmd("wait 0.1");
		Assert.Equal(90, P.health);

		HurtTo(P, 30);
		var altar = GameObject.Find("Altar0");
		// The altar is charged by message first; standing on it for 0.1 s is expected to give 30 +
		// 20 + 8 * 3 = 74 health and to turn its glow off.
		Cmd("send Altar0 OnCharged");
		P.transform.position = altar.transform.position;
		Cmd("wait 0.1");
		Assert.Equal(30 + 20 + 8 * 3, P.health);
		Assert.False(altar.transform.Find("Glow").gameObject.activeSelf);

		HurtTo(P, 30);
		var health = P.health;
		// Food that tracks the player heals nothing within 0.15 s; 2 s later it has given 30 and
		// hidden itself.
		Cmd("send Foods/Food SetActive true");
		Cmd("send Foods/Food Track ActorSpawner/Actors/Player");
		Cmd("wait 0.15");
		Assert.Equal(health, P.health);
		Cmd("wait 2");
		Assert.Equal(health + 30, P.health);
		Assert.False(GameObject.Find("Foods").transform.Find("Food").gameObject.activeSelf);
	}

	[Fact]
	public void G8_PropBoxesGivePropsThatAreUsedOnSelfOrThrown()
	{
		Game();
		// With maxProps at 2, two prop boxes are expected within 3 s.
		PropSpawner.instance.maxProps = 2;
		Cmd("wait 3");
		Assert.Equal(2, PropSpawner.instance.GetComponentsInChildren<PropBox>().Length);
		var box = PropSpawner.instance.GetComponentInChildren<PropBox>();
		P.transform.position = box.transform.position;
		Cmd("wait 0.6");
		Assert.True(P.hasProp);
		Assert.False(box.gameObject.activeSelf);
		Assert.Equal(GameManager.instance.GetPropIcon(P.propType.Name), Ui("PropButton/Icon").GetComponent<Image>().sprite);
		Assert.Equal(Vector3.one, Ui("PropButton").localScale);

		// PickProp Shield replaces the random prop from the box, so the next steps are known; the
		// Z key uses it on the player itself.
		Cmd("send ActorSpawner/Actors/Player PickProp Shield");
		Cmd("key Z");
		Cmd("wait 0.1");
		Assert.False(P.hasProp);
		Assert.True(P.shielding);
		var ai = AIs[0];
		Near(ai, 3, 0);
		// The 0.15 s wait lets the player lock the AI 3 units away, and the Stun projectile is
		// expected to exist right after the button, with no wait in between.
		Cmd("send ActorSpawner/Actors/Player PickProp Stun");
		Cmd("wait 0.15");
		Cmd("button Prop1");
		Assert.Equal("Stun", GameObject.Find("PropProjectiles").transform.GetChild(0).name);
		Cmd("wait 0.4");
		Assert.True(ai.stunned);
	}

	[Fact]
	public void G9_BuffsStartShowTheirStateAndEndRestoringTheActor()
	{
		Game(1.2f, 0);
		// Health is first lowered to 50 so that the healing has room to show.
		HurtTo(P, 50);
		Add<Healing>(P);
		Add<Shield>(P);
		Add<SpeedUp>(P);
		Add<Strong>(P, 2);
		Add<Invincible>(P, 2);
		Add<Sneak>(P);
		Cmd("wait 0.5");
		var row = Ui("EffectStates").GetChild(0);
		// Six effects give six active state icons, each with its cover filled between 0.5 and 0.95
		// after 0.5 s.
		Assert.Equal(6, Active(row));
		Assert.All(row.Cast<Transform>(), s => Assert.InRange(s.Find("Cover").GetComponent<Image>().fillAmount, 0.5f, 0.95f));
		Assert.True(P.healing && P.shielding && P.sneaking && P.invincible);
		Assert.Equal(3, P.type);
		// Speed is expected at 6.5 and attack at 2 while the buffs last; the base values, 5 and 1,
		// are checked after they end.
		Assert.Equal(6.5f, P.speed, 3);
		Assert.Equal(2, P.attack);
		// A 10-damage hit lands during the buffs, and health ends at 90 once every effect is gone
		// after 4 s.
		P.Hurt(10, null);
		Cmd("wait 4");
		Assert.Equal(0, Active(row));
		Assert.False(P.healing || P.shielding || P.sneaking || P.invincible);
		Assert.Equal(0, P.type);
		Assert.Equal(8, P.gameObject.layer);
		Assert.Equal(5, P.speed, 3);
		Assert.Equal(1, P.attack);
		Assert.Equal(90, P.health);
		Assert.Empty(P.GetComponents<Effect>());
	}

	[Fact]
	public void G9_DebuffsStartShowTheirStateAndEndRestoringTheActor()
	{
		Game();
		var ai = AIs[0];
		// The AI is hurt by 85 first; Add makes the player the Poison's host, so the kill 1.7 s
		// later is credited to the player, together with the PoisonHand progress.
		ai.Hurt(85, P);
		Add<Poison>(ai);
		Add<SlowDown>(P);
		Add<Stun>(P);
		Add<Confuse>(P);
		Add<Invert>(P, 2);
		Add<Roll>(P, 2.5f);
		// At 0.5 s the stun keeps the player standing despite the axis, SlowDown halves its speed
		// from 5 to 2.5, and the camera is expected on the player's +z side looking back.
		Cmd("axis Horizontal 1");
		Cmd("wait 0.5");
		Assert.Equal(5, Active(Ui("EffectStates").GetChild(0)));
		Assert.True(P.stunned && P.confusing && P.inverting);
		Assert.Equal(2.5f, P.speed, 3);
		Assert.Equal(P.transform.position.z + 10, Camera.main.transform.position.z, 3);
		Assert.True(Camera.main.transform.forward.z < -0.8f);
		Assert.True(P.standing);
		// At 1.2 s the player moves, and the debuffs are expected to turn a +x input into a
		// heading toward -x and -z.
		Cmd("wait 0.7");
		Assert.Equal(1, P.type);
		Assert.True(P.moving);
		Assert.True(P.transform.forward.x < -0.5f && P.transform.forward.z < -0.5f);
		Cmd("wait 1");
		Assert.Equal(2, P.type);
		Assert.True(ai.dying);
		Assert.Equal(1, P.kills);
		Assert.Contains("Social: ReportProgress PoisonHand 10", Engine.log);
		Cmd("axis Horizontal 0");
		// Once every debuff has ended, the camera is back 10 units behind the player, looking
		// along +z.
		Cmd("wait 2");
		Assert.False(P.stunned || P.confusing || P.inverting);
		Assert.Equal(P.transform.position.z - 10, Camera.main.transform.position.z, 3);
		Assert.True(Camera.main.transform.forward.z > 0.5f);
		Assert.Equal(5, P.speed, 3);
		Assert.Equal(0, Active(Ui("EffectStates").GetChild(0)));
	}

	[Fact]
	public void G10_TheSkillKeyCastsTheSkinsSkillAndStartsItsCooldown()
	{
		Game(1.2f, 0);
		Assert.IsType<DashSkillCast>(P.skillCast);
		Assert.False(Ui("SkillButton/Cover").gameObject.activeSelf);
		Cmd("key X");
		// 4.9 s left after 0.1 s implies a 5 s cooldown; at 1.1 s, 3.9 s are left, and the fill of
		// 3.9 / 5 = 0.78 rounds to 0.8.
		Cmd("wait 0.1");
		Assert.True(P.dashing);
		Assert.Equal(4.9f, P.skillCast.cooldown, 1);
		Cmd("wait 1");
		Assert.False(P.dashing);
		Assert.True(Ui("SkillButton/Cover").gameObject.activeSelf);
		Assert.Equal(0.8f, Ui("SkillButton/Cover").GetComponent<Image>().fillAmount, 1);
		Assert.Equal("3.9", Ui("SkillButton/Cover/Cooldown").GetComponent<Text>().text);
		// A press during the cooldown casts nothing, and the cooldown just ticks on to 3.8.
		Cmd("button Skill");
		Cmd("wait 0.1");
		Assert.False(P.dashing);
		Assert.Equal(3.8f, P.skillCast.cooldown, 1);
		// After 4 more seconds the 3.8 s have run out, so the cover is hidden and the skill casts
		// again.
		Cmd("wait 4");
		Assert.False(Ui("SkillButton/Cover").gameObject.activeSelf);
		Cmd("button Skill");
		Cmd("wait 0.1");
		Assert.True(P.dashing);
	}

	[Fact]
	public void G11_AnAiPatrolsFetchesAStoneAndThrowsItAtARival()
	{
		Game();
		var ai = AIs[0];
		var start = ai.transform.position;
		Cmd("wait 0.5");
		Assert.True(Vector3.Distance(start, ai.transform.position) > 1);
		Near(ai, -4, 0);
		// The stone lies 2 units beyond the AI on the far side from the player, so the AI must
		// fetch it before it can throw.
		StoneProjectileSpawner.instance.Create().transform.position = ai.transform.position + new Vector3(-2, 0.3f, 0);
		var held = false;
		// Steps up to 360 frames until the player is hit, and records whether the AI ever held the
		// stone, since it no longer holds it once it has thrown.
		for (var i = 0; i < 360 && P.health == 100; i++) {
			Engine.Step();
			held |= ai.hasStone;
		}
		Assert.True(held);
		Assert.Equal(90, P.health);
		Cmd("send " + PathOf(ai) + " PickProp Shield");
		Cmd("wait 0.1");
		Assert.True(ai.shielding);
	}

	[Fact]
	public void G12_TheLeaderboardRanksByScoreAndTheHudFollowsTheActors()
	{
		Game(2, 11);
		// 500 exp and 3 kills are meant to put the player's score at the top of the board.
		P.GainExp(500);
		P.kills = 3;
		Cmd("wait 0.6");
		var rows = Ui("Leaderboard").Cast<Transform>().Where(r => r.gameObject.activeSelf).ToList();
		Assert.Equal(Actors.childCount, rows.Count);
		var scores = rows.Select(r => int.Parse(r.Find("Score").GetComponent<Text>().text)).ToList();
		Assert.Equal(scores.OrderByDescending(s => s), scores);
		Assert.Equal(0, P.rank);
		Assert.Equal("Player", rows[0].Find("Name").GetComponent<Text>().text);
		// The player's row has a yellow name and a background alpha of 0.3; the other rows have
		// white names and a clear background.
		Assert.Equal(Color.yellow, rows[0].Find("Name").GetComponent<Text>().color);
		Assert.Equal(Color.white, rows[1].Find("Name").GetComponent<Text>().color);
		Assert.Equal(0.3f, rows[0].GetComponent<Image>().color.a, 3);
		Assert.Equal(0, rows[1].GetComponent<Image>().color.a);
		// Rank text is 1-based, so the second row reads "2".
		Assert.Equal("2", rows[1].Find("Rank/Text").GetComponent<Text>().text);
		Assert.Equal(1, Ui("Nicknames").Cast<Transform>().Count(n => n.Find("Crown").gameObject.activeSelf));
		Assert.True(Ui("Nicknames").GetChild(0).Find("Crown").gameObject.activeSelf);
		Assert.Equal("Kills: 3", Ui("KillsText").GetComponent<Text>().text);
		// The HUD anchor is the screen point 1.8 units times the player's y scale above its
		// position; the health bar sits 20 right of it and 10 above, the level mark 55 left of it,
		// and the exp bar on the level mark, each compared after rounding to whole pixels.
		var ui = Camera.main.WorldToScreenPoint(P.transform.position + new Vector3(0, 1.8f * P.transform.localScale.y, 0));
		Assert.Equal(ui.x + 20, Ui("HealthBars").GetChild(0).position.x, 0);
		Assert.Equal(ui.y + 10, Ui("HealthBars").GetChild(0).position.y, 0);
		Assert.Equal(ui.x - 55, Ui("LevelMarks").GetChild(0).position.x, 0);
		Assert.Equal(Ui("LevelMarks").GetChild(0).position, Ui("ExpBars").GetChild(0).position);
	}

	[Fact]
	public void G13_PlayerDeathOpensGameOverWithBackShareRestartAndRevive()
	{
		Game();
		for (var i = 0; i < 10; i++) AIs[0].Attack(P);
		Assert.Equal(0, P.health);
		Cmd("wait 2.9");
		Assert.True(P.dead);
		// GameOver opens between 2.9 and 3.1 s after the killing blow, not at the moment of death.
		Assert.Null(Ui("GameOver"));
		Cmd("wait 0.2");
		Assert.Equal((P.rank + 1).ToString(), Ui("GameOver/Rank").GetComponent<Text>().text);
		Assert.Equal(P.score.ToString(), Ui("GameOver/Score").GetComponent<Text>().text);
		Assert.Equal("0", Ui("GameOver/Kills").GetComponent<Text>().text);
		Assert.Contains("Social: ReportScore Score " + P.score, Engine.log);
		Assert.Contains("Social: ReportScore Kills 0", Engine.log);
		Cmd("tap Canvas/GameOver/Share");
		Assert.Contains("OpenURL: " + GameManager.instance.storeUrl, Engine.log);
		Cmd("send GameController Revive");
		Cmd("wait 1.1");
		Assert.True(P.standing);
		Assert.Equal(100, P.health);
		// The 100 exp gained before Restart is there to show that Restart sets the level and the
		// score back to 0.
		P.GainExp(100);
		Cmd("tap Canvas/GameOver/Restart");
		Cmd("wait 1.1");
		Assert.Null(Ui("GameOver"));
		Assert.True(P.standing);
		Assert.Equal(0, P.level);
		Assert.Equal(0, P.score);

		// With the Games preference at 2, Restart is expected to bring up a Rate panel.
		Cmd("pref Games 2");
		Cmd("send GameController GameOver");
		Cmd("tap Canvas/GameOver/Restart");
		Assert.NotNull(Ui("Rate"));
		Cmd("send GameController GameOver");
		Cmd("tap Canvas/GameOver/Back");
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void G14_EscapeInTheGameReturnsHome()
	{
		Game(1.2f, 0);
		Cmd("key Escape");
		// Escape is expected to load Home at once, without any wait.
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
	}
}
