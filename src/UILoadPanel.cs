/*
 * Opens the Practice or Play selection panel through the CanvasManager, chosen by PanelType, but
 * only once the tutorial has been played. Otherwise it logs the refusal and, on handheld devices
 * only, shows a native alert asking the player to play the tutorial first; on other devices
 * nothing visible happens. Start must run before LoadPanel, because Start fetches the
 * CanvasManager and its DataManager.
 */
using System;
using TheNextFlow.UnityPlugins;
using UnityEngine;



public class UILoadPanel : MonoBehaviour
{
    CanvasManager cm;
    DataManager dataManager;
    public PanelType PanelType;
    void Start()
    {
        cm = GameObject.Find("Canvases").GetComponent<CanvasManager>();
        dataManager = cm.dataManager;
    }
    public void LoadPanel()
    {
        switch (PanelType)
        {
            case PanelType.Practice:
                if(dataManager.settings.HasPlayedTutorial)
                {
                    cm.LoadPracticeSelectPanel();
                }
                else
                {
                    Debug.Log("Haven't played the tutorial");
                    if (SystemInfo.deviceType == DeviceType.Handheld)
                    {
                        // The alert's single OK button only logs when the popup closes.
                        MobileNativePopups.OpenAlertDialog(MyStrings.UIStrings.PlayTutorialFirst,
                            MyStrings.UIStrings.PlayTutorialFirstBodyText,
                            MyStrings.ToastMessages.Ok, () => { Debug.Log("Closing popup"); });
                    }
                }
                break;
            case PanelType.Play:
                if(dataManager.settings.HasPlayedTutorial)
                {
                    cm.LoadPlaySelectPanel();
                }
                else
                {
                    Debug.Log("Haven't played the tutorial");
                    if (SystemInfo.deviceType == DeviceType.Handheld)
                    {
                        MobileNativePopups.OpenAlertDialog(MyStrings.UIStrings.PlayTutorialFirst,
                            MyStrings.UIStrings.PlayTutorialFirstBodyText,
                            MyStrings.ToastMessages.Ok, () => { Debug.Log("Closing popup"); });
                    }
                }
                break;
            // Any other PanelType throws, and the message names the value.
            default:
                throw new Exception("PanelType not implemented in UILoadPanel: " + PanelType);

        }
    }
}
