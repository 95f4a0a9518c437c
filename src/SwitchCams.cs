using UnityEngine;
using UnityEngine.EventSystems;


///<summary>
///Class to switch the active camera to the given camera.
///</summary>
public class SwitchCams : MonoBehaviour {

    //the camera that we are switching too.
    public Camera camToSwitchTo;

    //the current active camera
	public Camera mainCamera;

    public GameObject VisitCameras;

    ///<summary>
    /// Switch the camera by disabling the current active camera and enabling the
    ///camera to switch too.
    ///
    /// Check if we are on the Main Menu, in which case we need to deactive a 
    ///cam that surrounds the castle to make the castle appear.
    ///</summary>
    public void switchCams() { 
        // The main camera must have a parent; under MenuCamCenter the whole rig is deactivated
        // instead of just the camera.
        if (mainCamera.transform.parent.name == "MenuCamCenter") {
            mainCamera.transform.parent.gameObject.SetActive(false);
        }

        else {
            // Outside the menu only the Camera component is disabled; its object and scripts keep
            // running.
            mainCamera.enabled = false;
        }

        camToSwitchTo.enabled = true;
    }

    /// <summary>
    /// Reference a new camera to switch too.
    /// </summary>
    /// <param name="cam">The new camera to switch too.</param>
    public void changeCamToSwitchTo(Camera cam)
    {
        camToSwitchTo = cam;
    }

    /// <summary>
    /// Toggle the given camera to switch too.
    /// </summary>
    /// <param name="enable">Whether the camera is on or off.</param>
    public void toggleCamToSwitchTo(bool enable) {
        // Only the Camera component changes; the object's active state is untouched.
        camToSwitchTo.enabled = enable;
    }

    public void DisableVisitCameras()
    {
        if (VisitCameras != null)
        {
            // Only direct children are checked, and their objects stay active.
            foreach (Transform t in VisitCameras.transform)
            {
                if (t.GetComponent<Camera>() != null)
                {
                    t.GetComponent<Camera>().enabled = false;
                }
                if (t.GetComponent<ControlCam>() != null)
                {
                    t.GetComponent<ControlCam>().enabled = false;
                }
            }
        }
        else
        {
            Debug.Log("No Visit Cameras defined!");
        }
    }

    public void EnableVisitControlCamera()
    {
        // Throws unless camToSwitchTo has a ControlCam component.
        camToSwitchTo.GetComponent<ControlCam>().enabled = true;
    }

    public void DisableVisitControlCamera()
    {
        camToSwitchTo.GetComponent<ControlCam>().enabled = false;
    }

}
