/*
 * Keeps a 3D arrow floating near the top centre of the player's view and turns it toward
 * currentObjective. Every frame it replaces that objective with the nearest waypoint under the
 * child group for currentFloor (1 to 3) of the Waypoints object. Scripts_SwitchMinimap changes
 * currentFloor and asks for a new waypoint when the player changes floors.
 */
using UnityEngine;

public class ObjectiveArrow : MonoBehaviour
{
    public GameObject player;
    public Camera playerCamera;

    public GameObject currentObjective;

    public GameObject path;

    public Transform waypoints;

    public int currentFloor;
    public int objectiveCurrentFloor;

    void Start()
    {
        waypoints = GameObject.Find("Waypoints").transform;
        findNextWaypoint();
    }

    void Update()
    {
        if (player != null)
        {
            if (currentObjective)
            {
                Vector3 point = currentObjective.transform.position - transform.position;
                point.Normalize();

                // The look rotation uses the reversed direction, so the arrow's back (−z) points
                // at the objective. The turn closes 2 × deltaTime of the gap each frame.
                Quaternion lookRot = Quaternion.LookRotation(-point);

                //Smooth!
                transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, Time.deltaTime * 2);

                // Pins the arrow 1.5 units in front of the camera, centred horizontally and 85% of
                // the way up the view.
                transform.position = playerCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.85f, 1.5f));

            }

            // Runs every frame after the arrow turns, so the target the arrow points at next frame
            // may already be a different waypoint.
            findNextWaypoint();
        }
    }

    public void findNextWaypoint()
    {
        if (currentObjective == null)
        {
            // With no objective there is nothing to replace, so the arrow keeps its last rotation.
            return;
        }

        //Go through all of the checkpoints from the list of the floor we're currently on
        //Get the one that's the closest to our position

        Transform candidate = currentObjective.transform;
        // The search starts at the largest distance, so the first waypoint found always beats it.
        // The current objective is kept only if the floor is not 1 to 3 or its group has no
        // children. Distances are measured from the arrow, not from the player.
        float distance = float.MaxValue;

        switch (currentFloor)
        {
            case 1:
                foreach (Transform waypoint in waypoints.Find("Floor 1 Waypoints").transform)
                {
                    if (waypoint != null)
                    {
                        if (Vector3.Distance(waypoint.transform.position, transform.position) < distance)
                        {
                            distance = Vector3.Distance(waypoint.transform.position, transform.position);
                            candidate = waypoint;
                        }
                    }
                }
                break;

            case 2:
                foreach (Transform waypoint in waypoints.Find("Floor 2 Waypoints").transform)
                {
                    if (waypoint != null)
                    {
                        if (Vector3.Distance(waypoint.transform.position, transform.position) < distance)
                        {
                            distance = Vector3.Distance(waypoint.transform.position, transform.position);
                            candidate = waypoint;
                        }
                    }
                }
                break;

            case 3:
                foreach (Transform waypoint in waypoints.Find("Floor 3 Waypoints").transform)
                {
                    if (waypoint != null)
                    {
                        if (Vector3.Distance(waypoint.transform.position, transform.position) < distance)
                        {
                            distance = Vector3.Distance(waypoint.transform.position, transform.position);
                            candidate = waypoint;
                        }
                    }
                }
                break;

            default:
                break;
        }

        // This may be the objective itself or, in most cases, a waypoint chosen above.
        currentObjective = candidate.gameObject;
    }
}
