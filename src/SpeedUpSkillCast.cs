using UnityEngine;

/// <summary>
/// Returns true at once, so the cooldown starts now. The SpeedUp, with duration and rate from the
/// skill data, is added to the caster only in the CastSpell callback.
/// </summary>
public class SpeedUpSkillCast : SkillCast {

	protected override bool DoCast (Actor target)
	{
		host.CastSpell(() => {
			var speedUp = this.gameObject.AddComponent<SpeedUp>();
			speedUp.host = host;
			speedUp.duration = data.duration;
			speedUp.rate = data.efficacy;
		}, 0.3f);

		return true;
	}
}
