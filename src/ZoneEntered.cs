/*
 * Each instance is a trigger zone reacting to two tags: the player sets the minimap's zone name,
 * and the tour camera shows the zone's TextDefinitions entry in a shared information panel. The
 * panel's timers are static, shared by all zones, and only the zone recorded in panelZone runs
 * them in Update: fade in, hold, fade out, stop. Coroutines fade a zone's child lights in and the
 * previous zone's out.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ZoneEntered : MonoBehaviour {

    //public vars
    public string zoneName;
    public string zoneDisplayName;

    //static variables
    public static string previousZoneName = string.Empty;
    private static string prevTextZone = string.Empty;
    private static float DefaultFadeImageTimer = 1.5f;
    private static float DefaultFadeTextTimer = 1.5f;
    /// <summary>
    /// How long the panel stays up, in seconds, counted from when a zone takes it over and
    /// including the fade-in.
    /// </summary>
    public static float DefaultInformationTimer = 15f;
    private static float InformationTimer;
    private static float fadeImageTimer;
    private static float fadeTextTimer;
    /// <summary>
    /// The zone that last showed its text; only it drives the shared timers.
    /// </summary>
    private static ZoneEntered panelZone;

    //gameobject references
    private ZoneScroll scroll;
    private GameObject InformationPanel;
    private Image ImageToFade;
    private TextMeshProUGUI TextToFade;

    //variables to control
    private bool CanControlImagePanel;


    //get references
	void Awake()
	{
        //references to game objects
		scroll = GameObject.Find("Minimap/ScrollImage").GetComponent<ZoneScroll> ();
        InformationPanel = GameObject.Find("Information Panel");
	}

    private void Update()
    {
        if (CanControlImagePanel && panelZone == this)
        {
            //variables used for fading
            if (InformationTimer > 0)
            {
                InformationTimer -= Time.deltaTime;
                fadeInImage();
                fadeInText(TextToFade);

                // With the defaults, the fade-in timers ran out at 1.5 s, so when the 15 s hold
                // ends both are rearmed for the fade-out. With a hold shorter than the fade-in,
                // the fade-out would start from the leftover timer instead.
                if (InformationTimer <= 0 && fadeImageTimer <= 0)
                {
                    fadeImageTimer = DefaultFadeImageTimer;
                }
                if (InformationTimer <= 0 && fadeTextTimer <= 0)
                {
                    fadeTextTimer = DefaultFadeTextTimer;
                }
            }
            else
            {
                fadeOutImage();
                fadeOutText(TextToFade);

                // Both alphas reach exactly 0 only through the fade-out helpers' else branches.
                // After that, this zone stops driving the panel until it takes the panel over
                // again.
                if (TextToFade.color.a == 0)
                {
                    if (ImageToFade.color.a == 0)
                    {
                        CanControlImagePanel = false;
                    }
                }
            }
        }
    }

    // Trigger detection to change map name.
	void OnTriggerEnter(Collider other)
	{

        //handle the zones for our map
		if (other.tag == "Player") {
			scroll.setZone (zoneName);
			previousZoneName = zoneName;
		}

        if (other.tag == "TourCamera")
        {
            GameObject textObject = InformationPanel.transform.Find("InformationText").gameObject;
            if (zoneDisplayName != null && zoneDisplayName != string.Empty)
            {
                // The key is the display name upper-cased plus "_INFO"; a zone with no entry
                // leaves the panel and prevTextZone as they were.
                if (TextDefinitions.ElminaTextDictionary.ContainsKey(zoneDisplayName.ToUpper() + "_INFO"))
                {
                    string infoText = TextDefinitions.ElminaTextDictionary[zoneDisplayName.ToUpper() + "_INFO"];

                    // prevTextZone holds the upper-cased name, so the comparison ignores case, and
                    // two zones with the same display name count as one.
                    if (prevTextZone != zoneDisplayName.ToUpper())
                    {
                        textObject.GetComponent<TextMeshProUGUI>().SetText(infoText);
                        InformationPanel.GetComponent<Image>().enabled = true;
                        textObject.GetComponent<TextMeshProUGUI>().enabled = true;
                        ImageToFade = InformationPanel.GetComponent<Image>();
                        TextToFade = textObject.GetComponent<TextMeshProUGUI>();
                        fadeImageTimer = DefaultFadeImageTimer;
                        fadeTextTimer = DefaultFadeTextTimer;
                        // Each new zone restarts all three timers and takes them over, cutting short
                        // any fade from the previous zone.
                        InformationTimer = DefaultInformationTimer;
                        Debug.Log("PrevTextZone: " + prevTextZone + "ZoneDisplayName: " + zoneDisplayName.ToUpper() + "_INFO");
                        Debug.Log(infoText);
                        CanControlImagePanel = true;
                        panelZone = this;
                        prevTextZone = zoneDisplayName.ToUpper();
                    }
                    else
                    {
                        // Re-entering the last zone shown does not restart its text; the zone that
                        // showed it goes on driving the fade.
                        CanControlImagePanel = panelZone == this;
                    }
                }
            }
        }
	}

	//Trigger detection to change map name.
	void OnTriggerStay(Collider other)
	{
		// Repeating the update every physics step while the player stays inside puts the minimap
		// back on this zone after an overlapping zone's enter changes it.
		if (other.tag == "Player") {
            scroll.setZone(zoneName);
            previousZoneName = zoneName;
        }
    }

    ///<summary>
    /// Fade in zone lights.
    ///</summary>
    IEnumerator fadeIn(Light l, float fadeTime)
    {
        // Intensity rises by fadeTime per second until it reaches 10; ActivateZoneLights passes
        // 10, so a light starting at 0 takes about one second.
        while (l.intensity < 10)
        {
            l.intensity = l.intensity + (fadeTime * Time.deltaTime);
            yield return null;
        }
    }

    ///<summary>
    /// Fade out zone lights.
    ///</summary>
    IEnumerator fadeOut(Light l, float fadeTime)
    {
        while (l.intensity > 0)
        {
            l.intensity = l.intensity - (fadeTime * Time.deltaTime);
            yield return null;
        }
        l.enabled = false;
    }

    ///<summary>
    /// Enable the given zone lights.
    ///</summary>	
    void ActivateZoneLights(string zoneName)
    {
        // The zone is found by object name, and only its direct children's lights fade in. The
        // zone named by previousZoneName has its lights faded out, and that name must resolve to
        // an object.
        GameObject zone = GameObject.Find(zoneName);

        foreach (Transform child in zone.transform)
        {
            if (child.GetComponent<Light>())
            {
                child.GetComponent<Light>().enabled = true;
                StartCoroutine(fadeIn(child.GetComponent<Light>(), 10f));
            }
        }

        //disable the old light
        if (previousZoneName != string.Empty)
        {
            GameObject zoneOld = GameObject.Find(previousZoneName);

            foreach (Transform child in zoneOld.transform)
            {
                if (child.GetComponent<Light>())
                {
                    StartCoroutine(fadeOut(child.GetComponent<Light>(), 10f));
                }
            }
        }
    }

    private void fadeInImage()
    {
        Color c;
        if (ImageToFade != null)
        {
            c = ImageToFade.color;
            // Alpha is one minus the timer fraction, so 0.75 s left of 1.5 gives 0.5; once the
            // timer is spent, alpha is held at 1 every frame.
            if (fadeImageTimer > 0)
            {
                c.a = 1.0f - (fadeImageTimer/DefaultFadeImageTimer);
                ImageToFade.color = c;
                fadeImageTimer -= Time.deltaTime;
            }
            else
            {
                c.a = 1.0f;
                ImageToFade.color = c;
            }
        }
    }

    private void fadeOutImage()
    {
        Color c;
        if (ImageToFade != null)
        {
            if (fadeImageTimer > 0)
            {
                c = ImageToFade.color;
                // Alpha follows the remaining fraction downward, 0.75 of 1.5 s giving 0.5. It is
                // pinned to exactly 0 when the timer runs out, which Update relies on to stop.
                c.a = fadeImageTimer / DefaultFadeImageTimer;
                ImageToFade.color = c;
                fadeImageTimer -= Time.deltaTime;
            }
            else
            {
                c = ImageToFade.color;
                c.a = 0f;
                ImageToFade.color = c;
            }
        }
    }

    private void fadeInText(TextMeshProUGUI text)
    {
        if (text != null)
        {
            // Same timing as the image fade, but on the shared text timer; a null text does
            // nothing.
            if (fadeTextTimer > 0)
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, 1.0f - (fadeTextTimer / DefaultFadeTextTimer));
                fadeTextTimer -= Time.deltaTime;
            }
            else
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, 1.0f);
            }
        }
    }

    private void fadeOutText(TextMeshProUGUI text)
    {
        Color c;
        if (text != null)
        {
            if (fadeTextTimer > 0)
            {
                c = text.color;
                c.a = fadeTextTimer / DefaultFadeTextTimer;
                text.color = c;
                fadeTextTimer -= Time.deltaTime;
            }
            else
            {
                c = text.color;
                c.a = 0.0f;
                text.color = c;
            }
        }
    }
}
