using UnityEngine;

/// <summary>
/// Moves objectToFade's material alpha toward 0 while willfade is set and toward 1 otherwise.
/// </summary>
public class Scripts_ButtonFade : MonoBehaviour
{

    //Variables, assigns, and inits
    [SerializeField] private GameObject objectToFade;
    [SerializeField] private float fadeSpeed = 0f;
    [SerializeField] private bool willfade = false;
    private float objAlpha;
    private Renderer rend;

    void Start()
    {
        //Initialize and read the current alpha
        rend = objectToFade.GetComponent<Renderer>();
        objAlpha = rend.material.color.a;
    }

    void Update()
    {
        //Lower or raise alpha over time.
        if (willfade == true && objAlpha > 0)
        {
            // A fixed step per frame, not scaled by time. The last step can overshoot, e.g. 0.05
            // minus a step of 0.1 gives -0.05.
            objAlpha -= fadeSpeed;
        }
        else if (willfade == false && objAlpha < 1)
        {
            objAlpha += fadeSpeed;
        }
            
        //Found this here, it's the only found way to change an Alpha value for materials
        Color newColour = rend.material.color;
        newColour.a = objAlpha;
        rend.material.color = newColour;


    }
}
