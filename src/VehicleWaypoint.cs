/*
 * Stores a waypoint's links to other waypoints, its cost values and its inspector settings, and
 * draws editor gizmos for it: a magenta line to the next point, a radius sphere and blue lines to
 * surrounding points.
 */
using UnityEngine;

///<summary>Core waypoint for vehicle pathfinding.</summary>
public class VehicleWaypoint : MonoBehaviour {
    //Core pathfinding variables
    public VehicleWaypoint nextPoint;
    public VehicleWaypoint parentPoint;
    public VehicleWaypoint childPoint;
    public bool sorted;
    /// <summary>
    /// Starts as an empty array rather than null, so the Length check in OnDrawGizmos works without
    /// a null test.
    /// </summary>
    public VehicleWaypoint[] surroundingPoints = new VehicleWaypoint[0];
    public float gCost = -1;
    public float hCost = -1;
    //Player-defined variables
    public float radius = 10f;
    [Tooltip("Percentage of a vehicle's max speed to drive at")]
    [Range(0, 1)]
    public float speed = 1f;

    private void OnDrawGizmos()
    {
        // Unity's bool conversion is false for an unassigned or destroyed waypoint, so a red
        // sphere marks a point with no next point.
        if (nextPoint)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(transform.position, nextPoint.transform.position);
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, radius);
        }
        else
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, radius);
        }
        if(surroundingPoints.Length > 0)
        {
            for(int i = 0; i < surroundingPoints.Length; i++)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(transform.position, surroundingPoints[i].transform.position);
            }
        }
    }
}
