using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

///<summary>
/// This class helps us in determining what level to load or whether
/// we need to just show the castle in present day or in the past.
///</summary>
public class SceneLoader : MonoBehaviour {

    //inspector variables

    //amount of time it takes the overlay to fade in
    //and out
   private const float fadeTime = 1f;

    //static flag set once this scene loader has been created
    private static bool created = false;
    //the image we use to fade the screen in and out.
    private RawImage overlay;

    //the actual Main Menu Panel 
    public GameObject MenuPanel;

    //are we in the past or the present
    private bool oldenTimes;

    //reference to the meshes for the past
    private GameObject oldDayMeshes;

    //reference to the meshes for the present
    private GameObject curDayMeshes;

    public TimePeriod CurrentTimePeriod = TimePeriod.P_Present;

    public GameObject map;

    public enum TimePeriod {
        P_1729,
        P_Present
    }

    public Sprite backInTimeSprite;
    public Sprite forwardInTimeSprite;

    public Button timeButton;

    MainMenu menu;

    bool straightToMenu;
    bool loading;

    //awake reference the overlay
    void Awake() {
        created = true;
        // Requires a child named Overlay with a RawImage, or this line throws.
        overlay = transform.Find("Overlay").GetComponent<RawImage>();
        initialize();
    }

    public void Start() {
		// Fades step by Time.deltaTime, which stays zero while the time scale is zero, so every
		// fade would stall.
		Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Find the meshes for the past and present day of the area.
    /// If we are not in the explore building scene then reference the 
    ///	main menu, initially hookup the meshes for the present.
    /// </summary>
    public void initialize() {
        // GameObject.Find only returns active objects, so both mesh roots must start active; they
        // are deactivated just below.
        oldDayMeshes = GameObject.Find("Meshes_old_day");
        curDayMeshes = GameObject.Find("Meshes_cur_day");

        oldenTimes = false;
        oldDayMeshes.SetActive(oldenTimes);
        curDayMeshes.SetActive(!oldenTimes);

        //Set these for the explore building in the main menu.
        if (SceneManager.GetActiveScene().buildIndex != 1) {
            // Every scene except build index 1 needs an active GameCanvas holding a MainMenu.
            menu = GameObject.Find("GameCanvas").GetComponent<MainMenu>();
        }
    }


    //switch times with the V key
    void Update() {
        if (loading == false && Input.GetKeyDown(KeyCode.V)) {
            loading = true;
            StartCoroutine(switchTimes());
        }
    }

    /// <summary>
    /// Load the level based off the scene passed in.
    ///Only allow this if we aren't loading another scene.
    /// </summary>
    void loadLevel(int level) {
        //check for bad/unneeded value
        if (loading || level < 0 || level >= SceneManager.sceneCountInBuildSettings) {
            // An index outside the build list, or a request during a transition, is ignored
            // without a message.
            return;
        }

        loading = true;

        MenuPanel.SetActive(false);

        //start the coro
        StartCoroutine(loadingRoutine(level));
    }
    //used on the Main Menu when we click explore building
    public void toggleLevel() {
        if (SceneManager.GetActiveScene().buildIndex == 0) {
            loadLevel(1);
        }
        else {
            loadLevel(0);
        }
    }

    public void LoadLevel(int LevelToLoad) {
        loadLevel(LevelToLoad);
    }

    ///<summary>
    /// Coroutine that loads in the level at the beginning or whenever we are going between levels.
    ///</summary>
    IEnumerator loadingRoutine(int level) {
        //destroy first person controller that might exist in our current scene
        Destroy(FindObjectOfType<FirstPersonController>());

        //fade to black
        yield return StartCoroutine(fadeOut(Color.black, fadeTime));

        //load in the level
        SceneManager.LoadScene(level);

        // LoadScene finishes on the next frame, so this wait lets initialize find the new scene's
        // meshes.
        yield return null;

        //re-initialize
        initialize();

        //if in the first level, show the main menu/fade back in
        if (level == 0) {
            menu.setVisible(true);
        }
        straightToMenu = false;
        yield return StartCoroutine(fadeIn(fadeTime));
        // Cleared only after the fade in ends, so input during the whole transition is ignored.
        loading = false;
    }

    /// <summary>
    /// Fade out the overlay image.
    ///</summary>
    IEnumerator fadeOut(Color c, float fadeTime) {
        float t = fadeTime;
        while (t > 0) {
            // Alpha rises as t counts down: with fadeTime 1, after 0.25 s t is 0.75 and alpha
            // 0.25.
            overlay.color = new Color(c.r, c.g, c.b, (1.0f - (t / fadeTime)));
            t -= Time.deltaTime;
            yield return null;
        }
        // The loop exits before reaching full alpha, so this sets it exactly; a fadeTime of zero
        // skips the loop and its division.
        overlay.color = new Color(c.r, c.g, c.b, 1.0f);
    }

    ///<summary>
    ///Fade in the overlay image.
    ///</summary>
    IEnumerator fadeIn(float fadeTime) {
        float t = fadeTime;
        while (t > 0) {
            Color c = overlay.color;
            c.a = t / fadeTime;
            overlay.color = c;
            t -= Time.deltaTime;
            yield return null;
        }
        Color c2 = overlay.color;
        c2.a = 0.0f;
        overlay.color = c2;
    }
    ///<summary>
    ///Fade in the text panel.
    ///</summary>
    IEnumerator fadeInText(Text text, float fadeTime) {
        float t = fadeTime;
        while (t > 0) {
            text.color = new Color(text.color.r, text.color.g, text.color.b, (1.0f - (t / fadeTime)));
            t -= Time.deltaTime;
            yield return null;
        }
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1.0f);
    }

    ///<summary>
    ///fade out the text panel.
    ///</summary>
    IEnumerator fadeOutText(Text text, float fadeTime) {
        float t = fadeTime;
        while (t > 0) {
            Color c = text.color;
            c.a = t / fadeTime;
            text.color = c;
            t -= Time.deltaTime;
            yield return null;
        }
        Color c2 = text.color;
        c2.a = 0.0f;
        text.color = c2;
    }

    ///<summary>
    /// Switch between the past and the present but no fading.
    ///</summary>
    public void switchTimesZeroFade() {
        oldenTimes = !oldenTimes;

        //get the text panel reference
        Text timePeriod;
        if (oldenTimes) {
            // An active object named 1729 or Present must sit under TimePeriodText, or
            // GetComponent throws.
            timePeriod = GameObject.Find("TimePeriodText/1729").GetComponent<Text>();
        }
        else {
            timePeriod = GameObject.Find("TimePeriodText/Present").GetComponent<Text>();
        }

        //set the map
        if (map) {
            map.GetComponent<Text>().text = timePeriod.text;
        }

        oldDayMeshes.SetActive(oldenTimes);
        curDayMeshes.SetActive(!oldenTimes);
        // No frames pass here, so the flag set by ToggleTimePeriod is cleared at once.
        loading = false;
    }

    /// <summary>
    /// Coroutine to switch the time period with fading.
    ///</summary>
    public IEnumerator switchTimes() {
        // This runs before the first yield, inside StartCoroutine, so the caller sees the new
        // period when it returns.
        oldenTimes = !oldenTimes;

        Text timePeriod;
        if (oldenTimes) {
            timePeriod = GameObject.Find("TimePeriodText/1729").GetComponent<Text>();
        }
        else {
            timePeriod = GameObject.Find("TimePeriodText/Present").GetComponent<Text>();
        }

        //fade text in first and start fading overlay out
        StartCoroutine(fadeInText(timePeriod, 2f));
        yield return StartCoroutine(fadeOut(Color.black, 2f));

        //set the map
        if (map) {
            // Label and meshes change only once the overlay is fully black, so the swap is hidden.
            map.GetComponent<Text>().text = timePeriod.text;
        }

        //turn on/off meshes once overlay is all black
        oldDayMeshes.SetActive(oldenTimes);
        curDayMeshes.SetActive(!oldenTimes);

        //fade out the text and fade the overlay back in.
        StartCoroutine(fadeOutText(timePeriod, fadeTime * 0.75f));
        // With fadeTime 1 the text fades out in 0.75 s while the overlay clears in 1.75 s.
        yield return StartCoroutine(fadeIn(fadeTime * 1.75f));
        loading = false;
    }

    ///<summary>
    /// Changing the visibility of the 1729 and the present/modern world (explore building).
    /// Switch with a fade or with no fade screen.
    /// Switch the button used to flip between visibilities.
    ///</summary>
    public void ToggleTimePeriod(bool ShouldFadeScreen){
        if (loading == false) {
            //switch time
            loading = true;

            if (ShouldFadeScreen) {
                StartCoroutine(switchTimes());
            }
            else {
                switchTimesZeroFade();
            }

            //toggle the Button Image
            if (timeButton != null) {
                // Both switch paths have already flipped oldenTimes, so the sprite shows the
                // direction of the next switch.
                if (oldenTimes) {
                    timeButton.GetComponent<Image>().sprite = forwardInTimeSprite;
                }
                else {
                    timeButton.GetComponent<Image>().sprite = backInTimeSprite;
                }
            }
        }
    }
}
