/*
 * Pool of bombs; Spawn takes a pooled bomb and lights it straight away with the given host, delay,
 * radius and damage.
 */
using UnityEngine;

public class BombSpawner : EzPool<Bomb, BombSpawner> {

	public static Bomb Spawn(Actor host, float explodeDelay, float explodeRadius, float explodeDamage)
	{
		var bomb = instance.Create();
		bomb.Spit(host, explodeDelay, explodeRadius, explodeDamage);
		return bomb;
	}
}
