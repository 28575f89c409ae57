/*
 * Needs a target; through host.CastSpell with 0 it launches a pooled KnockSkillEffect whose knock
 * power is the skill's efficacy.
 */
using UnityEngine;

public class KnockSkillCast : SkillCast {

	protected override bool DoCast (Actor target)
	{
		if (target != null) {
			host.CastSpell(() => {
				var eff = KnockSkillEffectSpawner.GetInstance().Create();
				eff.Cast(host, target, data.efficacy);
			}, 0);
			return true;
		}
		return false;
	}
}
