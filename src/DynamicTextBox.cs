/*
 * Sizes TextBox's LayoutElement to the rendered line count of a TextMeshPro label, and fills that
 * label from TextDefinitions.ElminaTextDictionary by zone name.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DynamicTextBox : MonoBehaviour
{
    public GameObject TextBox;
    public GameObject InfoTextObject;
    string PreviousText;


    TextMeshProUGUI InfoText;
    bool TextBoxHasUpdated;

    // Start is called before the first frame update
    void Start()
    {
        InfoText = InfoTextObject.GetComponent<TextMeshProUGUI>();
        ResizeTextBox();
    }

    // Update is called once per frame
    void Update()
    {
        ResizeTextBox();
        Canvas.ForceUpdateCanvases();
    }

    private void ResizeTextBox()
    {
        if( PreviousText != InfoText.text || !TextBoxHasUpdated)
        {
            // Height is rebuilt from 70 plus fontSize per line, so three lines at size 20 give
            // 130.
            TextBox.GetComponent<LayoutElement>().preferredHeight = 70;
            Canvas.ForceUpdateCanvases();
            // Forcing the mesh update first makes textInfo.lineCount match the current text.
            InfoText.ForceMeshUpdate(true);
            for (int i = 0; i < InfoText.textInfo.lineCount; i++)
            {
                TextBox.GetComponent<LayoutElement>().preferredHeight += InfoText.fontSize;
                if (!TextBoxHasUpdated)
                {
                    // Only set when there is at least one line, so empty text is measured again
                    // every frame.
                    TextBoxHasUpdated = true;
                }
            }
            PreviousText = InfoText.text;
        }
    }

    public void SetTextInDynamicTextBox(string zoneDisplayName)
    {
        if (!string.IsNullOrEmpty(zoneDisplayName))
        {
            // A name "Gate" is looked up as "GATE_INFO"; empty or unknown names leave the text
            // unchanged.
            if(TextDefinitions.ElminaTextDictionary.ContainsKey(zoneDisplayName.ToUpper()+"_INFO")){
                string text = TextDefinitions.ElminaTextDictionary[zoneDisplayName.ToUpper() + "_INFO"];
                InfoText.SetText(text);
                InfoText.ForceMeshUpdate(true);
                TextBoxHasUpdated = false;
            }
        }
    }
}
