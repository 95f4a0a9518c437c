/*
 * Rotates this object with the mouse while the left button is held and no button is hovered,
 * locking and hiding the cursor during the drag.
 */
using UnityEngine;

public class ControlCam : MonoBehaviour
{
    public float speedH = 2.0f;
    public float speedV = 2.0f;

    public float yaw = 0.0f;
    public float pitch = 0.0f;

    public float sensitivity = 10.0f;

    public bool HoveringOverButton = false;
    private bool transitioningToFreeLook = false;

    // Start is called before the first frame update
    void Start()
    {
        yaw = transform.eulerAngles.y;
        pitch = transform.eulerAngles.x;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0) && !HoveringOverButton)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;

            yaw += speedH * Input.GetAxis("Mouse X");
            pitch -= speedV * Input.GetAxis("Mouse Y");

            transform.eulerAngles = new Vector3(pitch, yaw, 0.0f);
        } else
        {
            // Re-reading the angles on every idle frame keeps yaw and pitch matched to the
            // transform, so a drag starts from the current orientation even if other code rotated
            // it.
            yaw = transform.eulerAngles.y;
            pitch = transform.eulerAngles.x;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

    }

    public void SetHoveringOverButton(bool b)
    {
        HoveringOverButton = b;
    }
}
