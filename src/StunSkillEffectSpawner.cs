using UnityEngine;

/// <summary>
/// Pool of StunSkillEffect objects, reached through GetInstance.
/// </summary>
public class StunSkillEffectSpawner : EzPool<StunSkillEffect, StunSkillEffectSpawner> {

}
