using UnityEngine;

/// <summary>
/// Parent of the waypoint network; exposes every waypoint under it for the route searches.
/// </summary>
public class AllWayPoints : MonoBehaviour
{
	public static VehicleWaypoint[] allWPStatic;

	void Awake()
	{
		allWPStatic = GetComponentsInChildren<VehicleWaypoint>();
	}
}
