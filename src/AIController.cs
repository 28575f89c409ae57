/*
 * Picks and pursues targets for an AI unit. A coroutine scans nearby for one of three kinds of
 * target: an actor (only while holding a stone), a stone (only while empty-handed), or a prop. It
 * keeps at most one of each. Update drops a target that is no longer valid, has moved out of range
 * or no longer fits the stone state, and then rescans at once. A target chased too long is set
 * aside as dropTarget, so scans skip it for a while. FixedUpdate steers by priority (actor, stone,
 * prop, then patrol), throws stones and uses props.
 */
using UnityEngine;

[RequireComponent(typeof(AI))]
public class AIController : MonoBehaviour
{
    private const float scanInterval = 1f;
    private const float attackInterval = 1f;
    private const float evadeDistance = 5f;
    private const float trackDistance = 7f;
    private const float minTrackTimeLimit = 3f;
    private const float maxTrackTimeLimit = 7f;
    /// <summary>
    /// How long, in seconds, an abandoned target stays excluded from scans before dropTarget is
    /// cleared.
    /// </summary>
    private const float maxDropTime = 2f;

    private const float patrolRange = 5f;
    private const float patrolDuration = 3f;
    private const float patrolLimit = 30f;

    private AI ai;

    private float aiScanInterval;
    private float aiRescanInterval;

    private AITarget trackActor;
    private AITarget trackStone;
    private AITarget trackProp;
    /// <summary>
    /// The target most recently given up on after its time limit. ScanTarget's filter rejects it
    /// until a scan finds another target or maxDropTime passes.
    /// </summary>
    private AITarget dropTarget;

    private Collider[] scanEvadeTargets = new Collider[5];
    /// <summary>
    /// Buffer reused by every FindNearestNonAlloc call in ScanTarget.
    /// </summary>
    private Collider[] scanTrackTargets = new Collider[5];
    private WaitForSeconds waitForScan;
    private WaitForSeconds waitForRescan;

    private float trackActorTime;
    private float trackStoneTime;
    private float trackPropTime;
    /// <summary>
    /// One limit shared by all three track timers. It is redrawn between 3 and 7 seconds whenever
    /// any timer expires.
    /// </summary>
    private float trackTimeLimit;

    private float propTime;
    private float rivalTime;
    private float patrolTime;

    private float dropTime;

    /// <summary>
    /// Counts up every physics step and resets only on a throw, so an AI that has been idle can
    /// throw as soon as it starts tracking an actor.
    /// </summary>
    private float attackTime;

    /// <summary>
    /// An offset from the current position, passed to TryMove on each patrol step; it is not a
    /// fixed world point.
    /// </summary>
    private Vector3 patrolOffset;

    private int borderLayerMask;
    private int actorLayerMask;
    private int propLayerMask;
    private int scanLayerMask;

    void Awake()
    {
        ai = GetComponent<AI>();

        borderLayerMask = LayerMask.GetMask("Border");
        // RandomizePatrolPosition linecasts against borderLayerMask, so the mask must be set
        // before this call.
        RandomizePatrolPosition();

        trackTimeLimit = UnityEngine.Random.Range(minTrackTimeLimit, maxTrackTimeLimit);

        actorLayerMask = LayerMask.GetMask("Actor");
        propLayerMask = LayerMask.GetMask("Prop");
        scanLayerMask = actorLayerMask | propLayerMask;
    }

    void Start()
    {
        // Scan period scales with (4 - grade): grade 1 waits 3s between successful scans and 1.5s
        // between retries, grade 3 waits 1s and 0.5s. Grade 4 or above gives zero or negative
        // waits. Read here, not in Awake, since the spawner sets the grade after instantiating.
        int levelGrad = 4 - ai.grade;
        waitForScan = new WaitForSeconds(levelGrad * scanInterval);
        waitForRescan = new WaitForSeconds(levelGrad * scanInterval * 0.5f);
        StartCoroutine(ScanLoop());
    }

    public void OnDrawGizmosSelected()
    {
        var oldColor = Gizmos.color;

        Gizmos.color = Color.red;        
        Gizmos.DrawWireSphere(transform.position, evadeDistance);
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, trackDistance);

        Gizmos.color = oldColor;
    }

    void Update()
    {
        if (trackActor != null)
        {
            // An actor is chased only while holding a stone. The track is cleared if the AI loses
            // its stone, the target goes inactive, or the target leaves trackDistance. The
            // immediate Scan may then pick a stone or prop instead.
            if (!trackActor.IsValid() || !ai.hasStone || Vector3.Distance(trackActor.transform.position, transform.position) > trackDistance)
            {
                trackActor = null;
                trackActorTime = 0f;
                Scan();
            }
            else
            {
                trackActorTime += Time.deltaTime;
                // Chasing one target past trackTimeLimit abandons it to dropTarget. No Scan
                // happens here; the coroutine finds the next target.
                if (trackActorTime > trackTimeLimit)
                {
                    trackTimeLimit = UnityEngine.Random.Range(minTrackTimeLimit, maxTrackTimeLimit);
                    trackActorTime = 0f;
                    dropTarget = trackActor;
                    trackActor = null;
                }
            }
        }

        if (trackStone != null)
        {
            // Mirror of the actor case: a stone is tracked only while the AI is empty-handed.
            if (!trackStone.IsValid() || ai.hasStone || Vector3.Distance(trackStone.transform.position, transform.position) > trackDistance)
            {
                trackStone = null;
                trackStoneTime = 0f;
                Scan();
            }
            else
            {
                trackStoneTime += Time.deltaTime;
                if (trackStoneTime > trackTimeLimit)
                {
                    trackTimeLimit = UnityEngine.Random.Range(minTrackTimeLimit, maxTrackTimeLimit);
                    trackStoneTime = 0f;
                    dropTarget = trackStone;
                    trackStone = null;
                }
            }
        }

        if (trackProp != null)
        {
            // Props have no stone condition, so a prop track survives picking up or throwing a
            // stone.
            if (!trackProp.IsValid() || Vector3.Distance(trackProp.transform.position, transform.position) > trackDistance)
            {
                trackProp = null;
                trackPropTime = 0f;
                Scan();
            }
            else
            {
                trackPropTime += Time.deltaTime;
                if(trackPropTime > trackTimeLimit)
                {
                    trackTimeLimit = UnityEngine.Random.Range(minTrackTimeLimit, maxTrackTimeLimit);
                    trackPropTime = 0f;                    
                    dropTarget = trackProp;
                    trackProp = null;
                }
            }
        }

        if(dropTarget != null)
        {
            // The timer runs only while a target is excluded. After 2 seconds the exclusion lifts
            // and the timer restarts from zero.
            dropTime += Time.deltaTime;
            if(dropTime > maxDropTime)
            {
                dropTarget = null;
                dropTime = 0f;
            }
        }
    }

    void FixedUpdate()
    {
        attackTime += Time.fixedDeltaTime;

        // Only one branch moves the AI per step. An invalid track falls through to the next branch
        // until Update clears it.
        if (trackActor != null && trackActor.IsValid() && ai.hasStone)
        {
            ai.TryMove(trackActor.transform.position - transform.position);
            if (attackTime >= attackInterval && Vector3.Distance(trackActor.transform.position, transform.position) < trackDistance)
            {
                attackTime = 0f;
                ai.ThrowStone(trackActor.GetComponent<Actor>());
            }
        }
        else if (trackStone != null && trackStone.IsValid() && !ai.hasStone)
        {
            ai.TryMove(trackStone.transform.position - transform.position);
        }
        else if (trackProp != null && trackProp.IsValid())
        {
            ai.TryMove(trackProp.transform.position - transform.position);
        }
        else if(patrolTime < patrolDuration)
        {
            patrolTime += Time.deltaTime;
            ai.TryMove(patrolOffset);
        }
        else
        {
            patrolTime = 0f;
            RandomizePatrolPosition();
        }

        // Runs every physics step, whichever branch moved the AI.
        CheckUseProp();
    }

    private void CheckUseProp()
    {
        if (ai.hasProp)
        {
            // Buff props are used at once with no target. Other props wait until a tracked actor
            // is within trackDistance.
            if (ai.propType.IsSubclassOf(typeof(Buff)))
            {
                ai.UseProp(null);
            }
            else if (trackActor != null && trackActor.IsValid() && Vector3.Distance(trackActor.transform.position, transform.position) < trackDistance)
            {
                ai.UseProp(trackActor.GetComponent<Actor>());   
            }
        }
    }

    private void RandomizePatrolPosition()
    {
        // Random offset of length patrolRange at any angle around the origin, later applied
        // relative to the AI.
        patrolOffset = Vector3Extension.RandomPositionOnArcXZ(Vector3.zero, patrolRange, 0f, 360f);

        // If the path to the offset crosses a Border collider, it retries with x and z swapped, so
        // (3,0,4) becomes (4,0,3). If that is also blocked, it negates the offset without checking
        // again.
        if (Physics.Linecast(transform.position, transform.position + patrolOffset, borderLayerMask))
        {
            patrolOffset = patrolOffset.NewXZ(patrolOffset.z, patrolOffset.x);

            if (Physics.Linecast(transform.position, transform.position + patrolOffset, borderLayerMask))
            {
                patrolOffset = -patrolOffset;
            }
        }
    }

    private System.Collections.IEnumerator ScanLoop()
    {
        while (true)
        {
            // Each cycle waits waitForRescan first. A grade 1 AI therefore scans every 4.5 s after
            // a hit (1.5 + 3) and every 3 s after a miss (1.5 + 1.5).
            yield return waitForRescan;

            if (Scan())
            {
                yield return waitForScan;
            }
            else
            {
                yield return waitForRescan;
            }
        }
    }

    private bool Scan()
    {
        // Returns true as soon as any suitable track is already held or newly found. Existing
        // tracks are never replaced here. The actor and stone checks are mutually exclusive, and
        // props are tried in either state.
        if (ai.hasStone && ScanActor())
        {
            return true;
        }

        if (!ai.hasStone && ScanStone())
        {
            return true;
        }        

        return ScanProp();
    }

    private AITarget ScanTarget(int layer)
    {
        // 1 << layer turns a layer index into a mask. The filter rejects only the current
        // dropTarget.
        var target = transform.FindNearestNonAlloc<AITarget>(trackDistance, scanTrackTargets, 1 << layer, (candidate, source) =>
        {
            return candidate != dropTarget;
        });

        // Finding any target ends the drop exclusion early, even a target of a different kind.
        if(target != null)
        {
            dropTarget = null;
        }

        return target;
    }

    private bool ScanActor()
    {
        if (trackActor != null)
        {
            return true;
        }

        // The layer index is looked up by this AI's type in GameManager's roleLayers.
        trackActor = ScanTarget(GameManager.instance.roleLayers[ai.type]);           

        return trackActor != null;
    }

    private bool ScanStone()
    {
        if (trackStone != null)
        {
            return true;
        }

        trackStone = ScanTarget(GameManager.instance.stoneLayer);

        return trackStone != null;
    }

    private bool ScanProp()
    {
        if (trackProp != null)
        {
            return true;
        }

        trackProp = ScanTarget(GameManager.instance.propLayer);

        return trackProp != null;
    }
}
