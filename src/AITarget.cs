/*
 * Marks an object as an AI target, valid while its GameObject is active.
 */
using UnityEngine;

public class AITarget : MonoBehaviour
{
    public virtual bool IsValid()
    {
        return gameObject.activeSelf;
    }
}
