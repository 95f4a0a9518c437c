/*
 * Flips the enabled state of the Image or the TextMeshProUGUI on its own object, so each call
 * undoes the previous one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class ToggleImage : MonoBehaviour {

    public void ToggleImageComponent() {
        GetComponent<Image>().enabled = !GetComponent<Image>().enabled;
    }

    public void ToggleTextMeshProUGUIComponent()
    {
        GetComponent<TextMeshProUGUI>().enabled = !GetComponent<TextMeshProUGUI>().enabled;
    }
}
