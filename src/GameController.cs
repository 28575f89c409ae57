/*
 * Scene-level singleton for the game scene. On Start it finds the parent containers under the
 * canvas and the projectile roots, then tells GameManager the game has started. Its Create methods
 * instantiate prefabs held by GameManager under those parents, so they need Start to have run
 * first. It also routes the back button to the Home scene and passes the player's score and kills
 * to GameManager on game over.
 */
using UnityEngine;

public class GameController : Singleton<GameController> {
	public Player player;

	private Transform nicknameParent;
	private Transform effectStatesParent;
	private Transform healthBarParent;
	private Transform expBarParent;
	private Transform levelMarkParent;
	private Transform propProjectileParent;
	private Transform propBoxProjectileParent;
	private Transform foodParent;

	private void Start(){
		nicknameParent = GameObject.Find("Canvas/Nicknames").transform;
		effectStatesParent = GameObject.Find ("Canvas/EffectStates").transform;
		healthBarParent = GameObject.Find("Canvas/HealthBars").transform;
		expBarParent = GameObject.Find("Canvas/ExpBars").transform;
		levelMarkParent = GameObject.Find("Canvas/LevelMarks").transform;
		propProjectileParent = GameObject.Find("PropProjectiles").transform;
		propBoxProjectileParent = GameObject.Find("PropBoxProjectiles").transform;

		GameManager.instance.OnGameStart();
	}

	void Update(){
		Panel.CheckBackButton(()=> GameManager.instance.LoadScene("Home"));
	}

	public void GameOver(){
		GameManager.instance.UpdateScore(player.score);
		GameManager.instance.UpdateKills(player.kills);
		GameManager.instance.OnGameOver(true);
	}

	public void Revive(){
		player.Revive();
	}

	public void Restart(){
		player.Restart();
		// Only Restart clears the revive count; Revive leaves it as it is.
		GameManager.instance.reviveCount = 0;
	}

	public RectTransform CreateNickname(){
		var nickname = GameObject.Instantiate(GameManager.instance.nicknamePrefab);
		// Passing false keeps the prefab's local layout rather than preserving its world
		// placement, which is what UI elements under a canvas need; the other UI factories do the
		// same.
		nickname.transform.SetParent(nicknameParent, false);
		return nickname.GetComponent<RectTransform>();
	}

	public RectTransform CreateEffectStates(){
		var effectStates = GameObject.Instantiate(GameManager.instance.effectStatesPrefab);
		effectStates.transform.SetParent(effectStatesParent, false);
		return effectStates.GetComponent<RectTransform>();
	}

	public RectTransform CreateHealthBar(){
		var healthBar = GameObject.Instantiate(GameManager.instance.healthBarPrefab);
		healthBar.transform.SetParent(healthBarParent, false);
		return healthBar.GetComponent<RectTransform>();
	}

	public RectTransform CreateExpBar(){
		var expBar = GameObject.Instantiate(GameManager.instance.expBarPrefab);
		expBar.transform.SetParent(expBarParent, false);
		return expBar.GetComponent<RectTransform>();
	}

	public RectTransform CreateLevelMark(){
		var levelMark = GameObject.Instantiate(GameManager.instance.levelMarkPrefab);
		levelMark.transform.SetParent(levelMarkParent, false);
		return levelMark.GetComponent<RectTransform>();
	}

	public PropProjectile CreatePropProjectile(Vector3 position){
		var projectile = GameObject.Instantiate(GameManager.instance.propProjectilePrefab);
		// Projectiles are parented with their world position kept, unlike the UI factories.
		projectile.transform.SetParent(propProjectileParent);
		return projectile.GetComponent<PropProjectile>();
	}

	public PropBoxProjectile CreatePropBoxProjectile(){
		var projectile = GameObject.Instantiate(GameManager.instance.propBoxProjectilePrefab);
		projectile.transform.SetParent(propBoxProjectileParent);
		return projectile.GetComponent<PropBoxProjectile>();
	}
}
