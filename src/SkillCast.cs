using UnityEngine;

/// <summary>
/// Base for skills on an actor's GameObject. Cooldown counts down each frame to 0. Cast runs the
/// subclass's DoCast only when the skill is ready, restarting the cooldown only if DoCast reports
/// success.
/// </summary>
public abstract class SkillCast : MonoBehaviour {

	public GameManager.SkillData data;
	public float cooldown;
	public float progress { get { return cooldown / data.cooldown; } }

	protected Actor host;

	protected abstract bool DoCast(Actor target);

	private void Awake()
	{
		host = GetComponent<Actor>();
	}

	private void Update()
	{
		cooldown -= Time.deltaTime;
		if (cooldown < 0) {
			// Clamping to exactly 0 lets the readiness checks compare with == 0.
			cooldown = 0;
		}
	}

	public virtual bool CanCast(Actor target)
	{
		return cooldown == 0;
	}

	public virtual bool Cast(Actor target = null)
	{
		// A failed DoCast, such as one with no target, leaves the skill ready and its cooldown
		// unchanged.
		if (cooldown == 0 && DoCast(target)) {
			cooldown = data.cooldown;
			return true;
		}
		return false;
	}
}
