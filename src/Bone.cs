/*
 * Holds a reference, set in the inspector, to the stoneRig transform.
 */
using UnityEngine;

public class Bone : MonoBehaviour
{
	public Transform stoneRig;
}
