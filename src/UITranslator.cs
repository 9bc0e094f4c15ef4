/*
 * Keeps a label translated: UIString names the string to look up, and the text is refreshed at
 * start and on every language change until the object is destroyed.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UITranslator : MonoBehaviour
{
    TextMeshProUGUI text;
    public string UIString;

    private void Start()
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
