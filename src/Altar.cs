/*
 * A healing altar for one actor type. It fades from the mark color to its role color over 50
 * seconds and then glows. While it glows, it heals the first colliding actor of the matching type
 * and starts recharging.
 */
using UnityEngine;

public class Altar : MonoBehaviour
{
	public int type;

	const float chargeTime = 50f;
	const float healHealthBase = 20f;
	const float levelHealthScale = 3f;

	GameObject mesh;
	GameObject glow;
	MeshRenderer meshRenderer;

	Color color {
		get {
			return GameManager.instance.roleColors [type];
		}
	}

	bool charged {
		get {
			return glow.activeSelf;
		}
	}

	void Start ()
	{
		glow = transform.Find ("Glow").gameObject;
		mesh = transform.Find ("mesh").gameObject;

		meshRenderer = mesh.GetComponent<MeshRenderer> ();

		Charge ();
	}

	void Charge ()
	{
		glow.SetActive (false);
		meshRenderer.material.color = GameManager.instance.markColor;
		iTween.ColorTo (mesh, iTween.Hash ("time", chargeTime, "color", color, 
			"oncomplete", "OnCharged", "oncompletetarget", gameObject));
	}

	void OnCharged ()
	{
		iTween.Stop (mesh);
		glow.SetActive (true);
	}

	void OnCollisionEnter (Collision collision)
	{
		if (charged) {
			var actor = collision.gameObject.GetComponent<Actor> ();
			if (actor != null && actor.type == type) {
				// Lower levels heal more: an actor four levels below Actor.maxLevel gets 20 + 4 ×
				// 3 = 32.
				actor.Heal (healHealthBase + (Actor.maxLevel - actor.level) * levelHealthScale);
				if (actor is Player) {
					actor.PlaySound ("get_health_ball");
				}

				Charge ();
			}
		}
	}
}
