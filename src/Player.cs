/*
 * The player's Actor keeps the main and minimap cameras following it, plays sounds on actor
 * events, and counts kills by kind, with each counter setter reporting its new total to
 * GameManager. Movement and casting components are turned off while dying and back on at revive,
 * and GameController's game over follows one second after death. Invert swaps the camera offset
 * and angle for a mirrored view until StopInvert restores them.
 */
using UnityEngine;

public class Player : Actor {
	/// <summary>
	/// The hand types that Actor.type holds.
	/// </summary>
	static class Type {
		public const int Rock = 0;
		public const int Scissors = 1;
		public const int Paper = 2;
	}

	private PlayerMove playerMove;
	private PlayerCast playerCast;

	private Vector3 cameraPosition;
	private Vector3 cameraEularAngles;
	private Vector3 invertPosition;
	private Vector3 invertEularAngles;

	private Vector3 mainCameraOffset;
	private Vector3 miniMapCameraOffset;
	private Transform miniMapCamera;

	private int _rockKills;
	private int _scissorsKills;
	public int _paperKills;
	public int _poisonKills;
	public int _ghostKills;

	public int rockKills{
		get{ return _rockKills; }
		set{
			_rockKills = value;
			GameManager.ReachSuperRock(value);
		}
	}

	public int scissorsKills{
		get{ return _scissorsKills; }
		set{
			_scissorsKills = value;
			GameManager.ReachSuperScissors(value);
		}
	}

	public int paperKills{
		get{ return _paperKills; }
		set{
			_paperKills = value;
			GameManager.ReachSuperPaper(value);
		}
	}

	public int poisonKills{
		get{ return _poisonKills; }
		set{
			_poisonKills = value;
			GameManager.ReachPoisonHand(value);
		}
	}

	public int ghostKills{
		get{ return _ghostKills; }
		set{
			_ghostKills = value;
			GameManager.ReachGhostHand(value);
		}
	}

	protected override void OnAwake(){
		base.OnAwake();

		playerMove = GetComponent<PlayerMove>();
		playerCast = GetComponent<PlayerCast>();

		// The camera's scene position becomes its offset from the player, so it is placed as if
		// the player stood at the origin.
		cameraPosition = Camera.main.transform.position;
		cameraEularAngles = Camera.main.transform.eulerAngles;

		// The inverted view mirrors the offset across z and tilts the camera a further 90 degrees
		// about x.
		invertPosition = cameraPosition.NewZ(-cameraPosition.z);
		invertEularAngles = cameraEularAngles.NewX(cameraEularAngles.x + 90);

		mainCameraOffset = cameraPosition;

		var miniMapCameraObject = GameObject.Find("MiniMap Camera");
		// The minimap camera is optional; without it only the main camera follows.
		if(miniMapCameraObject != null){
			miniMapCamera = miniMapCameraObject.transform;
			miniMapCameraOffset = miniMapCamera.position;
		}

		nickname = GameManager.instance.playerName;
	}

	protected override GameManager.Skin SetupSkin(int type) {
		return GameManager.instance.GetPlayerSkin(type);
	}

	protected override void OnStart(){
		Camera.main.transform.position = transform.position + mainCameraOffset;
		base.OnStart();
		Restart();
	}

	protected override void OnUpdate(){
		// The cameras stay where they are once the player is dead.
		if(!dead){
			Camera.main.transform.position = transform.position + mainCameraOffset;
			if(miniMapCamera != null){
				miniMapCamera.position = transform.position + miniMapCameraOffset;
			}
		}

		base.OnUpdate();
	}

	protected override void OnLevelUp(){
		base.OnLevelUp();
		PlaySound("level_up");
		// The offset of 20 by 70 is scaled by the nickname UI's scale so that the hint stays in
		// place at any canvas scale.
		LevelUpHintSpawner.Spawn(uiPosition.OffsetXY(20 * nicknameUI.lossyScale.x, 70 * nicknameUI.lossyScale.y));
	}

	protected override void OnAttack(){
		base.OnAttack();
		PlaySound("hit");
	}

	public override void OnKill(Actor other, bool usePoison = false){
		base.OnKill(other, usePoison);

		// Poison takes priority over sneaking, which takes priority over the hand type, and a type
		// other than the three constants counts nothing. Increments go through the properties so
		// that GameManager is told each time.
		if(usePoison){
			poisonKills ++;
		}else if(GetComponent<Sneak>() != null){
			ghostKills ++;
		}else{
			switch(type){
				case Type.Rock: rockKills ++; break;
				case Type.Scissors: scissorsKills ++; break;
				case Type.Paper: paperKills ++; break;
			}
		}
	}

	protected override void OnDamage(){
		base.OnDamage();
		PlaySound("hurt");
	}

	protected override void OnDogfall(){
		PlaySound("hit");
	}

	protected override void OnDying(){
		base.OnDying();

		if(playerMove != null){
			playerMove.enabled = false;
		}

		if(playerCast != null){
			playerCast.enabled = false;
		}

		PlaySound("die");
	}

	protected override void OnDead(){
		base.OnDead();
		Invoke("GameOver", 1);
	}

	void GameOver(){
		GameController.GetInstance().GameOver();
	}

	protected override void OnRevive(){
		base.OnRevive();

		if(playerMove != null){
			playerMove.enabled = true;
		}

		if(playerCast != null){
			playerCast.enabled = true;
		}
	}

	public override int GetPropLevel(System.Type type){
		return GameManager.instance.GetPropLevel(type);
	}

	protected override void OnPickProp(){
		PlaySound("get_prop");
	}

	protected override void OnPickStone(){
		PlaySound("get_prop");
	}

	protected override void OnUseProp(){
		PlaySound("cast_prop");
	}

	protected override void OnThrowStone(){
		PlaySound("cast_prop");
	}

	public override void StartSneak(){
		base.StartSneak();
		// The player turns transparent while sneaking; StopSneak restores the shader before the
		// base call.
		SetRendererShader(transparentShader);
	}

	public override void StopSneak(){
		ResetRendererShader();
		base.StopSneak();
	}

	public override void StartInvert(){
		base.StartInvert();

		// The new offset takes effect on the next OnUpdate, while the angle changes at once.
		mainCameraOffset = invertPosition;
		Camera.main.transform.eulerAngles = invertEularAngles;
	}

	public override void StopInvert(){
		mainCameraOffset = cameraPosition;
		Camera.main.transform.eulerAngles = cameraEularAngles;
		base.StopInvert();
	}
}
