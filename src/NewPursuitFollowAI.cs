using System.Collections;
using UnityEngine;



public class NewPursuitFollowAI : MonoBehaviour
{
    Transform tr;
    Rigidbody rb;
    private PoliceCarController vp;

    // Reference to the target and its prevous value
    public VehicleWaypoint target;
    VehicleWaypoint targetPrev;
    VehicleWaypoint endlessTargetPrev1;
    VehicleWaypoint endlessTargetPrev2;

    // Holds a reference to the target's rigidbody if there is one
    Rigidbody targetBody;

    // the current target.
    public VehicleWaypoint targetPoint;

    // Used to toggle target chasing if target is visible
    bool targetVisible;

    // Used to toggle is current target is a waypoint
    bool targetIsWaypoint;
    VehicleWaypoint targetWaypoint;



    public pursuitSetOfWayPoints[] targetsWayPointPath;

    int targetWaypointReachedIndex = 0;


    // Percentage of maximum speed to drive at
    [Range(0, 1)]
    [Tooltip("Percentage of maximum speed to drive at")]
    public float speed = 1f;

    public float followDistance;

    // Used for adjusting driving based on waypoint type
    bool close;
    float initialSpeed;
    float prevSpeed;
    float brakeTime;
    bool targetSET = false;


    // Mask for which objects can block the view of the target
    [Tooltip("Mask for which objects can block the view of the target")]
    public LayerMask viewBlockMask;


    // value calculated from raycasts for avoidance
    Vector3 dirToTarget;
    float lookDot;
    float steerDot;


    // reverse and reset states
    float stoppedTime;
    float reverseTime;
    int reverseAttempts;

    float rolledOverTime;
    int justLiketat = 0;

    // Time limit in seconds which the vehicle is stuck before attempting to reverse
    [Tooltip("Time limit in seconds which the vehicle is stuck before attempting to reverse")]
    public float stopTimeReverse = 1f;

    // Duration in seconds the vehicle will reverse after getting stuck
    [Tooltip("Duration in seconds the vehicle will reverse after getting stuck")]
    public float reverseAttemptTime = 1f;

    // How many times the vehicle will attempt reversing before resetting, -1 = no reset
    [Tooltip("How many times the vehicle will attempt reversing before resetting, -1 = no reset")]
    public int resetReverseCount = 1;

    // Seconds a vehicle will be rolled over before resetting, -1 = no reset
    [Tooltip("Seconds a vehicle will be rolled over before resetting, -1 = no reset")]
    public float rollResetTime = 3f;




    // Use this for initialization
    void Start()
    {
        // Cache our transform and Rigidbody
        tr = transform;
        rb = GetComponent<Rigidbody>();

        vp = GetComponent<PoliceCarController>();

        initialSpeed = speed;

        InitializeTarget();

        // With no checkpoint trigger the car drives the fixed waypoint path. Otherwise Update
        // roams the network endlessly.
        if (vp.ckPtTriggerPursuit == null)
        {
            // Same as index < Length, so nothing past the last set of options is read.
            if (targetsWayPointPath.Length >= targetWaypointReachedIndex + 1)
            {
                if (targetsWayPointPath[targetWaypointReachedIndex].pointOptions.Length > 0)
                {
                    // The int Random.Range excludes its max, so any of the options may be picked.
                    target = targetsWayPointPath[targetWaypointReachedIndex].pointOptions[Random.Range(0, targetsWayPointPath[targetWaypointReachedIndex].pointOptions.Length)];
                }
            }
        }
    }



    // Update is called once per frame
    void Update()
    {
        // While paused, no steering, speed or counter changes happen.
        if (Time.timeScale == 0)
        {
            return;
        }

        if (vp.ckPtTriggerPursuit != null)
        {
            if (target == null)
            {
                // Endless mode starts at allWPStatic[10], so at least eleven waypoints must exist.
                // Both history slots hold the start point.
                target = AllWayPoints.allWPStatic[10];
                endlessTargetPrev2 = target;
                endlessTargetPrev1 = target;
                targetPoint = target;
            }
            if (vp.resetCar)
            {
                ResetCar();
                vp.resetCar = false;
            }
            // Keeps the checkpoint trigger on the car every frame.
            vp.ckPtTriggerPursuit.transform.position = vp.transform.position;
        }

        // If our target exists
        if (target)
        {
            if (target != targetPrev)
            {
                InitializeTarget();
            }
            targetPrev = target;

            targetIsWaypoint = false;
            targetVisible = false;

            // Full speed is the default each frame, and the turn checks below may lower it. While
            // pursuitCarSpeedIncreaseCounter runs, targetSpeed is left alone.
            if (!vp.STOP_ACCELERATION && vp.pursuitCarSpeedIncreaseCounter <= 0)
            {
                vp.targetSpeed = vp.maxSpeed;
            }

            // Set our current point target to the target object position
            if (targetVisible || targetIsWaypoint)
            {
                targetPoint = target;
                targetSET = false;

                if (!vp.STOP_ACCELERATION && vp.startCounter <= 0)
                {
                    // Get the direction to our target
                    var toOther = targetPoint.transform.position - tr.position;
                    toOther.y = 0;

                    tr.rotation = Quaternion.Slerp(tr.rotation, Quaternion.LookRotation(toOther.normalized * Time.deltaTime, GlobalControl.worldUpDir), Time.deltaTime * 5f * (vp.currentSpeed / vp.maxSpeed));

                    if (Vector3.Dot(toOther.normalized, tr.forward) < 0.9f && vp.pursuitCarSpeedIncreaseCounter <= 0)
                    {
                        vp.targetSpeed = vp.maxSpeed / 5;
                    }
                }

                // Reached waypoint if close enough
                if (Mathf.Abs(tr.position.x - target.transform.position.x) + Mathf.Abs(tr.position.z - target.transform.position.z) < 3)
                {
                    if (targetsWayPointPath.Length >= targetWaypointReachedIndex + 1)
                    {
                        if (targetsWayPointPath[targetWaypointReachedIndex].pointOptions.Length > 0)
                        {
                            target = targetsWayPointPath[targetWaypointReachedIndex].pointOptions[Random.Range(0, targetsWayPointPath[targetWaypointReachedIndex].pointOptions.Length)];
                        }
                        targetPoint = null;
                        targetWaypointReachedIndex++;
                    }
                    else
                    {
                        GameManager.instance.GameOver(true);
                    }

                }
            }
            else
            {
                // Get next target point if target is not waypoint and is missing current target
                if (targetPoint == null)
                {
                    // Path mode searches the network toward target. Endless mode hops to a random
                    // neighbour of target that avoids the last two targets, and that neighbour
                    // becomes the new target.
                    if (vp.ckPtTriggerPursuit == null)
                    {
                        getNextTargetPoint();
                    }
                    else
                    {
                        // Needs at least one neighbour: with an empty array Range returns 0 and
                        // the indexing throws.
                        var nextRandPoint = Random.Range(0, target.surroundingPoints.Length);
                        if (target.surroundingPoints[nextRandPoint] != endlessTargetPrev1 && target.surroundingPoints[nextRandPoint] != endlessTargetPrev2)
                        {
                            targetPoint = target.surroundingPoints[nextRandPoint];
                        }
                        else
                        {
                            // Fallback: the first neighbour not in the history. If every neighbour
                            // is in it, neighbour 0 is kept.
                            for (int i = 0; i < target.surroundingPoints.Length; i++)
                            {
                                if (i == 0)
                                {
                                    targetPoint = target.surroundingPoints[0];
                                }
                                if (target.surroundingPoints[i] != endlessTargetPrev1 && target.surroundingPoints[i] != endlessTargetPrev2)
                                {
                                    targetPoint = target.surroundingPoints[i];
                                    break;
                                }
                            }
                        }
                        // prev2 drops out here, so the car can come back to a point after two
                        // other hops.
                        endlessTargetPrev2 = endlessTargetPrev1;
                        endlessTargetPrev1 = target;
                        target = targetPoint;
                    }
                }
                // With no point to drive at, the car stops and returns before the start counter is
                // touched.
                if (targetPoint == null)
                {
                    vp.targetSpeed = 0;
                    return;
                }

                // get next target node if the target point is close
                if (Mathf.Abs(tr.position.x - targetPoint.transform.position.x) + Mathf.Abs(tr.position.z - targetPoint.transform.position.z) < 8)
                {
                    // Set the next point on the target node as the current target
                    if (target == targetPoint)
                    {
                        // Within 8 units (x and z Manhattan), a point equal to target is the end
                        // of the route, not a step along it. Path mode then takes the next set of
                        // options.
                        if (vp.ckPtTriggerPursuit == null)
                        {
                            if (targetsWayPointPath.Length >= targetWaypointReachedIndex + 1)
                            {
                                if (targetsWayPointPath[targetWaypointReachedIndex].pointOptions.Length > 0)
                                {
                                    target = targetsWayPointPath[targetWaypointReachedIndex].pointOptions[Random.Range(0, targetsWayPointPath[targetWaypointReachedIndex].pointOptions.Length)];
                                }
                                targetPoint = null;
                                targetWaypointReachedIndex++;
                            }
                            else
                            {
                                // The game ends once every set in targetsWayPointPath has been
                                // used.
                                GameManager.instance.GameOver(true);
                            }
                        }
                        else
                        {
                            var nextRandPoint = Random.Range(0, target.surroundingPoints.Length);
                            if (target.surroundingPoints[nextRandPoint] != endlessTargetPrev1 && target.surroundingPoints[nextRandPoint] != endlessTargetPrev2)
                            {
                                targetPoint = target.surroundingPoints[nextRandPoint];
                            }
                            else
                            {
                                for (int i = 0; i < target.surroundingPoints.Length; i++)
                                {
                                    if (i == 0)
                                    {
                                        targetPoint = target.surroundingPoints[0];
                                    }
                                    if (target.surroundingPoints[i] != endlessTargetPrev1 && target.surroundingPoints[i] != endlessTargetPrev2)
                                    {
                                        targetPoint = target.surroundingPoints[i];
                                        break;
                                    }
                                }
                            }
                            endlessTargetPrev2 = endlessTargetPrev1;
                            endlessTargetPrev1 = target;
                            target = targetPoint;
                        }
                    }
                    else
                    {
                        if (vp.ckPtTriggerPursuit == null)
                        {
                            // Follows the childPoint links left by the last search. A null here
                            // means the chain ended, handled just below.
                            targetPoint = targetPoint.childPoint;
                        }
                        else
                        {
                            var nextRandPoint = Random.Range(0, target.surroundingPoints.Length);
                            if (target.surroundingPoints[nextRandPoint] != endlessTargetPrev1 && target.surroundingPoints[nextRandPoint] != endlessTargetPrev2)
                            {
                                targetPoint = target.surroundingPoints[nextRandPoint];
                            }
                            else
                            {
                                for (int i = 0; i < target.surroundingPoints.Length; i++)
                                {
                                    if (i == 0)
                                    {
                                        targetPoint = target.surroundingPoints[0];
                                    }
                                    if (target.surroundingPoints[i] != endlessTargetPrev1 && target.surroundingPoints[i] != endlessTargetPrev2)
                                    {
                                        targetPoint = target.surroundingPoints[i];
                                        break;
                                    }
                                }
                            }
                            endlessTargetPrev2 = endlessTargetPrev1;
                            endlessTargetPrev1 = target;
                            target = targetPoint;
                        }
                        if (targetPoint == null)
                        {
                            vp.targetSpeed = 0;
                            return;
                        }
                        targetSET = true;
                    }
                }
                else // Recalculate the path if the view to the target point is blocked
                {
                    // The search reruns when something on viewBlockMask lies between car and
                    // point. While that lasts beyond 8 units it reruns every frame, each pass
                    // visiting every waypoint.
                    if (Physics.Linecast(tr.position, targetPoint.transform.position, viewBlockMask))
                    {
                        getNextTargetPoint();
                        targetSET = true;
                    }
                }


                //////////////////sharp turns below
                if (targetPoint != null && !vp.STOP_ACCELERATION && vp.startCounter <= 0)
                {
                    // Get the direction to our target
                    var toOther = targetPoint.transform.position - tr.position;
                    toOther.y = 0;

                    // dot < 0.95 means more than about 18 degrees off the line, so a point 30
                    // degrees aside (0.87) or behind halves targetSpeed.
                    if (Vector3.Dot(toOther.normalized, tr.forward) < 0.95f && vp.pursuitCarSpeedIncreaseCounter <= 0)
                    {
                        vp.targetSpeed = vp.maxSpeed / 2;
                    }
                }
            }

            if (targetPoint != null)
            {
                // The collision and trigger handlers use this point to choose which way to turn.
                vp.targetPointChase = targetPoint.transform.position;
            }

            // Hold the start counter while acceleration is stopped
            if (vp.STOP_ACCELERATION)
            {
                // While stopped the counter is held at 20. After release it drops one per frame,
                // so the turn slowdowns wait 20 frames.
                vp.startCounter = 20; //set counter
                if (vp.startCounter > 20)
                {
                    vp.startCounter = 20;
                }
            }
            else
            {
                vp.startCounter--; //countdown
                if (vp.startCounter < 0)
                {
                    vp.startCounter = 0;
                }
            }

            // speed is restored to its Start value every frame.
            speed = initialSpeed;



        }
    }


    // Reset the vehicle when it is stuck
    IEnumerator ReverseReset()
    {
        reverseAttempts = 0;
        reverseTime = 0;
        stoppedTime = 0;

        yield return new WaitForFixedUpdate();
        if (Mathf.Abs(tr.position.x - targetPoint.transform.position.x) + Mathf.Abs(tr.position.z - targetPoint.transform.position.z) > 50)
        {
        }

    }

    // A coroutine for for resting rotation of a flipped vehicle over time to prevent instant reset
    IEnumerator ResetRotation()
    {
        // Waits one physics step before touching the body.
        yield return new WaitForFixedUpdate();
        tr.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        // After the rotation reset, local up equals world up, so this lifts the car 1 unit
        // straight up. Swapping the two lines would lift along the tilted axis.
        tr.Translate(Vector3.up);
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
    }

    // Initializes the target based on initial target a vehicle has when the script starts
    public void InitializeTarget()
    {
        if (target)
        {
            // Cache the vehicle waypoint if there is one and it's speed midpoint
            targetWaypoint = target.GetComponent<VehicleWaypoint>();
            if (targetWaypoint)
            {
                prevSpeed = targetWaypoint.speed;
            }
        }
    }

    // Calculates the shortest route to a dest node from a certain position
    public void getNextTargetPoint()
    {        
        //reference the destination waypoint
        VehicleWaypoint destination = target;
        //reference the nearest waypoint to the starting position
        VehicleWaypoint start = getNearestPoint(tr.position);
        //reset the gcost for all the waypoints to a non processed value
        for (int i = 0; i < AllWayPoints.allWPStatic.Length; i++)
        {
            // All search state is wiped first; -1 costs and sorted false mark points unvisited.
            // This must run before start.gCost is set.
            AllWayPoints.allWPStatic[i].gCost = -1;
            AllWayPoints.allWPStatic[i].hCost = -1;
            AllWayPoints.allWPStatic[i].sorted = false;
        }
        //the gcost for the destination to 0 // because the destination is the start // and then use the a* pathfinding alg to fing the shortest path from the node to the destination
        destination.hCost = 0;
        start.gCost = 0;
        for (int i = 0; i < AllWayPoints.allWPStatic.Length; i++)
        {
            AllWayPoints.allWPStatic[i].hCost = hCost(AllWayPoints.allWPStatic[i], destination);
            // Clearing the links drops the previous path, so childPoint chains hold only for the
            // latest search.
            AllWayPoints.allWPStatic[i].parentPoint = null;
            AllWayPoints.allWPStatic[i].childPoint = null;//resetting the parent point and the child elements
        }

        // If start is the destination, its hCost is 0 and start itself is returned.
        targetPoint = getShortestPath(start, start); //getting the next possible waypoint based on a* algorithm/
    }

    // Finds the shortest path to a node with gCost and hCost
    public VehicleWaypoint getShortestPath(VehicleWaypoint a, VehicleWaypoint parent)
    {
        // Depth-first search: marks a visited, scores its neighbours and descends into the
        // cheapest. On return, a.hCost is the cost to the destination through that child and
        // a.childPoint is the child. Recursion goes one level per waypoint on the path.
        a.sorted = true;//set the processed value to true
        if (a.hCost == 0)//if the hcost is 0 means the node is the destination node and return
            return a;

        for (int i = 0; i < a.surroundingPoints.Length; i++)//traverse through all the connected nodes
        {
            // A null entry ends the neighbour list, and later entries are ignored.
            if (a.surroundingPoints[i] == null)//break if there is no surrounding nodes
                break;

            // An unclaimed, unvisited neighbour gets gCost = a.gCost + edge length and is claimed
            // by a.
            if (a.surroundingPoints[i].parentPoint == null && !a.surroundingPoints[i].sorted)//if the gcost and if it is already processed
            {
                a.surroundingPoints[i].gCost = a.gCost + hCost(a, a.surroundingPoints[i]);// calcualte the gcost for the current node to a new connected node// as we say the h cost as the estimate from current node to destination node//it is the cost to traveling obv
                a.surroundingPoints[i].parentPoint = a;
            }
            else if (a.parentPoint != a.surroundingPoints[i] && a.surroundingPoints[i].gCost > a.gCost + hCost(a, a.surroundingPoints[i]))//if the parent and the surrounding node are not same and if both nodes arent same
            {
                // An already claimed neighbour moves to a when the route through a is cheaper,
                // except for a's own parent.
                a.surroundingPoints[i].gCost = a.gCost + hCost(a, a.surroundingPoints[i]);// calcualte the gcost for the current node to a new connected node// as we say the h cost as the estimate from current node to destination node//it is the cost to traveling obv
                a.surroundingPoints[i].parentPoint = a;//set the parent node of the node
            }
        }

        VehicleWaypoint minimumGCostNode = null;//keep track of node with lowest gcost
        VehicleWaypoint lowestCostNode = null;//sometimes // now both nodes are mini // pich any node coz shortest path is shortest for both nodes
        // Repeats until the cheapest child is still cheapest after its own search has raised its
        // hCost. Visited children are not searched again.
        do
        {
            for (int i = 0; i < a.surroundingPoints.Length; i++)
            {
                if (a.surroundingPoints[i] == null)
                    break;

                // Only neighbours claimed by a are candidates.
                if (a != a.surroundingPoints[i].parentPoint)//if the parent is not the same as the node
                    continue;

                if (minimumGCostNode == null)//minmum g cost is null which means we found it for the first time
                {
                    minimumGCostNode = a.surroundingPoints[i];
                    lowestCostNode = a.surroundingPoints[i];
                }

                // Ranked by gCost + hCost, and on a tie the earlier neighbour wins.
                if (a.surroundingPoints[i].gCost + a.surroundingPoints[i].hCost < minimumGCostNode.gCost + minimumGCostNode.hCost)//if the g cost of the node plus the h cost is less than the proviousely found node gcost the it is the lowest cost node found
                {
                    minimumGCostNode = a.surroundingPoints[i];
                }
            }

            if (minimumGCostNode == null)//if there is noooooo minumum gcost we found // then the node is not connected to the destination and the gcost is 0bv// set max gcost to the node
            {
                // Dead end: the huge hCost makes the caller rank this node last. a itself is
                // returned.
                a.hCost = 9999999f;
                return a;
            }
            if (!minimumGCostNode.sorted)
            {
                // Descending replaces the child's heuristic hCost with its searched cost, which
                // can change the ranking.
                getShortestPath (minimumGCostNode, a);
            }
            lowestCostNode = minimumGCostNode;
            for (int i = 0; i < a.surroundingPoints.Length; i++)
            {
                if (a.surroundingPoints[i] == null)
                    break;
                if (a != a.surroundingPoints[i].parentPoint)
                    continue;

                if (a.surroundingPoints[i].gCost + a.surroundingPoints[i].hCost < lowestCostNode.gCost + lowestCostNode.hCost)
                {
                    lowestCostNode = a.surroundingPoints[i];
                }
            }
        }
        while (minimumGCostNode != lowestCostNode); //this has to loop until all the same gcost nodes are traveresed or here we are doing it only twice for the sake of performance
        // A child 4 units away with a remaining cost of 10 gives a.hCost = 14.
        a.hCost = hCost(a, lowestCostNode) + lowestCostNode.hCost;//the estimate of hcost from the node to the destination is the shortest hcost found + the distance from the current node to child node
        a.childPoint = lowestCostNode;
        return lowestCostNode;
    }

    //calculate the h cost between two nodes lines
    public static float hCost(VehicleWaypoint a, VehicleWaypoint b)
    {
        // Manhattan distance on x and z, with height ignored: (0, 2, 0) to (3, 9, -4) gives 3 + 4
        // = 7.
        return Mathf.Abs(a.transform.position.x - b.transform.position.x) + Mathf.Abs(a.transform.position.z - b.transform.position.z);
    }

    //find the nearest waypoint to the position
    public VehicleWaypoint getNearestPoint(Vector3 position)
    {
        // An empty waypoint list returns null. On a tie the lower index stays, because the test is
        // strict.
        float dist = 0;
        VehicleWaypoint near = null;
        for (int i = 0; i < AllWayPoints.allWPStatic.Length; i++)
        {
            if (i == 0)
            {
                near = AllWayPoints.allWPStatic[i];
                dist = Mathf.Abs(position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[i].transform.position.z);
            }
            else if (dist > Mathf.Abs(position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[i].transform.position.z))
            {
                near = AllWayPoints.allWPStatic[i];
                dist = Mathf.Abs(position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[i].transform.position.z);
            }
        }
        return near;
    }

    //find the list of nearest waypoints to the position
    public VehicleWaypoint[] getNearestPointList(Vector3 position)
    {
        // Keeps the ten nearest waypoints in ascending distance. Slots stay null when fewer than
        // ten exist.
        float[] dist = { 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f };
        int cap = 10; //length of record to track
        VehicleWaypoint[] posList = new VehicleWaypoint[10];
        for (int i = 0; i < AllWayPoints.allWPStatic.Length; i++)
        {
            float value = Mathf.Abs(position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[i].transform.position.z);
            if (dist[cap - 1] > value)
            {
                int j = cap - 1;
                // j ends as the lowest slot whose distance exceeds the new one, so equal distances
                // keep their earlier order.
                for (int k = (cap - 2); k >= 0; k--)
                {
                    if (dist[k] > value)
                    {
                        j = k;
                    }
                }
                // Later entries shift down one slot and the tenth falls off.
                for (int k = cap - 1; k > j; k--)
                {
                    posList[k] = posList[k - 1];
                    dist[k] = dist[k - 1];
                }
                posList[j] = AllWayPoints.allWPStatic[i];
                dist[j] = Mathf.Abs(position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs(position.z - AllWayPoints.allWPStatic[i].transform.position.z);
            }
        }
        return posList;
    }

    private void ResetCar()
    {
        // Makes three hops with the same no-repeat rule as Update and places the car on the second
        // hop's point; the third hop becomes the next target. Needs target set and a neighbour at
        // every point visited.
        var nextRandPoint = Random.Range(0, target.surroundingPoints.Length);
        if (target.surroundingPoints[nextRandPoint] != endlessTargetPrev1 && target.surroundingPoints[nextRandPoint] != endlessTargetPrev2)
        {
            targetPoint = target.surroundingPoints[nextRandPoint];
        }
        else
        {
            for (int i = 0; i < target.surroundingPoints.Length; i++)
            {
                if (i == 0)
                {
                    targetPoint = target.surroundingPoints[0];
                }
                if (target.surroundingPoints[i] != endlessTargetPrev1 && target.surroundingPoints[i] != endlessTargetPrev2)
                {
                    targetPoint = target.surroundingPoints[i];
                    break;
                }
            }
        }
        endlessTargetPrev2 = endlessTargetPrev1;
        endlessTargetPrev1 = target;
        target = targetPoint;

        nextRandPoint = Random.Range(0, target.surroundingPoints.Length);
        if (target.surroundingPoints[nextRandPoint] != endlessTargetPrev1 && target.surroundingPoints[nextRandPoint] != endlessTargetPrev2)
        {
            targetPoint = target.surroundingPoints[nextRandPoint];
        }
        else
        {
            for (int i = 0; i < target.surroundingPoints.Length; i++)
            {
                if (i == 0)
                {
                    targetPoint = target.surroundingPoints[0];
                }
                if (target.surroundingPoints[i] != endlessTargetPrev1 && target.surroundingPoints[i] != endlessTargetPrev2)
                {
                    targetPoint = target.surroundingPoints[i];
                    break;
                }
            }
        }
        endlessTargetPrev2 = endlessTargetPrev1;
        endlessTargetPrev1 = target;
        target = targetPoint;

        // Only position changes here; rotation and velocity are kept.
        vp.transform.position = target.transform.position;

        nextRandPoint = Random.Range(0, target.surroundingPoints.Length);
        if (target.surroundingPoints[nextRandPoint] != endlessTargetPrev1 && target.surroundingPoints[nextRandPoint] != endlessTargetPrev2)
        {
            targetPoint = target.surroundingPoints[nextRandPoint];
        }
        else
        {
            for (int i = 0; i < target.surroundingPoints.Length; i++)
            {
                if (i == 0)
                {
                    targetPoint = target.surroundingPoints[0];
                }
                if (target.surroundingPoints[i] != endlessTargetPrev1 && target.surroundingPoints[i] != endlessTargetPrev2)
                {
                    targetPoint = target.surroundingPoints[i];
                    break;
                }
            }
        }
        endlessTargetPrev2 = endlessTargetPrev1;
        endlessTargetPrev1 = target;
        target = targetPoint;

        // Returns the car to a driving state and grants extra time through GameTimer.
        vp.healthPursuitCar = 2;
        vp.accleration = 0.5f;
        vp.hitCounter = 0;
        vp.STOP_ACCELERATION = false;
        vp.carExploded = false;

        GameTimer.instance.AddExtraTimePursuit();
    }



}
