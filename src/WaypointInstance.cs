/*
 * Holds a wait time set in the Inspector and reports the current world position.
 */
using UnityEngine;

public class WaypointInstance : MonoBehaviour
{
    [field: SerializeField] public float WaitAtWaypoint { get; private set; } 

    public Vector3 Position { get { return transform.position; } }
}
