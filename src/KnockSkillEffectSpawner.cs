using UnityEngine;

/// <summary>
/// Pool of KnockSkillEffect objects, reached through GetInstance.
/// </summary>
public class KnockSkillEffectSpawner : EzPool<KnockSkillEffect, KnockSkillEffectSpawner> {

}
