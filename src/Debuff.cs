/*
 * Groups DurableEffect subclasses as debuffs and adds no behavior.
 */
using UnityEngine;

public class Debuff : DurableEffect
{
	
}
