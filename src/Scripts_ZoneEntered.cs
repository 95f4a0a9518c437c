/*
 * Turns a trigger volume into a room zone. On the player's first entry it turns on the room light
 * and shows the zone's texture and wrapped description through OnGUI. On exit it hides both and
 * resets, so the next entry shows them again. hasEntered is public because Scripts_Zone_Fade reads
 * it to fade its own renderer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scripts_ZoneEntered : MonoBehaviour
{
    //Variables
    private GUIStyle style;
    private float fadeTime = 0;
    private float fadeSpeed = 0;
    public bool hasEntered = false;
    [SerializeField] private GameObject roomLight;
    [SerializeField] private string zoneDescription = string.Empty;
    [SerializeField] private Texture2D textureToDisplay;
    private Color color;
    private string root = string.Empty;
    private string lorem = "Lorem ipsum dolor sit amet, consectetur adipisicing elit. Voluptate quo laudantium, recusandae sint, magni repudiandae architecto excepturi dolore minus, eius cum";
    private float timeOnScreen = 2f;

    void Start()
    {
        color = Color.white;
        if (style == null)
        {
            style = new GUIStyle();
        }
        style.fontSize = 20;
        if(roomLight)
        {
            roomLight.SetActive(false);
        }
    }

    IEnumerator FadeOut()
    {
        //Now controlled in Scripts_Zone_Fade
        color.a = 1;
        // Sets full opacity, then waits fadeTime seconds before calling Fade.
        yield return new WaitForSeconds(fadeTime);
        Fade();
    }

    void OnTriggerEnter(Collider other)
    {
        if ((other.tag == "Player") && (hasEntered == false))
        {
            hasEntered = true;
            if (roomLight)
            {
                roomLight.SetActive(true);
            }
            // Uses the string form of the coroutine calls so that any FadeOut still running is
            // stopped before a new one starts.
            StopCoroutine("FadeOut");
            StartCoroutine("FadeOut");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag != "Player") return;
        StopCoroutine("FadeOut");
        if (roomLight)
        {
            roomLight.SetActive(false);
        }
        // Alpha drops to zero at once on exit, and hasEntered is cleared so the zone can trigger
        // again.
        color.a = 0;
        hasEntered = false;
    }

    void OnGUI()
    {
        GUI.color = color;
        style.fixedWidth = 100;
        style.wordWrap = true;
        style.fontSize = 18;

        if (hasEntered == true)
        {
            if (textureToDisplay)
            {
                // The texture is drawn at its native size, at a height of one twenty-fifth of the
                // screen, using integer division. On a 1080-pixel screen that is y 43, and the
                // description goes at y 108.
                GUI.Label(new Rect(0, Screen.height / 25, textureToDisplay.width, textureToDisplay.height), textureToDisplay);
            }
            // fixedWidth 100 with wordWrap makes the description a narrow column of wrapped text,
            // whatever the rect width.
            GUI.Label(new Rect(65, Screen.height / 10, 25, 50), zoneDescription, style);
        }
    }

    IEnumerator Fade()
    {
        while (color.a > 0.0f)
        {
            color.a -= (Time.deltaTime) * fadeSpeed;
            yield return null;
        }
    }
}
