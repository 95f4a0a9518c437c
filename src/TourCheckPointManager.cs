using UnityEngine;

/// <summary>
/// Per-checkpoint settings read by TourCameraManager; an empty area name shows no title.
/// </summary>
public class TourCheckPointManager : MonoBehaviour {

    //public to allow us to toggle this option in the editor checkpoints
    public bool move = true;
    public bool turn = true;
    public string presentDayAreaName = string.Empty;
    public string past1729AreaName = string.Empty;
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }
}
