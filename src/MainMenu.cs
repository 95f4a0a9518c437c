/*
 * Runs the in-scene start menu. Awake finds its panels, cameras, minimap pieces and the player by
 * name, and the menu then switches between itself and free play. setVisible, setTourVisible and
 * setVisitVisible each set the shared visible flag and flip the menu objects against the play
 * objects. TourEnabled and VisitEnabled record which mode the menu was left for, so Escape in
 * Update can return to that menu. While the menu shows, Update sizes the background, closes the
 * controls overlay and spins the menu camera; otherwise it handles Escape and the minimap toggle.
 * Every frame it passes HoveringOverButton to the main camera's ControlCam.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    private GameObject menuParent;
    private GameObject zoneScroll;
    private GameObject minimapCam;
    private GameObject minimapCamMenu;
    private GameObject minimapBox;
    private GameObject minimapOutline;
    private GameObject menuCamCenter;
    private GameObject objectiveMenu;
    private GameObject buttons;
    private GameObject pauseTourButton;
    private GameObject exploreButtons;
    private GameObject visitButtons;
    private GameObject controls;
    private FirstPersonController player;
    private GameObject tourCamera;
    private Transform playerSpawn;
    private RectTransform background;
    public Camera mainMenuCamera;

    //For start of tour
    public bool visible { get; private set; }
    /// <summary>
    /// Set to true when setTourVisible(false) hides the menu for the tour, and cleared when it
    /// shows it again; Update checks it to choose which menu Escape reopens.
    /// </summary>
    public bool TourEnabled = false;
    /// <summary>
    /// Set the same way by setVisitVisible. Escape checks it before TourEnabled, so visit mode wins
    /// if both are set.
    /// </summary>
    public bool VisitEnabled = false;
    /// <summary>
    /// When true, the menu starts hidden and the menu camera does not spin.
    /// </summary>
    public bool IsGovernorsRoom = false;

    //Visit Mode
    public GameObject VisitReturnButton;
    public GameObject ContinueVisitButton;

    public Transform MainMenuPanel;
    public Transform ExplorePanel;
    public Transform VisitPanel;

    public GameObject VisitBackgroundPanel;
    public GameObject VisitForegroundPanel;
    public GameObject VisitUIElementsPanel;

    /// <summary>
    /// Written by SetHoveringOverButton and passed to ControlCam at the end of every Update.
    /// </summary>
    public bool HoveringOverButton;

    /// <summary>
    /// Nearly every lookup is by exact object name or path. Lookups guarded by an if may be missing
    /// from the scene. The others, such as Player, PlayerSpawn, Panel/Buttons and Controls, must
    /// exist, or Awake throws.
    /// </summary>
    private void Awake()
    {
        menuParent = transform.Find("Menu").gameObject;
        // The minimap scroll image is optional, so every later use checks zoneScroll first.
        if (transform.Find("Minimap/ScrollImage"))
        {
            zoneScroll = transform.Find("Minimap/ScrollImage").gameObject;
        }
        minimapCam = GameObject.Find("Minimap");
        minimapCamMenu = GameObject.Find("Minimap Camera Menu");
        minimapBox = GameObject.Find("MinimapBox");
        minimapOutline = GameObject.Find("Minimap Outline");
        menuCamCenter = GameObject.Find("MenuCamCenter");
        player = GameObject.Find("Player").GetComponent<FirstPersonController>();
        tourCamera = GameObject.Find("Tour Camera");
        playerSpawn = GameObject.Find("PlayerSpawn").transform;
        objectiveMenu = GameObject.Find("ObjectiveMenu");

        MainMenuPanel = menuParent.transform.Find("Panel");
        ExplorePanel = menuParent.transform.Find("Explore Panel");
        VisitPanel = menuParent.transform.Find("Visit Panel");

        // Only the background panel is tested. If it exists, the Visit Foreground Panel must exist
        // too.
        if (menuParent.transform.Find("Visit Background Panel"))
        {
            VisitBackgroundPanel = menuParent.transform.Find("Visit Background Panel").gameObject;
            VisitForegroundPanel = menuParent.transform.Find("Visit Foreground Panel").gameObject;
        }

        buttons = MainMenuPanel.Find("Buttons").gameObject;
        pauseTourButton = GameObject.Find("UI/GameCanvas/PauseTourButton");
        if (ExplorePanel)
        {
            exploreButtons = ExplorePanel.Find("Buttons").gameObject;
        }
        if (VisitPanel)
        {
            visitButtons = VisitPanel.Find("Buttons").gameObject;
        }

        controls = menuParent.transform.Find("Controls").gameObject;
        // The controls overlay starts hidden and is opened only through showControls.
        controls.SetActive(false);

        background = MainMenuPanel.Find("Background").transform as RectTransform;
    }

    private void Start()
    {
        // Decides whether play starts in the menu or straight in first-person mode with the cursor
        // locked.
        if (IsGovernorsRoom)
        {
            setVisible(false);
        }
        else
        {
            setVisible(true);
        }
    }

    /// <summary>
    /// Set by showIntructions and showControls and cleared at the end of every Update, so each
    /// stays true for at most one Update.
    /// </summary>
    bool justShowedInstructions;
    bool justShowedControls;

    private void Update()
    {
        if (visible)
        {
            // With the button column showing, the background covers the middle 48% of the screen
            // width, from 0.26 to 0.74. Once the buttons are hidden it stretches to the full
            // screen.
            if (buttons.activeSelf)
            {
                background.anchorMin = new Vector2(0.26f, 0);
                background.anchorMax = new Vector2(0.74f, 1);

                // Escape quits the application only while the controls overlay is closed; while it
                // is open, Escape closes the overlay instead.
                if (Input.GetKeyDown(KeyCode.Escape) && controls.activeSelf == false)
                {
                    exitGame();
                }
                else if (controls.activeSelf == true)
                {
                    if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonUp(0))
                    {
                        // Skips the close for one frame after showControls, so the mouse release
                        // that clicked the button cannot also close the overlay it just opened.
                        if (!justShowedControls)
                        {
                            controls.SetActive(false);
                            if (ExplorePanel && ExplorePanel.gameObject.activeSelf)
                            {
                                exploreButtons.SetActive(true);
                            }

                            if (VisitPanel && VisitPanel.gameObject.activeSelf)
                            {
                                VisitBackgroundPanel.SetActive(true);
                                VisitForegroundPanel.SetActive(true);
                                visitButtons.SetActive(true);
                            }
                        }
                    }
                }
            }
            else
            {
                background.anchorMin = Vector2.zero;
                background.anchorMax = Vector2.one;

                if (controls.activeSelf == true)
                {
                    if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonUp(0))
                    {
                        if (!justShowedControls)
                        {
                            controls.SetActive(false);
                            if (ExplorePanel && ExplorePanel.gameObject.activeSelf)
                            {
                                exploreButtons.SetActive(true);
                            }

                            if (VisitPanel && VisitPanel.gameObject.activeSelf)
                            {
                                VisitBackgroundPanel.SetActive(true);
                                VisitForegroundPanel.SetActive(true);
                                visitButtons.SetActive(true);
                            }
                        }
                    }
                }

            }

            // Zero offsets make the anchors alone define the background's rect, whichever anchor
            // pair was set above.
            background.offsetMin = Vector2.zero;
            background.offsetMax = Vector2.zero;

            if (menuCamCenter && !IsGovernorsRoom)
            {
                // Spins the menu camera pivot 8 degrees per second around the vertical axis,
                // whatever the frame rate.
                menuCamCenter.transform.Rotate(new Vector3(0, Time.deltaTime * 8, 0));
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Returns to the menu of the mode that hid it. The visit menu comes first, then
                // the tour menu, then the plain main menu.
                if (VisitEnabled)
                {
                    setVisitVisible(true);
                }
                else if (TourEnabled)
                {
                    setTourVisible(true);
                }
                else
                {
                    setVisible(true);
                }
            }
            if (Input.GetButtonDown("MiniMapToggle"))
            {
                // Each object is flipped on its own, so they only stay in step if they start in
                // the same state. Either may be missing, as in setVisible.
                if (zoneScroll)
                {
                    zoneScroll.SetActive(!zoneScroll.activeSelf);
                }
                if (minimapCam)
                {
                    minimapCam.SetActive(!minimapCam.activeSelf);
                }
            }
        }

        // These flags are cleared here, so a flag set after this Update has run is still seen in
        // the next one.
        justShowedInstructions = false;
        justShowedControls = false;

        // Forwards the hover flag every frame to the main camera's ControlCam, when it has one.
        if (Camera.main != null && Camera.main.GetComponent<ControlCam>() != null)
        {
            if (HoveringOverButton)
            {
                Camera.main.GetComponent<ControlCam>().SetHoveringOverButton(true);
            }
            else
            {
                Camera.main.GetComponent<ControlCam>().SetHoveringOverButton(false);
            }
        }
    }

    /// <summary>
    /// Hides the main button column. In the next Update this also widens the background to full
    /// screen.
    /// </summary>
    public void showIntructions()
    {
        buttons.SetActive(false);
        justShowedInstructions = true;
    }
    /// <summary>
    /// Opens the controls overlay and hides whichever of the explore and visit panels is active.
    /// The close branch in Update restores them.
    /// </summary>
    public void showControls()
    {
        controls.SetActive(true);

        if (ExplorePanel && ExplorePanel.gameObject.activeSelf)
        {
            exploreButtons.SetActive(false);
        }

        if (VisitPanel && VisitPanel.gameObject.activeSelf)
        {
            VisitBackgroundPanel.SetActive(false);
            VisitForegroundPanel.SetActive(false);
            visitButtons.SetActive(false);
        }

        justShowedControls = true;
    }

    /// <summary>
    /// Application.Quit has no effect in the Unity editor, so the log line is the only visible sign
    /// there.
    /// </summary>
    public void exitGame()
    {
        Application.Quit();
        Debug.Log("APPLICATION QUIT " + Time.realtimeSinceStartup);
    }

    /// <summary>
    /// Shows the menu when b is true and hands control to the player when b is false. The minimap
    /// objects and the player always take the opposite state of the menu.
    /// </summary>
    public void setVisible(bool b)
    {
        visible = b;

        if (zoneScroll)
        {
            zoneScroll.SetActive(!visible);
        }
        if (minimapBox)
        {
            minimapBox.SetActive(!visible);
        }

        if (menuCamCenter)
        {
            menuCamCenter.SetActive(visible);
        }
        if (minimapCam)
        {
            minimapCam.SetActive(!visible);
        }
        if (minimapCamMenu)
        {
            minimapCamMenu.SetActive(!visible);
        }
        if (minimapOutline)
        {
            minimapOutline.SetActive(!visible);
        }


        // Turning the player object off stops its movement and look input while the menu is open.
        player.gameObject.SetActive(!visible);

        // The menu needs a free, visible cursor; first-person play locks and hides it.
        Cursor.lockState = visible ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = visible;

        if (!visible)
        {
            // The player object was switched on just above, so its mouse look is reset after it is
            // active again.
            player.initMouseLook();
        }

        menuParent.SetActive(visible);
        buttons.SetActive(visible);
    }

    /// <summary>
    /// Switches between the menu and the tour camera. Unlike setVisible, it does not touch the
    /// player or the cursor, and the minimap cameras follow the menu's state here.
    /// </summary>
    public void setTourVisible(bool b)
    {
        visible = b;

        // Hiding the menu (b false) marks the tour as running, so Escape later calls back here
        // with true.
        TourEnabled = !b;

        // Clears any area caption before the tour camera is switched on or off.
        tourCamera.GetComponent<TourCameraManager>().HideAreaText();
        tourCamera.SetActive(!visible);

        minimapCam.SetActive(visible);
        minimapCamMenu.SetActive(visible);
        menuCamCenter.SetActive(visible);
        menuParent.SetActive(visible);
        buttons.SetActive(visible);
        pauseTourButton.SetActive(!visible);
    }

    /// <summary>
    /// Switches between the menu and visit mode, which uses the camera that SwitchCams names in
    /// camToSwitchTo. VisitEnabled records which side is active for Escape.
    /// </summary>
    public void setVisitVisible(bool b)
    {
        visible = b;

        VisitEnabled = !b;

        // The ControlCam is optional, but SwitchCams and its camera must exist.
        ControlCam controlCam = GetComponent<SwitchCams>().camToSwitchTo.GetComponent<ControlCam>();
        if (null != controlCam)
        {
            controlCam.enabled = !visible;
            // The hover flag is reset so that a stale true is not passed to the camera that takes
            // over.
            HoveringOverButton = false;
        }
        GetComponent<SwitchCams>().camToSwitchTo.enabled = !visible;

        minimapCam.SetActive(visible);
        minimapCamMenu.SetActive(visible);
        menuCamCenter.SetActive(visible);
        menuParent.SetActive(visible);
        buttons.SetActive(visible);

        Debug.Log("Toggling Visit");
        Debug.Log(visible);

        // The visit UI shows only while the menu is hidden.
        VisitUIElementsPanel.SetActive(!visible);
    }

    /// <summary>
    /// Stores the flag only. Update passes it to ControlCam in the next frame.
    /// </summary>
    public void SetHoveringOverButton(bool b)
    {
        HoveringOverButton = b;
    }
}
