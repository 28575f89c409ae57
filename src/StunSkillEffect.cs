using UnityEngine;

/// <summary>
/// Pooled stun visual. Cast parents it to the target and tweens the body up by 4 on y with an
/// easeInBack curve. OnStun then plays dust, adds a Stun if the target still exists, hides the
/// body's children and fades the mesh out. Recycle undoes every visual change before returning to
/// the pool, so the next Cast starts from the original pose.
/// </summary>
public class StunSkillEffect : MonoBehaviour {

	public float duration;

	private Actor host;
	private Actor target;
	private Transform body;
	private Transform mesh;
	private ParticleSystem dust;
	private Vector3 originPos;

	private void Awake()
	{
		body = transform.Find("body");
		// Stored so Recycle can undo the upward MoveBy.
		originPos = body.localPosition;
		mesh = transform.Find("mesh");
		dust = transform.Find("Dust").GetComponent<ParticleSystem>();
	}

	public void Cast(Actor host, Actor target, float duration)
	{
		this.host = host;
		this.target = target;
		this.duration = duration;
		// Parenting makes the effect follow the target while it plays.
		transform.SetParent(target.transform);
		transform.localPosition = Vector3.zero;
		iTween.MoveBy(body.gameObject, iTween.Hash(
			"time", 0.5f,
			"y", 4f,
			"easetype", iTween.EaseType.easeInBack,
			"oncomplete", "OnStun",
			"oncompletetarget", gameObject
		));
	}

	private void OnStun()
	{
		dust.Play();
		if (target != null) {
			var stun = target.gameObject.AddComponent<Stun>();
			stun.host = host;
			stun.duration = duration;
		}
		body.SetActiveAllChildren(false);
		iTween.FadeTo(mesh.gameObject, iTween.Hash(
			"time", 0.5f,
			"alpha", 0,
			"oncomplete", "Recycle",
			"oncompletetarget", gameObject
		));
	}

	private void Recycle()
	{
		dust.Stop();
		body.localPosition = originPos;
		body.SetActiveAllChildren(true);
		// The alpha is set back to 1 on the shared material so the next use starts opaque after
		// the fade.
		mesh.GetComponent<Renderer>().sharedMaterial.color = mesh.GetComponent<Renderer>().sharedMaterial.color.NewA(1);
		StunSkillEffectSpawner.GetInstance().Recycle(this);
	}
}
