/*
 * Adds a Dash to the caster, with duration from the skill data and speed from efficacy; it always
 * succeeds.
 */
using UnityEngine;

public class DashSkillCast : SkillCast {

	protected override bool DoCast (Actor target)
	{
		var dash = gameObject.AddComponent<Dash>();
		dash.duration = data.duration;
		dash.speed = data.efficacy;
		return true;
	}
}
