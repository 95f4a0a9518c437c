using UnityEngine;

/// <summary>
/// Each frame casts a 5-unit ray along the main camera's forward, against layer 9 only. Fire1 opens
/// the door in view or toggles the level.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    Camera cam;
    Door lastDoor;
    SceneLoader loader;
    /// <summary>
    /// 1 &lt;&lt; 9 is 512, a mask selecting layer 9 alone.
    /// </summary>
    int interactableLayerMask = 1 << 9;

    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
        loader = GameObject.Find("LoadCanvas").GetComponent<SceneLoader>();
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 5f, interactableLayerMask))
        {
            if (hit.collider.tag == "Door")
            {
                // The Door sits on the parent of the hit collider, so the collider must be a child
                // of the door object.
                Door curDoor = hit.transform.parent.GetComponent<Door>();
                if (curDoor)
                {
                    if (Input.GetButtonDown("Fire1"))
                    {
                        curDoor.interact();
                    }
                    // check to see if we are still looking at the door to change the highlight
                    lastDoor = curDoor;
                }
            }
            else if (hit.collider.tag == "GovDoor")
            {
                if (Input.GetButtonDown("Fire1"))
                {
                    loader.toggleLevel();
                }
            }
        }
    }
}
