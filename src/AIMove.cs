/*
 * Turns Seeker paths into per-frame move offsets for the AI. SetDestination starts a search; while
 * a search is pending, further calls are ignored. OnPathComplete claims the result and releases
 * the previous path. Update walks the current path and passes a flattened look-ahead direction to
 * ai.Move, or zero when there is no path or the end is reached.
 */
using Pathfinding;
using UnityEngine;

[RequireComponent(typeof(AI))]
[RequireComponent(typeof(Seeker))]
public class AIMove : MonoBehaviour
{
    private const float repathRate = 0.1f;
    private const float pickNextWaypointDist = 1.5f;
    private const float forwardLook = 1f;
    private const float endReachedDistance = 0.1f;

    private Seeker seeker;
    private Path path;
    private AI ai;

    private int currentWaypointIndex;
    private bool canSearchAgain = true;

    void Awake()
    {
        ai = GetComponent<AI>();
        seeker = GetComponent<Seeker>();
    }

    void OnEnable()
    {
        // OnDisable cancels any pending search and unsubscribes, so its callback may never arrive.
        // Resetting here lets the next SetDestination start a new search.
        canSearchAgain = true;
        seeker.pathCallback += OnPathComplete;
    }

    void OnDisable()
    {
        // Cancels an in-flight search and returns the claimed path to the pool.
        if (seeker != null && !seeker.IsDone()) seeker.GetCurrentPath().Error();
        if (path != null) path.Release(this);
        path = null;
        seeker.pathCallback -= OnPathComplete;
    }

    public void SetDestination(Vector3 targetPosition)
    {
        // Requests made while a search is pending, or for targets within endReachedDistance, are
        // dropped rather than queued.
        if (canSearchAgain && Vector3.Distance(transform.position, targetPosition) > endReachedDistance)
        {
            canSearchAgain = false;
            Debug.DrawLine(transform.position, targetPosition, Color.red);
            seeker.StartPath(transform.position, targetPosition);
        }
    }

    void OnPathComplete(Path p)
    {
        ABPath p2 = p as ABPath;
        if (p2 == null) throw new System.Exception("This function only handles ABPaths, do not use special path types");

        // Set before the error check, so a failed search still allows the next request.
        canSearchAgain = true;

        p2.Claim(this);
        // On error, the new path is released and the previous path is kept and followed.
        if (p2.error)
        {
            p2.Release(this);
            return;
        }

        if (path != null) path.Release(this);
        path = p2;

        currentWaypointIndex = 0;
    }

    void Update()
    {
        Vector3 offset = CalculateOffset(transform.position);
        ai.Move(offset);
    }

    float XZSqrMagnitude(Vector3 a, Vector3 b)
    {
        float dx = b.x - a.x;
        float dz = b.z - a.z;
        return dx * dx + dz * dz;
    }

    Vector3 CalculateOffset(Vector3 currentPosition)
    {
        if (path == null || path.vectorPath == null || path.vectorPath.Count == 0) return Vector3.zero;

        var vp = path.vectorPath;

        // A one-point path gets the current position inserted as its start, so there is always a
        // segment. This edits the path's own list.
        if (vp.Count == 1)
            vp.Insert(0, currentPosition);

        if (currentWaypointIndex >= vp.Count) { currentWaypointIndex = vp.Count - 1; }
        // Index 1 is the lowest allowed, so index - 1 is always a valid segment start.
        if (currentWaypointIndex <= 1) currentWaypointIndex = 1;

        while (true)
        {
            if (currentWaypointIndex < vp.Count - 1)
            {
                float dist = XZSqrMagnitude(vp[currentWaypointIndex], currentPosition);
                // Skips waypoints within 1.5 units horizontally (squared, against 2.25) but never
                // moves past the last one.
                if (dist < pickNextWaypointDist * pickNextWaypointDist)
                {
                    currentWaypointIndex++;
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }

        var p1 = vp[currentWaypointIndex - 1];
        var p2 = vp[currentWaypointIndex];

        Vector3 dir = CalculateNextPosition(currentPosition, p1, p2) - currentPosition;
        dir.y = 0;

        if (currentWaypointIndex == vp.Count - 1 && dir.magnitude <= endReachedDistance)
        {
            return Vector3.zero;
        }

        return dir;
    }

    /// <summary>
    /// Projects p onto segment a-b at p's height. It then moves forward along the segment by
    /// forwardLook minus p's distance from it. Example: a=(0,0,0), b=(4,0,0), p=(1,0,0.5) gives
    /// factor 0.25 and distance 0.5. The advance is 0.5/4 = 0.125, so the result is (1.5,0,0).
    /// </summary>
    Vector3 CalculateNextPosition(Vector3 p, Vector3 a, Vector3 b)
    {
        a.y = p.y;
        b.y = p.y;

        float radius = (a - b).magnitude;

        // A zero-length segment returns a, which avoids dividing by zero below.
        if (radius == 0) return a;

        float factor = Mathf.Clamp01(VectorMath.ClosestPointOnLineFactor(a, b, p));

        Vector3 intersectionPoint = (b - a) * factor + a;
        float intersectionDist = (intersectionPoint - p).magnitude;
        float mou = Mathf.Clamp(forwardLook - intersectionDist, 0, forwardLook);
        float remainder = mou / radius;
        remainder = Mathf.Clamp01(remainder + factor);

        return (b - a) * remainder + a;
    }
}
