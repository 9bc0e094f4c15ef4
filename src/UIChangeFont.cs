/*
 * Sets this text's font from the saved dyslexic-font setting and changes it again whenever the
 * font toggle raises its static event.
 */
using UnityEngine;
using TMPro;
using System;

public class UIChangeFont : MonoBehaviour {

    private TextMeshProUGUI text;
    private Action<bool> ChangeFont;
    private DataManager data;

	void Start () {
        text = GetComponent<TextMeshProUGUI>();
        UIFontToggle.FontChangedEvent += UpdateFont;
        data = GameObject.Find("DataManager").GetComponent<DataManager>();
        UpdateFont(data.settings.useDyslexicFont);
    }

    void UpdateFont(bool useDys) {
        text.font = useDys ? data.dyslexicFontTMP : data.ArialTMP;
    }

    /// <summary>
    /// The event is static, so without this the destroyed component would still receive font
    /// changes.
    /// </summary>
    void OnDestroy() {
        UIFontToggle.FontChangedEvent -= UpdateFont;
    }
}
