using UnityEngine;

public class Scripts_Zone_Fade : MonoBehaviour
{
    //Variables
    [SerializeField] private float fadeSpeed = 0f;
    [SerializeField] private GameObject residentZone;
    private float objAlpha;
    private Renderer rend;

    void Start()
    {
        //Initialize and read the current alpha
        rend = GetComponent<Renderer>();
        objAlpha = rend.material.color.a;
    }

    /// <summary>
    /// Fades this renderer's alpha by fadeSpeed per frame, down while residentZone is not entered.
    /// Needs residentZone with a Scripts_ZoneEntered.
    /// </summary>
    void Update()
    {
        //Used if compared to it's target zoneDescriptor, if that zone is a descriptor we want to hide it.
        if (residentZone.GetComponent<Scripts_ZoneEntered>().hasEntered == false && objAlpha>0 )
        {
            objAlpha -= fadeSpeed;
        }
        else if (objAlpha < 1)
        {
            objAlpha += fadeSpeed;
        }

        //Fetches the color, adjusts, and resets to the main obj
        Color newColour = rend.material.color;
        newColour.a = objAlpha;
        rend.material.color = newColour;
    }
}
