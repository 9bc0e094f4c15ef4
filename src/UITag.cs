/*
 * Shows the translated name of a codex tag on its label.
 */
using TMPro;
using UnityEngine;

public class UITag : MonoBehaviour
{
    public TextMeshProUGUI labelText;

    public void Init(CodexTags codexTag)
    {
        labelText.text = MyStrings.CodexTagsTranslator(codexTag);
    }
}
