/*
 * Toggles the blind-mode setting from a text label, saves it straight away and recolours the label
 * to show the state. On handheld devices it also opens a native alert with the ReloadGame message.
 */
using UnityEngine;
using TMPro;
using TheNextFlow.UnityPlugins;

public class UIBlindModeToggle : MonoBehaviour {

    /// <summary>
    /// Read-only from outside; it is set from the saved setting in Start and changed only by
    /// Toggle.
    /// </summary>
    public bool isOn {
        get;
        private set;
    }
    private DataManager data;

    private TextMeshProUGUI text;
    public Color falseColor;
    public Color trueColor;

    void Start() {
        data = GameObject.Find("DataManager").GetComponent<DataManager>();
        isOn = data.settings.UseBlindMode;
        text = GetComponent<TextMeshProUGUI>();
        ChangeColor();
    }

    /// <summary>
    /// Saves before recolouring, so the stored setting changes even if the popup that follows
    /// fails.
    /// </summary>
    public void Toggle() {
        isOn = !isOn;
        data.settings.UseBlindMode = isOn;
        data.SaveStuff();
        ChangeColor();
        if (SystemInfo.deviceType == DeviceType.Handheld) {
            MobileNativePopups.OpenAlertDialog(MyStrings.UIStrings.BlindMode, MyStrings.ToastMessages.ReloadGame, MyStrings.ToastMessages.Ok, () => {
                Debug.Log("Closing popup");
            });
        }
    }

    private void ChangeColor() {
        text.color = isOn ? trueColor : falseColor;
    }

}
