/*
 * A skill that drops a bomb, using duration as the fuse delay, efficacy as the radius and a fixed
 * damage of 100.
 */
using UnityEngine;

public class BombSkillCast : SkillCast {

	protected override bool DoCast (Actor target)
	{
		BombSpawner.Spawn(host, data.duration, data.efficacy, 100);
		return true;
	}
}
