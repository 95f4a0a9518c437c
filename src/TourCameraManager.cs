/*
 * Drives a guided camera tour through an ordered list of checkpoints, turning and moving the tour
 * camera toward each and advancing when it lines up or arrives. Start builds the list from a
 * parent's hierarchy, startVirtualTour begins the run, and Update does all per-frame work until
 * the last checkpoint, when the menu shows and the tour resets. Two coroutines, coordinated
 * through shared flags, fade an area title panel in and out, and ToggleTourPause freezes and
 * resumes motion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class TourCameraManager : MonoBehaviour {

    //public vars
    public float speed = 4.0f;
    /// <summary>
    /// Radians per second for turning; Update overwrites it with 1.2 or 0.4 on every turning frame.
    /// </summary>
    public float rotateSpeed = 0.4f;
    //------------

    //Unity Editor variables
    public GameObject tourCamera;
    public GameObject timePeriodController;
    public List<GameObject> tourCheckpoints;
    public GameObject tourCheckPointParent;
    public GameObject titlePanel;
    public GameObject pauseTourButton;

    public Sprite pauseImage;
    public Sprite playImage;
    //--------------------------------

    private int currCheckpoint = 0;
    /// <summary>
    /// lerpStartPos, startTime and journeyLength describe the current leg. All three are reset
    /// together whenever a leg starts: on advancing, on startVirtualTour and on resume.
    /// </summary>
    private Vector3 lerpStartPos;
    private Vector3 targetDir;

    public bool startTour = false;

    private float startTime;
    private float journeyLength;

    /// <summary>
    /// Update starts the fade-in, the fade-in coroutine raises startFadeOut when done, and Update
    /// then starts the fade-out, which clears both flags.
    /// </summary>
    public bool isFadingIn = false;
    public bool isFadingOut = false;
    public bool startFadeOut = false;

    private bool tourPaused = false; 
    private bool correctTourCamera = false;

    /// <summary>
    /// The last title shown; an equal area name is not shown again, so consecutive checkpoints
    /// sharing a name display it once.
    /// </summary>
    private string previousAreaTitle = string.Empty;

    private MainMenu menu;
    public string timePeriod = string.Empty;

    void Start () {
        previousAreaTitle = string.Empty;

        if (SceneManager.GetActiveScene().buildIndex != 1)
        {
            menu = GameObject.Find("GameCanvas").GetComponent<MainMenu>();
        }
        lerpStartPos = tourCamera.transform.position;

        startTime = Time.time;

        if (currCheckpoint < tourCheckpoints.Count)
        {
            journeyLength = Vector3.Distance(lerpStartPos, tourCheckpoints[currCheckpoint].transform.position);
        }

        //populate our checkpoints list.
        foreach (Transform i in tourCheckPointParent.transform)
        {
            // Each direct child becomes a checkpoint, followed by its children that carry a
            // TourCheckPointManager, giving depth-first hierarchy order. Other grandchildren, and
            // all children of building checkpoints, are deactivated. Entries append after any
            // assigned in the inspector.
            tourCheckpoints.Add(i.gameObject);
            foreach (Transform j in i)
            {
                if (j.GetComponent<TourCheckPointManager>())
                {
                    //a checkpoint object for a building
                    tourCheckpoints.Add(j.gameObject);
                    //go through the children of the building checkpoints
                    foreach (Transform k in j)
                    {
                        if (k)
                        {
                            k.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (j)
                    {
                        j.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Update the camera's movement/rotation based on the checkpoints.
    /// Account for a pause button.
    /// </summary>
    void Update () {
        if (startTour)
        {
            if (currCheckpoint < tourCheckpoints.Count)
            {
                // Every checkpoint, direct children of the parent included, must carry a
                // TourCheckPointManager, as these reads have no null check.
                string areaToShow = tourCheckpoints[currCheckpoint].GetComponent<TourCheckPointManager>().presentDayAreaName;
                bool move = tourCheckpoints[currCheckpoint].GetComponent<TourCheckPointManager>().move;
                bool turn = tourCheckpoints[currCheckpoint].GetComponent<TourCheckPointManager>().turn;

                // While a fade-in or pending fade-out is under way, a new title waits for a later
                // frame, shown then if the camera is still on that checkpoint.
                if (areaToShow != string.Empty  && isFadingIn == false && startFadeOut == false && previousAreaTitle != areaToShow)
                {
                    previousAreaTitle = areaToShow;
                    isFadingIn = true;
                    titlePanel.GetComponentInChildren<Text>().text = areaToShow;
                    
                    // Only the exact string "1729" from setTimePeriod selects the past-era name,
                    // and only when that name is non-empty.
                    if (timePeriod == "1729" && tourCheckpoints[currCheckpoint].GetComponent<TourCheckPointManager>().past1729AreaName != string.Empty)
                    {
                        titlePanel.GetComponentInChildren<Text>().text = tourCheckpoints[currCheckpoint].GetComponent<TourCheckPointManager>().past1729AreaName;
                    }

                    StartCoroutine(fadeInAreaPanel());
                }

                if (startFadeOut && isFadingOut == false)
                {
                    isFadingOut = true;
                    StartCoroutine(fadeOutAreaPanel());
                }

                //making sure turning logic is always supported
                if (turn && !tourPaused)
                {
                    targetDir = tourCheckpoints[currCheckpoint].transform.position - tourCamera.transform.position;
                    if (correctTourCamera)
                    {
                        rotateSpeed = 1.2f;
                    }
                    else
                    {
                        rotateSpeed = 0.4f;
                    }
                    if (Vector3.Angle(tourCamera.transform.forward, targetDir) > 1.0f)
                    {
                        // RotateTowards turns at most rotateSpeed times deltaTime radians per
                        // frame: at 0.4, a 90 degree turn (about 1.57 rad) takes roughly 3.9 s; at
                        // 1.2, about 1.3 s.
                        Vector3 newDir = Vector3.RotateTowards(tourCamera.transform.forward, targetDir, rotateSpeed * Time.deltaTime, 0);
                        tourCamera.transform.rotation = Quaternion.LookRotation(newDir);
                    }
                    else
                    {
                        // A turn-only checkpoint is passed once the camera faces it within 1
                        // degree; a moving checkpoint is passed by the move branch on arrival
                        // instead.
                        if (!move)
                        {
                            lerpStartPos = tourCamera.transform.position;
                            startTime = Time.time;
                            currCheckpoint += 1;
                            if (currCheckpoint < tourCheckpoints.Count)
                            {
                                journeyLength = Vector3.Distance(lerpStartPos, tourCheckpoints[currCheckpoint].transform.position);
                            }
                            else
                            {
                                
                                // After the last checkpoint the tour stops, the menu shows and the
                                // index returns to 0, so the next startVirtualTour begins from the
                                // first checkpoint.
                                menu.setVisible(true);
                                currCheckpoint = 0;
                                startTour = false;
                                journeyLength = Vector3.Distance(lerpStartPos, tourCheckpoints[currCheckpoint].transform.position);
                            }
                        }
                        correctTourCamera = false;
                    }
                }

                //camera move logic
                //use the lerp function to interpolate between the checkpoints while walking
                if (move && !tourPaused)
                {
                    if (tourCamera.transform.position != tourCheckpoints[currCheckpoint].transform.position)
                    {
                        // The leg fraction is elapsed time times speed over leg length: with speed
                        // 4 and a 20-unit leg, 2.5 s gives 0.5. Lerp clamps at 1, so after 5 s the
                        // camera sits on the checkpoint and the else branch advances.
                        float distCovered = (Time.time - startTime) * speed;
                        float fracJourney = distCovered / journeyLength;
                        tourCamera.transform.position = Vector3.Lerp(lerpStartPos, tourCheckpoints[currCheckpoint].transform.position, fracJourney);
                    }
                    else
                    {
                        
                        lerpStartPos = tourCamera.transform.position;
                        startTime = Time.time;
                        currCheckpoint += 1;
                        if (currCheckpoint < tourCheckpoints.Count)
                        {
                            journeyLength = Vector3.Distance(lerpStartPos, tourCheckpoints[currCheckpoint].transform.position);
                        }
                        else
                        {
                            menu.setVisible(true);
                            currCheckpoint = 0;
                            startTour = false;
                            journeyLength = Vector3.Distance(lerpStartPos, tourCheckpoints[currCheckpoint].transform.position);
                        }
                    }
                }
            }
        }
    }

    public void startVirtualTour()
    {
        startTour = true;
        // The leg is timed from the press, from wherever the camera stands.
        lerpStartPos = tourCamera.transform.position;
        startTime = Time.time;
        journeyLength = Vector3.Distance(lerpStartPos, tourCheckpoints[currCheckpoint].transform.position);
    }

    IEnumerator fadeInAreaPanel()
    {
        CanvasGroup areaPanelCanvasGroup = titlePanel.GetComponent<CanvasGroup>();
        while (areaPanelCanvasGroup.alpha < 1)
        {
            // Alpha rises by half of deltaTime per frame, so a fade from 0 to 1 takes about 2
            // seconds; the fade-out falls at the same rate.
            areaPanelCanvasGroup.alpha += Time.deltaTime / 2;
            yield return null;
        }

        if (areaPanelCanvasGroup.alpha >= 1)
        {
            isFadingIn = false;
            startFadeOut = true;
        }

        yield return null;
    }

    IEnumerator fadeOutAreaPanel()
    {
        CanvasGroup areaPanelCanvasGroup = titlePanel.GetComponent<CanvasGroup>();
        while (areaPanelCanvasGroup.alpha > 0)
        {
            areaPanelCanvasGroup.alpha -= Time.deltaTime / 2;
            yield return null;
        }

        startFadeOut = false;
        isFadingOut = false;
        yield return null;
    }

    public void setTimePeriod(string newTimePeriod)
    {
        timePeriod = newTimePeriod;
    }

    // ------------------------------------------------------
    //| Function to toggle pause and correct tour camera     |
    //|                                                      |
    //|  This function pauses or resumes the camera tour.    |
    //|  This allows the process of updating the shadow      |
    //| copy to occur without the camera turning around for  |
    //| some reason.                                         |
    // ------------------------------------------------------
    public void ToggleTourPause()
    {
        tourPaused = !tourPaused;
        // Each call also flips the ControlCam on this object, so if it starts disabled, it is on
        // exactly while the tour is paused.
        GetComponent<ControlCam>().enabled = !GetComponent<ControlCam>().enabled;
        if (tourPaused == false)
        {
            correctTourCamera = true;
            // The leg goes on from where the pause left the camera, so paused time is no progress.
            lerpStartPos = tourCamera.transform.position;
            startTime = Time.time;
            journeyLength = Vector3.Distance(lerpStartPos, tourCheckpoints[currCheckpoint].transform.position);
            pauseTourButton.GetComponent<Image>().sprite = pauseImage;
        }
        else
        {
            pauseTourButton.GetComponent<Image>().sprite = playImage;
        }
    }

    public void HideAreaText()
    {
        // Clears the panel and every fade flag at once. previousAreaTitle is kept, so the same
        // area's title does not reappear until a different area is reached.
        CanvasGroup areaPanelCanvasGroup = titlePanel.GetComponent<CanvasGroup>();
        areaPanelCanvasGroup.alpha = 0.0f;
        startFadeOut = false;
        isFadingIn = false;
        isFadingOut = false;
    }
}
