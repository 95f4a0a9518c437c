/*
 * Marks a scene object as a waypoint carrying an integer floor value.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {
    public int floor;
}
