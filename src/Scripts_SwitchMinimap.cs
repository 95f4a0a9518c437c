/*
 * Keeps two Scripts_MapFollowScript map cameras, the minimap and the main map, on the same floor.
 * It is driven by floor buttons and by trigger volumes. The button methods step mapToSwitch within
 * 1 to 3. A trigger switches to its toFloor when the player enters it and the minimap shows
 * another floor; it also gives that floor to ObjectiveArrow.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scripts_SwitchMinimap : MonoBehaviour
{
    //Variables
    public GameObject mapCam;
    public GameObject mainMapCam;
    public int toFloor;
    public int mapToSwitch = 1;
    public GameObject objectiveArrow;

    public void increaseFloor()
    {
        // Stops at 3 but still calls switchMap, so pressing at the top floor just redraws floor 3.
        if(mapToSwitch < 3)
        {
            mapToSwitch++;
        }
        mapCam.GetComponent<Scripts_MapFollowScript>().switchMap(mapToSwitch);
        mainMapCam.GetComponent<Scripts_MapFollowScript>().switchMap(mapToSwitch);
    }
    public void decreaseFloor()
    {
        // Stops at 1 in the same way as increaseFloor stops at 3.
        if (mapToSwitch > 1)
        {
            mapToSwitch--;
        }
        mapCam.GetComponent<Scripts_MapFollowScript>().switchMap(mapToSwitch);
        mainMapCam.GetComponent<Scripts_MapFollowScript>().switchMap(mapToSwitch);
    }
    bool checkFloor()
    {
        //The check if we want to even switch anything. It only switches when we enter it.
        return mapCam.GetComponent<Scripts_MapFollowScript>().currentFloor() == toFloor;
    }
    private void OnTriggerEnter(Collider other)
    {
        // The floor test runs before the tag test, and entering on the floor already shown does
        // nothing.
        if (!checkFloor())
        {
            if (other.tag == "Player")
            {
                mapCam.GetComponent<Scripts_MapFollowScript>().switchMap(toFloor);
                mainMapCam.GetComponent<Scripts_MapFollowScript>().switchMap(toFloor);

                Debug.Log("Currently on floor " + toFloor);
                objectiveArrow.GetComponent<ObjectiveArrow>().currentFloor = toFloor;
                // The arrow searches again right away among the new floor's waypoints.
                objectiveArrow.GetComponent<ObjectiveArrow>().findNextWaypoint();
                // Keeps the up and down buttons stepping from the floor just entered.
                mapToSwitch = toFloor;
            }
        }

    }
}
