using UnityEngine;
using System.Collections;

public class NewChaseFollowAI : MonoBehaviour
{
	private Vector3	lastTargetSeenPosition = new Vector3(0f,0f,0f);
	Transform tr;
	Rigidbody rb;
	PoliceCarController vp;

    bool nextTargetVisibleStatus = true; 

    [Tooltip("Percentage of maximum speed to drive at")]
    [Range(0, 1)]
    public float speed = 1;					// Percentage based speed. [0-1]

    [Tooltip("Time limit in seconds which the vehicle is stuck before attempting to reverse")]
    public float stopTimeReverse = 1f;		// Time in seconds to wait before reversing on getting stuck.

    [Tooltip("Duration in seconds the vehicle will reverse after getting stuck")]
    public float reverseAttemptTime = 1f;	// Time in seconds for each reverse attempt.

    [Tooltip("How many times the vehicle will attempt reversing before resetting, -1 = no reset")]
    public int resetReverseCount = 1;		// How many reverse attempts before resetting position.

    [Tooltip("Seconds a vehicle will be rolled over before resetting, -1 = no reset")]
    public float rollResetTime = 3f;		// Time in seconds before resetting if vehicle rolls over.

    public Transform target;		// An optional target to seek after. <ex. Player>
    private Transform targetPrev; 	// The previously cached target.
    private Rigidbody targetBody;
    private Vector3 targetPoint;		// Target position.
    private bool targetVisible;	// Target visible in view to seek after flag.
    private bool targetIsWaypoint;	// Target is a waypoint instead of a normal target, used when running a waypoint network.
    private VehicleWaypoint targetWaypoint;	// If target is a waypoint then it will be cached to it's component.

    public float followDistance;	// How close the typical follow AI will position behind the target.
    private bool close;		// How close the follower AI needs to be before following at a slower speed.

    [Tooltip("Mask for which objects can block the view of the target")]
    public LayerMask viewBlockMask;	// Mask for which objects block the view of the target or racing point for the AI.

    private Vector3 dirToTarget;	// Direction to target position normalized.
    private float lookDot;		// Dot product look to target.
    private float steerDot;		// Dot product right to target.

    private float stoppedTime;	// Time elapsed since the vehicle is stuck.
    private float reverseTime;	// Time elapsed in seconds for each reverse attempt.
    private int reverseAttempts;	// Track the actual reverse reset attempts.
    private float rolledOverTime;	// Time since vehicle rolled over.

    private float initialSpeed;	// The initial speed to track original input.
    private float prevSpeed;	// The previous speed of a waypoint to determine a braking point.
    private float brakeTime;	// The length of time in seconds to simulate braking to a waypoint with a lower speed setting.
    
    private bool targetSET;		// If the next targetPoint must be set at the start in Update method.

	private bool lastTargetSeen = false;
	private int lastSeenCounter = 0;

   void Start () 
	{
		tr = transform;
		rb = GetComponent<Rigidbody>();

		vp = GetComponent<PoliceCarController>();

		initialSpeed = speed;

		targetPoint = tr.transform.position;

		counterToCheckheroCarStatus = 0;

		InitializeTarget();
	}

	private bool heroCarSeenStatus = false; 
	private int counterToCheckheroCarStatus = 0;
	private float prevDistance = 0f;

    private VehicleWaypoint[] nearestPointHPList = new VehicleWaypoint[10];
	private VehicleWaypoint[] nearestPointPPList = new VehicleWaypoint[10];

	private int justLiketat;
	void Update () 
	{
		// With deltaTime zero, the LookRotation input below would be a zero vector.
		if (Time.deltaTime == 0)
			return;
		
		if (target) 
		{
            // Target needs to be updated independent from it's source vehicle.
            if (target != targetPrev) 
            {
                InitializeTarget();
            }

            targetPrev = target; // Cache the target.
			
            targetIsWaypoint = false; // Target is normal.

			// Check the view of the target to chase.
			if(counterToCheckheroCarStatus%10 == 0) {
				targetVisible = !Physics.Linecast (tr.position, target.position, viewBlockMask);
				heroCarSeenStatus = targetVisible;
			}
            
			if (!vp.STOP_ACCELERATION && !vp.heroCarNearBy) {
					vp.targetSpeed = vp.maxSpeed;
			}
			if (heroCarSeenStatus || targetIsWaypoint || (!heroCarSeenStatus && lastTargetSeen) ) // Only chase it if visible. <optional>
			{
				switch (vp.hitPosition) {
				case 0:
					// hitPosition 0–3 picks a side, front or back offset. Each aims one second of
					// target velocity ahead. Example: at 10 units/s, case 2 aims 11 units ahead of
					// the target.
					targetPoint = targetBody ? target.position + target.right.normalized*0.5f + targetBody.velocity*1f : target.position;
					break;
				case 1:
					targetPoint = targetBody ? target.position - target.right.normalized*0.5f + targetBody.velocity*1f : target.position;
					break;
				case 2:
					targetPoint = targetBody ? target.position + target.forward.normalized*1f + targetBody.velocity*1f : target.position;
					break;
				case 3:
					targetPoint = targetBody ? target.position - target.forward.normalized*1f + targetBody.velocity*1f : target.position;
					break;
				default:
					targetPoint = targetBody ? target.position + targetBody.velocity*0.5f : target.position;
					break;
				}
					
                targetSET = false;

				// Out of sight with a memory left: aim at the last seen position. Give up once
				// within 5 units (x+z) or when the countdown ends.
				if ((!heroCarSeenStatus && lastTargetSeen) ) {
					targetPoint = lastTargetSeenPosition;
					lastSeenCounter--;

					if(	  Mathf.Abs (tr.position.x - targetPoint.x) + Mathf.Abs (tr.position.z - targetPoint.z) < 5
						|| lastSeenCounter <= 0) lastTargetSeen = false;
				}	

				// Runs after the override above, so while the target is visible the memory is
				// refreshed every update.
				if (heroCarSeenStatus) {
					lastTargetSeenPosition = target.position;
					lastTargetSeen = true;
					// 60*40 = 2400 updates, about 40 seconds at 60 frames per second.
					lastSeenCounter = 60*40;
				}


				if(!vp.STOP_ACCELERATION && vp.startCounter <= 0) {
					// Rotate towards target
					Vector3 targetDirection = targetPoint - tr.transform.position;
					targetDirection.y = 0f;
					// Only the direction of the LookRotation input matters. The turn rate scales
					// with the current speed fraction: at half speed and 60 fps, t ≈ 1/60*5*0.5 ≈
					// 0.04.
					tr.rotation = Quaternion.Slerp (tr.rotation, Quaternion.LookRotation(targetDirection.normalized * Time.deltaTime, GlobalControl.worldUpDir), Time.deltaTime*5f*(vp.currentSpeed/vp.maxSpeed));
					// Headings within about 26° of straight ahead keep full speed. Anything
					// wider, up to straight behind, is halved.
					if (Vector3.Dot (targetDirection.normalized, tr.forward) < 0.9f && !vp.heroCarNearBy) {
						vp.targetSpeed = vp.maxSpeed / 2f;
					}
				}
				
				Vector3 direction = tr.position - targetPoint;
				float distancei = direction.sqrMagnitude;
				float distance = (tr.position - target.position).sqrMagnitude;
				// Both sides are squared distances. At a target speed of 20 the limit is 1600,
				// about 40 units; a stationary target, or one without a rigidbody, gives 600, about
				// 24.5 units.
				float targetBodySpeed = targetBody ? targetBody.velocity.magnitude : 0f;
				if ( distancei < 1000 * targetBodySpeed/20f + 600 || distance < 1000 * targetBodySpeed/20f + 600 ) {
					distance = (tr.position - target.position).sqrMagnitude;
					// True when this car sits within about 18° of the target's forward axis, i.e.
					// in its path.
					if (Vector3.Dot(target.root.forward, (tr.position - target.position).normalized) > 0.95f) {
						vp.targetSpeed = 0f;
						vp.heroCarNearBy = true;
					} else {
						vp.heroCarNearBy = false;
					}
					prevDistance = distance;
				} else {
					vp.heroCarNearBy = false;
				}
			} else {
				vp.heroCarNearBy = false;

				if(	Mathf.Abs (tr.position.x - targetPoint.x) + Mathf.Abs (tr.position.z - targetPoint.z) < 5) {
					getNextTargetPoint();
                    targetSET = true;
					nextTargetVisibleStatus = true;
				} else {
					if (counterToCheckheroCarStatus%10 == 0) nextTargetVisibleStatus = !Physics.Linecast (tr.position, targetPoint, viewBlockMask);
					if ( !nextTargetVisibleStatus ) {
						getNextTargetPoint();
						targetSET = true;
						nextTargetVisibleStatus = true;
					}
				}

				if(!vp.STOP_ACCELERATION && vp.startCounter <= 0) {
					// Rotate towards target
					Vector3 targetDirection = targetPoint - tr.transform.position;
					targetDirection.y = 0f;
					// The extra 0.01 lets a stopped car still turn slowly toward a waypoint.
					tr.rotation = Quaternion.Slerp (tr.rotation, Quaternion.LookRotation(targetDirection.normalized * Time.deltaTime, GlobalControl.worldUpDir), Time.deltaTime*5f*(vp.currentSpeed/vp.maxSpeed+0.01f));
					if (Vector3.Dot (targetDirection.normalized, tr.forward) < 0.9f) {
						vp.targetSpeed = vp.maxSpeed / 2f;
					}
				}
			}

			vp.targetPointChase = targetPoint;

			// startCounter is held at 20 while acceleration is stopped. Afterwards it counts down
			// to 0, and steering waits for 0.
			if(vp.STOP_ACCELERATION)
			{
				vp.startCounter = 20;
				if (vp.startCounter > 20) {
					vp.startCounter = 20;
				}
			}else{
				vp.startCounter--;
				if (vp.startCounter < 0) {
					vp.startCounter = 0;
				}
			}

			if (targetIsWaypoint) 
			{
				if ((tr.position - target.position).sqrMagnitude <= targetWaypoint.radius * targetWaypoint.radius) 
				{
					target = targetWaypoint.nextPoint.transform;
					targetWaypoint = targetWaypoint.nextPoint;
					prevSpeed = speed;
					speed = Mathf.Clamp01 (targetWaypoint.speed * initialSpeed);
					// Example: speed dropping from 1.0 to 0.5 gives brakeTime 2. Ratios of 1 or
					// less, meaning no slowdown, give 0.
					brakeTime = prevSpeed / speed;
					if (brakeTime <= 1)
						brakeTime = 0;
				}
			} 
			else 
			{
				speed = initialSpeed;
			}

            // Use pow curves to smoothing motion for small to large turning in relation to dot product values.
            if( target ) vp.steer = Mathf.Abs(F.PowNatural(steerDot,
                (tr.position - target.position).sqrMagnitude > 20 ? 1 : 2)) *
                Mathf.Sign(steerDot);
        }
	}
		
	IEnumerator ReverseReset() 
	{
		// After a lapsed stuck time or an attempt has lapsed, reset reverse time and stuck time and attempts.
		reverseAttempts = 0;
		reverseTime = 0;
		stoppedTime = 0;
		yield return new WaitForFixedUpdate();
	}
		
	IEnumerator ResetRotation() 
	{
		// Add a delay to the rotational reset in case the vehicle flips at high speed.
		yield return new WaitForFixedUpdate();
		// Keep only the yaw, lift by one unit and stop all motion.
		tr.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		tr.Translate(Vector3.up);
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
	}

	public void InitializeTarget()
	{
		if (target){
			// Uses the root so that a child transform as target still finds the vehicle's body.
			targetBody = target.root.GetComponent<Rigidbody>();
			targetWaypoint = target.GetComponent<VehicleWaypoint>();
			vp.target = target;
			if (targetWaypoint)
				prevSpeed = targetWaypoint.speed;
		}
	}

    public void getNextTargetPoint(){
        getNearestPointList(target.position);
		// Take the first of the ten nearest waypoints (fewer when fewer exist) with a clear line to
		// the target. If none is clear, the nearest one is used.
		VehicleWaypoint wayPointCar1 = nearestPointHPList.Length>0?nearestPointHPList[0]:null;
		for (int x = 0; x < nearestPointHPList.Length && nearestPointHPList[x] != null; x++) {
			if(!Physics.Linecast (target.position, nearestPointHPList[x].transform.position, viewBlockMask)){
				wayPointCar1 = nearestPointHPList[x];
				break;
			}
		}
		getNearestPointList1(tr.position);
		VehicleWaypoint wayPointCar2 = nearestPointPPList.Length>0?nearestPointPPList[0]:null;
		for (int x = 0; x < nearestPointPPList.Length && nearestPointPPList[x] != null; x++) {
			if(!Physics.Linecast (tr.position, nearestPointPPList[x].transform.position, viewBlockMask)){
				wayPointCar2 = nearestPointPPList[x];
				break;
			}
		}
		// On the first call for a leg, the car drives to its own nearby waypoint before any route
		// is searched, as long as that waypoint is more than 5 units away.
		if(!targetSET){
			if (Mathf.Abs (tr.position.x - wayPointCar2.transform.position.x) + Mathf.Abs (tr.position.z - wayPointCar2.transform.position.z) > 5) {
				targetPoint = wayPointCar2.transform.position;
				return;
			}
	    }
		// Reset every waypoint before a new search, since the search stores its state on the
		// shared waypoint objects.
		for (int i = 0; i < AllWayPoints.allWPStatic.Length; i++) {
			AllWayPoints.allWPStatic[i].gCost = -1;
			AllWayPoints.allWPStatic[i].hCost = -1;
			AllWayPoints.allWPStatic[i].sorted = false;
		}
		wayPointCar1.hCost = 0;
		wayPointCar2.gCost = 0;
		for (int i = 0; i < AllWayPoints.allWPStatic.Length; i++) {
			// hCost of every point is its x/z Manhattan distance to the target-side waypoint. That
			// waypoint's distance to itself is 0, which is what stops the search.
			AllWayPoints.allWPStatic[i].hCost = hCost(AllWayPoints.allWPStatic[i], wayPointCar1);
			AllWayPoints.allWPStatic[i].parentPoint = null;
		}
		targetPoint =  getShortestPath(wayPointCar2, wayPointCar2).transform.position;
    }

	/// <summary>
	/// Best-first search, recursing from the start point. It first relaxes the gCost of each
	/// neighbour, then keeps descending into the neighbour (parented to a) with the lowest gCost +
	/// hCost until that choice stops changing. Each recursion rewrites the child's hCost to the
	/// cost found beyond it, so the choice can change. The return value is the neighbour of a to
	/// drive to next, or a itself when a is the goal (hCost 0).
	/// </summary>
	public VehicleWaypoint getShortestPath(VehicleWaypoint a, VehicleWaypoint parent){
		a.sorted = true;

		if (a.hCost == 0) {
			return a;
		}
			
		for(int i=0;i<a.surroundingPoints.Length; i++){
			// surroundingPoints is read as packed: the first null entry ends the list.
			if(a.surroundingPoints[i] == null) break;
			if (a.surroundingPoints[i].parentPoint == null && a.surroundingPoints[i].sorted == false) {
				a.surroundingPoints[i].gCost = a.gCost + hCost(a, a.surroundingPoints[i]);
				a.surroundingPoints[i].parentPoint = a;
			}else if (a.parentPoint != a.surroundingPoints[i] && a.surroundingPoints[i].gCost > a.gCost + hCost(a, a.surroundingPoints[i])){
				a.surroundingPoints[i].gCost = a.gCost + hCost(a, a.surroundingPoints[i]);
				a.surroundingPoints[i].parentPoint = a;
			}
		}

		VehicleWaypoint minNode = null;
		VehicleWaypoint minNode2 = null;
		do {
			for (int i = 0; i < a.surroundingPoints.Length; i++) {
				if(a.surroundingPoints[i] == null) break;
				if (a != a.surroundingPoints[i].parentPoint)
					continue;
				if (minNode == null) {
					minNode = a.surroundingPoints[i];
					minNode2 = a.surroundingPoints[i];
				}
				if (a.surroundingPoints[i].gCost + a.surroundingPoints[i].hCost < minNode.gCost + minNode.hCost) {
					minNode = a.surroundingPoints[i];
				}
			}

			// No neighbour is parented to a, so a is a dead end. Its huge hCost ranks it last when
			// its parent compares children.
			if (minNode == null) {
				a.hCost = 9999999;
				return a;
			}

			if (!minNode.sorted)
				getShortestPath(minNode, a);

			minNode2 = minNode;
			for (int i = 0; i < a.surroundingPoints.Length; i++) {
				if(a.surroundingPoints[i] == null) break;
				if (a != a.surroundingPoints[i].parentPoint)
					continue;
				if (a.surroundingPoints[i].gCost + a.surroundingPoints[i].hCost < minNode2.gCost + minNode2.hCost) {
					minNode2 = a.surroundingPoints[i];
				}
			}
		} while (minNode != minNode2);

		a.hCost = hCost(a, minNode2) + minNode2.hCost;
		return minNode2;
	}

	/// <summary>
	/// Manhattan distance in x and z; height is ignored. Example: (0,0,0) to (3,5,-4) gives 7.
	/// </summary>
	public static float hCost(VehicleWaypoint a, VehicleWaypoint b){
		return Mathf.Abs(a.transform.position.x - b.transform.position.x) + Mathf.Abs(a.transform.position.z - b.transform.position.z);
	}

	/// <summary>
	/// Returns null for an empty waypoint set. On ties the earlier waypoint is kept.
	/// </summary>
	public VehicleWaypoint getNearestPoint(Vector3 position){
		float magnitudeRelPos = 0f;
		VehicleWaypoint wayPointCar = null;
		for (int i = 0; i < AllWayPoints.allWPStatic.Length; i++) {
			if (i == 0) {
				wayPointCar = AllWayPoints.allWPStatic[i];
				magnitudeRelPos = Mathf.Abs (position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs (position.z - AllWayPoints.allWPStatic[i].transform.position.z);
				continue;
			}
			if (magnitudeRelPos > Mathf.Abs (position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs (position.z - AllWayPoints.allWPStatic[i].transform.position.z)) {
				wayPointCar = AllWayPoints.allWPStatic[i];
				magnitudeRelPos = Mathf.Abs (position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs (position.z - AllWayPoints.allWPStatic[i].transform.position.z);
			}
		}
		return wayPointCar;
	}

	public void getNearestPointList(Vector3 position){
		// Sentinel distances. With fewer than ten waypoints, the unfilled slots of the field
		// buffer keep what an earlier call left there.
		float[] nearestPointList = {9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f};
		int size = 10;
		for (int i = 0; i < AllWayPoints.allWPStatic.Length; i++) {
			float value = Mathf.Abs (position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs (position.z - AllWayPoints.allWPStatic[i].transform.position.z);
			if (nearestPointList[size - 1] > value) {
				int j = size - 1;
				// j ends as the first slot whose distance exceeds value, so equal distances keep
				// the earlier entry ahead. Example: [2,5,9,…] with value 5 gives j=2.
				for (int k = size - 2; k >= 0; k--) {
					if (nearestPointList[k] > value) {
						j = k;
					}
				}
				for (int k = size - 1; k > j; k--) {
					nearestPointHPList[k] = nearestPointHPList[k-1];
					nearestPointList[k] = nearestPointList[k-1];
				}
				nearestPointHPList[j] = AllWayPoints.allWPStatic[i];
				nearestPointList[j] = Mathf.Abs (position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs (position.z - AllWayPoints.allWPStatic[i].transform.position.z);
			}
		}
	}
	public void getNearestPointList1(Vector3 position){
		float[] nearestPointList = {9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f, 9999999f};
		int size = 10;
		for (int i = 0; i < AllWayPoints.allWPStatic.Length; i++) {
			float value = Mathf.Abs (position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs (position.z - AllWayPoints.allWPStatic[i].transform.position.z);
			if (nearestPointList[size - 1] > value) {
				int j = size - 1;
				for (int k = size - 2; k >= 0; k--) {
					if (nearestPointList[k] > value) {
						j = k;
					}
				}
				for (int k = size - 1; k > j; k--) {
					nearestPointPPList[k] = nearestPointPPList[k-1];
					nearestPointList[k] = nearestPointList[k-1];
				}
				nearestPointPPList[j] = AllWayPoints.allWPStatic[i];
				nearestPointList[j] = Mathf.Abs (position.x - AllWayPoints.allWPStatic[i].transform.position.x) + Mathf.Abs (position.z - AllWayPoints.allWPStatic[i].transform.position.z);
			}
		}
	}
}
