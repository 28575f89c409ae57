/*
 * Pool of ChangeSkillEffect projectiles; Spawn takes one and sets it tracking from host toward
 * target.
 */
using UnityEngine;

public class ChangeSkillEffectSpawner : EzPool<ChangeSkillEffect, ChangeSkillEffectSpawner> {

	public static ChangeSkillEffect Spawn(Actor host, Actor target)
	{
		var effect = instance.Create();
		effect.Track(host, target);
		return effect;
	}

}
