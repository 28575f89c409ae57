/*
 * Needs a target; hands host.CastSpell a callback, with 0.3f, that launches a ChangeSkillEffect at
 * the target.
 */
using UnityEngine;

public class ChangeSkillCast : SkillCast {

	protected override bool DoCast (Actor target)
	{
		if (target != null) {
			host.CastSpell(() => {
				ChangeSkillEffectSpawner.Spawn(host, target);
			}, 0.3f);
			return true;
		}
		return false;
	}
}
