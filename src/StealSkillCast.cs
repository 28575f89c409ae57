using UnityEngine;

/// <summary>
/// Needs a target; adds a Steal to it at once, with efficacy as its success rate.
/// </summary>
public class StealSkillCast : SkillCast {

	protected override bool DoCast (Actor target)
	{
		if (target != null) {
			var steal = target.gameObject.AddComponent<Steal>();
			steal.host = host;
			steal.successRate = data.efficacy;
			return true;
		}

		return false;
	}
}
