/*
 * Takes a level-up hint from the pool and plays it at a position.
 */
using UnityEngine;

public class LevelUpHintSpawner : EzPool<LevelUpHint, LevelUpHintSpawner> {
	public static void Spawn(Vector3 position){
		LevelUpHint hint = GetInstance().Create();
		hint.Show(position);
	}
}
