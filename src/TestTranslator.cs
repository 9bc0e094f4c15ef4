/*
 * Fills this TextMeshPro label with the string MyStrings returns for UIString and refreshes it on
 * every language-change event; unsubscribing on destroy stops the static event from calling a
 * destroyed component.
 */
using UnityEngine;
using TMPro;

public class TestTranslator : MonoBehaviour
{
    private TextMeshProUGUI text;
    public string UIString;   

    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
        UILanguageSelect.LanguageChangedEvent += UpdateText;
        UpdateText();
    }

    void UpdateText()
    {
        text.text = MyStrings.UIStrNameToActualProp(UIString);
    }

    void OnDestroy()
    {
        UILanguageSelect.LanguageChangedEvent -= UpdateText;
    }


}
