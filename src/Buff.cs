/*
 * Groups DurableEffect subclasses as buffs and adds no behavior.
 */
using UnityEngine;

public class Buff : DurableEffect
{
	
}
