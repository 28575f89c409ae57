// The prefabs Unity would keep as assets, built in code from what the scripts look up, and the GameManager root.
using System;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
	/// <summary>
	/// Each name becomes a particle-system prefab; the loop in MakePrefabs gives Dash a renderer
	/// and Stun an inactive "State" child.
	/// </summary>
	static readonly string[] effectNames = { "Cast", "Change", "Dash", "Stun", "Healing", "Poison", "Shield", "SpeedUp", "SlowDown", "Confuse", "LevelUp" };

	// Prefabs the scene builders hand to spawners and lists.
	static GameObject player, ai, coin, expBall, bigExpBall, healthBall, propBox, stone, bomb,
		changeEffect, knockEffect, stunEffect, killsHint, levelUpHint, flyingCoin, propItem, skinItem;

	/// <summary>
	/// Order matters: propItem and skinItem are made before MakePanels hands them to the lists, and
	/// the HUD pieces are made before they are hung on the GameManager's fields at the end.
	/// </summary>
	static void MakePrefabs()
	{
		player = Prefab(ActorPrefab("Player", typeof(Player), typeof(PlayerMove), typeof(PlayerCast)));
		// The AI gets a Seeker and its own move and controller scripts, where the player has
		// PlayerMove and PlayerCast.
		ai = Prefab(ActorPrefab("AI", typeof(AI), typeof(Seeker), typeof(AIMove), typeof(AIController)));
		// Saved standing: nothing revives an AI before its first death (the player restarts itself).
		ai.Get<AI>().state = Actor.STANDING;
		foreach (var name in effectNames) {
			var fx = Node(name, null, typeof(ParticleSystem));
			if (name == "Dash") fx.AddComponent<ParticleSystemRenderer>();
			if (name == "Stun") Node("State", fx.transform).SetActive(false);
			Prefab(fx);
		}

		// Raised 0.5 with a default-radius sphere, so its bottom is at ground level; the kinematic
		// body keeps physics from moving it.
		coin = Prefab(Node("Coin", null, new Vector3(0, 0.5f, 0), typeof(Rigidbody), typeof(SphereCollider), typeof(Coin)));
		coin.Get<Rigidbody>().isKinematic = true;
		// Unlike the coin, the exp ball has no Rigidbody, only a trigger sphere.
		expBall = Prefab(Node("ExpBall", null, new Vector3(0, 0.5f, 0), typeof(SphereCollider), typeof(ExpBall)));
		expBall.Get<SphereCollider>().isTrigger = true;
		bigExpBall = Prefab(Node("BigExpBall", null, typeof(Rigidbody), typeof(SphereCollider), typeof(BigExpBall)));
		healthBall = Prefab(Node("HealthBall", null, typeof(Rigidbody), typeof(SphereCollider), typeof(HealthBall)));
		// A chained assignment gives both balls a 0.25 radius.
		bigExpBall.Get<SphereCollider>().radius = healthBall.Get<SphereCollider>().radius = 0.25f;
		propBox = Prefab(Node("PropBox", null, new Vector3(0, 0.5f, 0), typeof(BoxCollider), typeof(PropBox)));
		propBox.Get<BoxCollider>().isTrigger = true;
		// Layer 13 is Prop in the layer table Host.Start sets up; the stone below goes on 12,
		// Stone.
		propBox.layer = 13;
		stone = Prefab(Flyer("Stone", new Vector3(0, 0.3f, 0), typeof(StoneProjectile), typeof(AITarget)));
		stone.layer = 12;
		// The bomb, like the stun effect and the kills hint below, is built whole before it goes
		// through Prefab.
		bomb = Node("Bomb", null, typeof(Bomb));
		var lead = Node("Lead", bomb.transform);
		Node("Sparks", lead.transform, typeof(ParticleSystem));
		// Head sits 1 above the lead and Tail half a unit behind that, and the whole lead, sparks
		// included, starts inactive.
		Node("Head", lead.transform, new Vector3(0, 1, 0));
		Node("Tail", lead.transform, new Vector3(0, 1, -0.5f));
		lead.SetActive(false);
		Node("Explosion", bomb.transform, typeof(ParticleSystem));
		Prefab(bomb);
		changeEffect = Prefab(Flyer("ChangeSkillEffect", Vector3.zero, typeof(ChangeSkillEffect)));
		knockEffect = Prefab(Flyer("KnockSkillEffect", Vector3.zero, typeof(KnockSkillEffect)));
		stunEffect = Node("StunSkillEffect", null, typeof(StunSkillEffect));
		Node("body", stunEffect.transform);
		Node("mesh", stunEffect.transform, typeof(MeshRenderer)).Get<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		Node("Dust", stunEffect.transform, typeof(ParticleSystem));
		Prefab(stunEffect);

		// Ui returns the RectTransform, hence .gameObject; Killer and Dead sit side by side at x
		// -150 and 150 under Killed.
		killsHint = Ui("KillsHint", null, 0, 0, 600, 40, typeof(KillsHint)).gameObject;
		var killed = Ui("Killed", killsHint.transform, 0, 0, 600, 40);
		Ui("Killer", killed, -150, 0, 280, 40, typeof(Text));
		Ui("Dead", killed, 150, 0, 280, 40, typeof(Text));
		Prefab(killsHint);
		levelUpHint = Prefab(Ui("LevelUpHint", null, 0, 0, 120, 40, typeof(Image), typeof(LevelUpHint)).gameObject);
		flyingCoin = Prefab(Ui("FlyingCoin", null, 0, 0, 40, 40, typeof(Image), typeof(FlyingCoin)).gameObject);
		propItem = Prefab(PropItem());
		skinItem = Prefab(Ui("SkinItem", null, 0, 0, 200, 200, typeof(CanvasGroup), typeof(Image), typeof(ScrollListItem)).gameObject);
		MakePanels();

		// Nickname, EffectState, HealthBar, ExpBar and LevelMark are built as plain objects here
		// and become prefabs only when they are assigned to the GameManager below.
		var nickname = Ui("Nickname", null, 0, 0, 160, 24, typeof(Text));
		Ui("Crown", nickname, 0, 24, 24, 24, typeof(Image));
		var state = Ui("EffectState", null, 0, 0, 24, 24, typeof(Image), typeof(EffectState));
		Ui("Cover", state, 0, 0, 24, 24, typeof(Image));
		var health = Ui("HealthBar", null, 0, 0, 100, 10, typeof(HealthBar)).Get<HealthBar>();
		health.highHealthColor = Color.green;
		health.mediumHealthColor = Color.yellow;
		health.lowHealthColor = Color.red;
		health.hurtHealthColor = Color.white;
		health.healHealthColor = Color.green;
		// SecondaryBar is added before PrimaryBar, so the primary bar draws on top of it in UI
		// order.
		Ui("SecondaryBar", health.transform, 0, 0, 100, 10, typeof(Image));
		Ui("PrimaryBar", health.transform, 0, 0, 100, 10, typeof(Image));
		var exp = Ui("ExpBar", null, 0, 0, 100, 6, typeof(ExpBar));
		Ui("PrimaryBar", exp, 0, 0, 100, 6, typeof(Image));
		var mark = Ui("LevelMark", null, 0, 0, 40, 24, typeof(Image), typeof(LevelMark)).Get<LevelMark>();
		// Three colour areas, ordered by rising maxLevel: 3, 6 and 10.
		mark.bgColors = new[] {
			new LevelMark.ColorArea { color = Color.gray, maxLevel = 3 },
			new LevelMark.ColorArea { color = Color.blue, maxLevel = 6 },
			new LevelMark.ColorArea { color = Color.red, maxLevel = 10 },
		};
		Ui("Text", mark.transform, 0, 0, 40, 24, typeof(Text));
		var projectile = Flyer("PropProjectile", Vector3.zero, typeof(SpriteRenderer), typeof(PropProjectile));

		// Unlike the nodes above, the GameManager node is never passed to Prefab itself; the
		// pieces below are, as they go onto its fields.
		var gm = Node("GameManager", null, typeof(AudioSource), typeof(GameManager)).Get<GameManager>();
		gm.nicknamePrefab = Prefab(nickname.gameObject);
		gm.effectStatesPrefab = Prefab(Ui("EffectStates", null, 0, 0, 120, 24, typeof(HorizontalLayoutGroup)).gameObject);
		gm.effectStatePrefab = Prefab(state.gameObject);
		gm.healthBarPrefab = Prefab(health.gameObject);
		gm.expBarPrefab = Prefab(exp.gameObject);
		gm.levelMarkPrefab = Prefab(mark.gameObject);
		gm.propProjectilePrefab = Prefab(projectile);
		gm.propBoxProjectilePrefab = Prefab(Flyer("PropBoxProjectile", Vector3.zero, typeof(PropBoxProjectile)));
		// A bare role, built from the same parts every actor carries under Roles, without a
		// parent.
		gm.actorPrefab = Prefab(Role("Role", null));
	}

	// Body, collider and sound, then the scripts; Roles (one per type), LockMarker, MapMarker, Effects.
	static GameObject ActorPrefab(string name, params Type[] scripts)
	{
		// A drag of 5 slows the body quickly once it is pushed; the 0.5 sphere centred 0.5 up has
		// its bottom at the object's origin.
		var go = Node(name, null, typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource));
		go.Get<Rigidbody>().drag = 5;
		go.Get<SphereCollider>().radius = 0.5f;
		go.Get<SphereCollider>().center = new Vector3(0, 0.5f, 0);
		foreach (var script in scripts) go.AddComponent(script);
		var roles = Node("Roles", go.transform).transform;
		// There are four roles under Roles, in the order Rock, Scissors, Paper, Invincible, each
		// made by Role.
		foreach (var role in new[] { "Rock", "Scissors", "Paper", "Invincible" }) Role(role, roles);
		Node("LockMarker", go.transform).SetActive(false);
		Node("MapMarker", go.transform, typeof(SpriteRenderer));
		Node("Effects", go.transform);
		return go;
	}

	static GameObject Role(string name, Transform parent)
	{
		var role = Node(name, parent, typeof(Animator), typeof(Bone));
		// Bone.stoneRig points at a StoneRig child 1.5 above the role.
		role.Get<Bone>().stoneRig = Node("StoneRig", role.transform, new Vector3(0, 1.5f, 0)).transform;
		Node("mesh", role.transform, typeof(SkinnedMeshRenderer)).Get<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		return role;
	}

	// A weightless body with a trigger sphere: projectiles and the skill effects that home in.
	static GameObject Flyer(string name, Vector3 position, params Type[] scripts)
	{
		// Every Flyer gets no gravity, a trigger instead of a solid collider, and a 0.3 radius.
		var go = Node(name, null, position, typeof(Rigidbody), typeof(SphereCollider));
		go.Get<Rigidbody>().useGravity = false;
		go.Get<SphereCollider>().isTrigger = true;
		go.Get<SphereCollider>().radius = 0.3f;
		foreach (var script in scripts) go.AddComponent(script);
		return go;
	}

	static GameObject PropItem()
	{
		var item = Ui("PropListItem", null, 0, 0, 800, 200, typeof(CanvasGroup), typeof(PropListItem));
		// The left half holds the Name, Icon and Level text stacked at y 70, 0 and -70; the right
		// half (Desc) holds the description, the upgrade line and the buttons.
		var preview = Ui("Preview", item, -250, 0, 250, 200);
		Ui("Name", preview, 0, 70, 250, 40, typeof(Text));
		Ui("Icon", preview, 0, 0, 100, 100, typeof(Image));
		Ui("Text", Ui("Level", preview, 0, -70, 250, 40), 0, 0, 250, 40, typeof(Text));
		var desc = Ui("Desc", item, 150, 0, 500, 200);
		Ui("Text", desc, 0, 60, 500, 60, typeof(Text));
		Ui("Upgrade", desc, 0, 10, 500, 40, typeof(Text));
		var buttons = Ui("Buttons", desc, 0, -60, 200, 60);
		// Upgrade and LevelMax share the same spot in Buttons; the Cost text sits under Upgrade's
		// Bg image with a ContentSizeFitter.
		var upgrade = Ui("Upgrade", buttons, 0, 0, 200, 60, typeof(Image), typeof(Button));
		Ui("Cost", Ui("Bg", upgrade, 0, 0, 200, 60, typeof(Image)), 0, 0, 120, 40, typeof(Text), typeof(ContentSizeFitter));
		Ui("LevelMax", buttons, 0, 0, 200, 60, typeof(Image));
		return item.gameObject;
	}

	// Panel prefabs: Panel.Open copies them under the Canvas by name.
	static void MakePanels()
	{
		var props = PanelRoot("Props", typeof(Panel));
		// ScrollView returns the Content, so the PropList sits on Content and its parent is the
		// ScrollView itself.
		var list = ScrollView(props, 0, 0, 900, 600, false, typeof(VerticalLayoutGroup), typeof(PropList)).Get<PropList>();
		list.itemPrefab = propItem;
		// The snap centre is a 900 x 200 area 100 below the ScrollView's centre, the height of one
		// prop item.
		list.snapCenter = Ui("SnapCenter", list.transform.parent, 0, -100, 900, 200);
		Prefab(CloseButton(props, "Props"));

		var skins = PanelRoot("Skins", typeof(Panel));
		for (var type = 0; type < 4; type++) {
			// Four horizontal lists, one per skin type, are stacked at y 240, 80, -80 and -240
			// (240 - 160 * type).
			var skinList = ScrollView(skins, 0, 240 - 160 * type, 1000, 150, true, typeof(HorizontalLayoutGroup), typeof(SkinList)).Get<SkinList>();
			// The ScrollView, not the Content, gets the name List0 to List3.
			skinList.transform.parent.name = "List" + type;
			skinList.type = type;
			skinList.itemPrefab = skinItem;
			skinList.snapCenter = Ui("SnapCenter", skinList.transform.parent, 100, 0, 200, 150);
		}
		Prefab(CloseButton(skins, "Skins"));

		// The five packs are in place, so ScrollList.Start inits them with their indexes.
		var coins = PanelRoot("Coins", typeof(Panel));
		var content = ScrollView(coins, 0, 200, 800, 500, false, typeof(VerticalLayoutGroup), typeof(ScrollList));
		// itemCount matches the five items made by hand below.
		content.Get<ScrollList>().itemCount = 5;
		for (var i = 0; i < 5; i++) {
			// The items are named "1" to "5" and placed 80 apart, from y -40 down to -360.
			var item = Ui((i + 1).ToString(), content, 0, -40 - 80 * i, 700, 80, typeof(CanvasGroup), typeof(Image), typeof(CoinListItem));
			var fg = Ui("Fg", Ui("Bg", item, 0, 0, 700, 80, typeof(Image)), 0, 0, 680, 70, typeof(Image));
			Ui("Purchase", fg, 220, 0, 160, 60, typeof(Image));
		}
		Prefab(CloseButton(coins, "Coins"));

		var rate = PanelRoot("Rate", typeof(Panel));
		Btn("RateButton", rate, 0, 0, typeof(RateButton));
		Prefab(CloseButton(rate, "Rate"));
		// ShareReward and ShareVirus are panels with only a close button.
		Prefab(CloseButton(PanelRoot("ShareReward", typeof(Panel)), "ShareReward"));
		Prefab(CloseButton(PanelRoot("ShareVirus", typeof(Panel)), "ShareVirus"));

		var gameOver = PanelRoot("GameOver", typeof(GameOverPanel));
		var panel = gameOver.Get<GameOverPanel>();
		panel.rankText = Ui("Rank", gameOver, 0, 150, 300, 60, typeof(Text)).Get<Text>();
		panel.scoreText = Ui("Score", gameOver, 0, 80, 300, 60, typeof(Text)).Get<Text>();
		panel.killsText = Ui("Kills", gameOver, 0, 10, 300, 60, typeof(Text)).Get<Text>();
		var x = -200;
		// Back, Share and Restart sit at x -200, 0 and 200; each button's name is also the
		// GameOverPanel method name passed to AddPersistentCall.
		foreach (var name in new[] { "Back", "Share", "Restart" }) {
			Btn(name, gameOver, x, -150).onClick.AddPersistentCall(panel, name);
			x += 200;
		}
		Prefab(gameOver.gameObject);
	}

	// A full-screen panel, centred so its children sit around the middle of the screen.
	static RectTransform PanelRoot(string name, Type panel)
	{
		return Ui(name, null, 640, 360, 1280, 720, typeof(Image), panel);
	}

	static GameObject CloseButton(Transform panel, string panelName)
	{
		// The close button sits at (560, 300), near the top-right corner of the 1280 x 720 panel;
		// panelName holds the panel's name.
		Btn("Close", panel, 560, 300, typeof(ClosePanelButton)).Get<ClosePanelButton>().panelName = panelName;
		// Returning the panel, not the button, lets the caller turn the whole panel into a prefab.
		return panel.gameObject;
	}

	// A ScrollRect scrolling one way, whose content (returned) holds the layout group and the list.
	static RectTransform ScrollView(Transform parent, float x, float y, float w, float h, bool horizontal, params Type[] content)
	{
		var view = Ui("ScrollView", parent, x, y, w, h, typeof(ScrollRect)).Get<ScrollRect>();
		// Exactly one of horizontal and vertical is on, and the content is made the same size as
		// the view.
		view.horizontal = horizontal;
		view.vertical = !horizontal;
		view.content = Ui("Content", view.transform, 0, 0, w, h, content);
		return view.content;
	}

	static GameObject Prefab(GameObject root)
	{
		// Each prefab built in these files goes through here to Engine.MakePrefab.
		return Engine.MakePrefab(root);
	}

	static GameObject Node(string name, Transform parent, params Type[] components)
	{
		return Node(name, parent, Vector3.zero, components);
	}

	static GameObject Node(string name, Transform parent, Vector3 position, params Type[] components)
	{
		var go = new GameObject(name);
		// Parenting with worldPositionStays false and then setting localPosition makes position an
		// offset from the parent.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		foreach (var type in components) go.AddComponent(type);
		return go;
	}

	// A UI node: its RectTransform at (x, y) in its parent, of size (w, h).
	static RectTransform Ui(string name, Transform parent, float x, float y, float w, float h, params Type[] components)
	{
		var go = new GameObject(name);
		// The RectTransform goes on first, before the UI components that need it.
		var rt = go.AddComponent<RectTransform>();
		if (parent != null) rt.SetParent(parent, false);
		rt.anchoredPosition = new Vector2(x, y);
		rt.sizeDelta = new Vector2(w, h);
		foreach (var type in components) go.AddComponent(type);
		return rt;
	}

	static Button Btn(string name, Transform parent, float x, float y, params Type[] components)
	{
		// Every button is 160 x 60 with an Image and a Button; extra scripts such as
		// ClosePanelButton are added after.
		var button = Ui(name, parent, x, y, 160, 60, typeof(Image), typeof(Button)).Get<Button>();
		foreach (var type in components) button.gameObject.AddComponent(type);
		return button;
	}

	/// <summary>
	/// A shorthand for GetComponent, so a builder call can be chained, e.g.
	/// Node(...).Get&lt;Altar&gt;().
	/// </summary>
	static T Get<T>(this GameObject go) where T : Component
	{
		return go.GetComponent<T>();
	}

	static T Get<T>(this Component c) where T : Component
	{
		return c.GetComponent<T>();
	}
}
