using UnityEngine;

/// <summary>
/// maps holds one object per floor, index = floor - 1. Only the minimap copy follows the player.
/// </summary>
public class Scripts_MapFollowScript : MonoBehaviour
{
    //A whole bunch of e variables, including all floors, and if it's the big map or not
    public GameObject player;
    public GameObject trackerArrow;
    public GameObject[] maps;
    public int currentMap;
    public Texture personTexture;
    public Camera miniMap;

    public bool isMainMap;

    private Rect position;
    private float camDisplacement = 100;
    void Start()
    {
        //Set the minimap to the first floor, and disable all other floors.
        currentMap = 0; 
        for (int i = 0; i < maps.Length; i++)
        {
            if(i == currentMap)
            {
                maps[i].GetComponent<Renderer>().enabled = true;
            }
            else
            {
                maps[i].GetComponent<Renderer>().enabled = false;
            }
        }
    }
    void Update()
    {
        //Move the camera to above the player.
        //Also move the arrow there too.
        if(!isMainMap)
        {
            // Only x and z follow the player; the camera keeps its height.
            Vector3 mapPosition = transform.position;
            mapPosition.x = player.transform.position.x;
            mapPosition.z = player.transform.position.z;
            transform.position = mapPosition;
        }

        Vector3 arrowPosition = trackerArrow.transform.position;
        arrowPosition.x = player.transform.position.x;
        arrowPosition.z = player.transform.position.z;
        trackerArrow.transform.position = arrowPosition;
        // Only the player's heading carries over; x and z rotation are fixed at -180 and 0.
        Vector3 arrowRotation = player.transform.eulerAngles;
        arrowRotation.x = -180;
        arrowRotation.z = 0;
        trackerArrow.transform.eulerAngles = arrowRotation;


        
    }
    /// <summary>
    /// 1-based: currentMap 0 is floor 1.
    /// </summary>
    public int currentFloor()
    {
        //Returns the floor, used in: Scripts_SwitchMinimap
        return currentMap + 1;
    }
    /// <summary>
    /// Takes a 1-based floor; below 1 clamps to the first map. A floor above maps.Length leaves
    /// every map hidden. Each map needs a MeshRenderer.
    /// </summary>
    public void switchMap(int floor)
    {
        //Switch the current floor, used in: Scripts_SwitchMinimap
        currentMap = floor - 1;
        if(currentMap<0)
        {
            currentMap = 0;
        }
        for (int i = 0; i < maps.Length; i++)
        {
            if (i == currentMap)
            {
                maps[i].GetComponent<MeshRenderer>().enabled = true;
            }
            else
            {
                maps[i].GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }
    void OnGUI()
    {
    }
}
