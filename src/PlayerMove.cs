/*
 * Each frame, while the player is controllable, reads the input axes and passes them to Move after
 * RotateBy(45, Vector3.down).
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(Player))]
public class PlayerMove : MonoBehaviour {

	private Player player;
	private Vector3 direction;

	private void Awake()
	{
		player = GetComponent<Player>();
	}

	private void Update()
	{
		if (player.controllable) {
			var hor = CrossPlatformInputManager.GetAxis("Horizontal");
			var ver = CrossPlatformInputManager.GetAxis("Vertical");
			player.Move(new Vector3(hor, 0, ver).RotateBy(45, Vector3.down));
		}
	}
}
