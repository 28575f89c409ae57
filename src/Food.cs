/*
 * A healing pickup that, once Track is called, chases an actor across the ground and restores 30
 * health to it, either on touch or when its three-second life ends. Track starts the particle
 * effect but sets the target only after a 0.2 second coroutine, so FixedUpdate steers nothing
 * until then. Heal and Recycle clear the target, reset the life timer and deactivate the object.
 */
using UnityEngine;
using System.Collections;

public class Food : MonoBehaviour {
	const float recover = 30f;
	const float trackDelay = 0.2f;
	const float rotateSpeed = 60f;
	const float maxLifeTime = 3f;

	private Rigidbody body;
	private Transform cube;
	private ParticleSystem spirit;

	private Actor target;
	private float lifeTime;

	private WaitForSeconds waitForTrack = new WaitForSeconds(trackDelay);

	private void Awake(){
		body = GetComponent<Rigidbody>();
		cube = transform.Find("Cube");
		spirit = transform.Find("Spirit").GetComponent<ParticleSystem>();
	}

	public void Track(Actor target){
		spirit.Play();
		StartCoroutine(TrackDelay(target));
	}

	private IEnumerator TrackDelay(Actor target){
		yield return waitForTrack;
		this.target = target;
	}

	void Update(){
		cube.Rotate(cube.forward, rotateSpeed * Time.deltaTime);

		lifeTime += Time.deltaTime;
		// Expiry still heals a target that has been set, even if the food never reached it.
		if(lifeTime > maxLifeTime){
			Heal();
		}
	}

	void FixedUpdate () {
		if(target != null){
			if(target.dying || target.dead){
				Recycle();
			}else{
				// Example: target.speed 4 with Actor.moveSpeed 5 gives 15, three times the faster
				// of the two.
				var speed = Mathf.Max(target.speed, Actor.moveSpeed) * 3;
				body.velocity = (target.transform.position - transform.position).NewY(0).normalized * speed;
			}
		}
	}

	void OnTriggerStay (Collider collision) {
		var actor = collision.GetComponent<Actor>();
		if(target != null && actor != null && target == actor){
			Heal();
		}
	}

	void Heal(){
		if(target != null){
			target.Heal(recover);
			if(target is Player){
				GameManager.instance.PlaySound("restore");
			}
			target = null;
		}
		Recycle();
	}

	void Recycle(){
		target = null;
		lifeTime = 0;
		spirit.Pause();
		body.velocity = Vector3.zero;
		gameObject.SetActive(false);
	}
}
