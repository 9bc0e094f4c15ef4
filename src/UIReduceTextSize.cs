/*
 * Shrinks a TextMeshPro label's font by one point per character of its current text, measured from
 * the size it had on first use.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;



public class UIReduceTextSize : MonoBehaviour
{

    TextMeshProUGUI textObject;
    int originalSize;
    bool initialized;

    void Init()
    {
        this.textObject = this.GetComponent<TextMeshProUGUI>();
        this.originalSize = (int)this.textObject.fontSize;
    }

    public void ResizeText()
    {
        if(!initialized)
        {
            Init();
        }
        // For example, a starting size of 36 with a 10-character text gives 26.
        this.textObject.fontSize = originalSize - this.textObject.text.Length;
        initialized = true;
    }
}
