/*
 * Pressing O toggles the objective menu and the full map together, with the minimap shown only
 * while they are hidden. The cursor flips from its current lock state rather than from isActive,
 * so the two can fall out of step if other code changes the cursor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectiveMenu : MonoBehaviour
{
    public GameObject menu;
    public GameObject player;
    public GameObject map;
    public GameObject minimap;
    public bool isActive;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            isActive = !isActive;
            menu.SetActive(isActive);
            map.SetActive(isActive);
            minimap.SetActive(!isActive);


            if (Cursor.lockState == CursorLockMode.Locked)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }


    }

}
