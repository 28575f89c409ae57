using UnityEngine;

/// <summary>
/// Needs a target; in a CastSpell callback, with 0.3f, it launches a pooled StunSkillEffect lasting
/// the skill's duration.
/// </summary>
public class StunSkillCast : SkillCast {

	protected override bool DoCast (Actor target)
	{
		if (target != null) {
			host.CastSpell(() => {
				var eff = StunSkillEffectSpawner.GetInstance().Create();
				eff.Cast(host, target, data.duration);
			}, 0.3f);
			return true;
		}
		return false;
	}
}
