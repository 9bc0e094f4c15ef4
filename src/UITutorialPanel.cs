/*
 * Drives the tutorial overlays: a stand-up panel, a split screen with hints and animated arrows, a
 * generic text panel and a short-lived message. Init looks up every child by path, fills in the
 * fixed texts and hides all panels, so it must run before any other call. ShowPanel always hides
 * everything first, then turns on one step's objects. For the reload and potion hints it also
 * starts a coroutine that slides an arrow across the screen every frame until TurnPanelsOff stops
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UITutorialPanel : MonoBehaviour
{
    private GameObject standupPanel;
    private TextMeshProUGUI standupPanelText;
    private GameObject SplitScreenPanel;
    private Image imageUp;
    private Image imageDown;

    private TextMeshProUGUI reloadText;
    private GameObject reloadTextGO;
    private RectTransform leftArrow;
    private GameObject leftArrowGO;

    private TextMeshProUGUI potionText;
    private GameObject potionTextGO;
    private RectTransform rightArrow;
    private GameObject rightArrowGO;

    private TextMeshProUGUI shootText;
    private GameObject shootTextGO;
    private TextMeshProUGUI walkText;
    private GameObject walkTextGO;

    private GameObject GenericPanel;
    private TextMeshProUGUI genericPanelText;
    private GameObject SmolMessagePanel;
    private TextMeshProUGUI smolMessagePanelText;

    /// <summary>
    /// The distance the arrows move per frame, set once in Init from the screen width.
    /// </summary>
    private int arrowSpeed;
    /// <summary>
    /// Handles of the running arrow loops, kept so TurnPanelsOff can stop them; they are not
    /// cleared after stopping.
    /// </summary>
    private Coroutine ArrowLeftCoroutine;
    private Coroutine ArrowRightCoroutine;

    public void Init()
    {
        standupPanel = transform.Find("StandupPanel").gameObject;
        // Each panel's text is taken from its first child, so the prefab's child order matters
        // here and for the generic and message panels below.
        standupPanelText = standupPanel.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        standupPanelText.text = MyStrings.TutorialText.StandupText;

        SplitScreenPanel = transform.Find("SplitScreenPanel").gameObject;
        imageUp = SplitScreenPanel.transform.Find("ImageUp").GetComponent<Image>();
        imageDown = SplitScreenPanel.transform.Find("ImageDown").GetComponent<Image>();

        reloadTextGO = SplitScreenPanel.transform.Find("ImageUp/ReloadText").gameObject;
        reloadText = reloadTextGO.GetComponent<TextMeshProUGUI>();
        reloadText.text = MyStrings.TutorialText.ReloadText;
        leftArrowGO = SplitScreenPanel.transform.Find("ImageUp/LeftArrow").gameObject;
        leftArrow = leftArrowGO.GetComponent<RectTransform>();

        potionTextGO = SplitScreenPanel.transform.Find("ImageUp/PotionText").gameObject;
        potionText = potionTextGO.GetComponent<TextMeshProUGUI>();
        potionText.text = MyStrings.TutorialText.PotionText;
        rightArrowGO = SplitScreenPanel.transform.Find("ImageUp/RightArrow").gameObject;
        rightArrow = rightArrowGO.GetComponent<RectTransform>();

        shootTextGO = SplitScreenPanel.transform.Find("ImageUp/ShootText").gameObject;
        shootText = shootTextGO.GetComponent<TextMeshProUGUI>();
        shootText.text = MyStrings.TutorialText.ShootText;

        walkTextGO = SplitScreenPanel.transform.Find("ImageDown/WalkText").gameObject;
        walkText = walkTextGO.GetComponent<TextMeshProUGUI>();
        walkText.text = MyStrings.TutorialText.WalkText;

        GenericPanel = transform.Find("GenericPanel").gameObject;
        genericPanelText = GenericPanel.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();

        SmolMessagePanel = transform.Find("SmolMessagePanel").gameObject;
        smolMessagePanelText = SmolMessagePanel.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();

        // Integer division, then a floor of 5: a 1080 pixel wide screen gives 6 per frame, while a
        // 720 pixel wide screen gives 4, which is raised to 5.
        arrowSpeed = Math.Max(Screen.width / 160, 5);

        TurnPanelsOff();
        // The small message panel is hidden here rather than in TurnPanelsOff, so switching
        // tutorial steps leaves a message that is already showing untouched.
        SmolMessagePanel.SetActive(false);
    }

    /// <summary>
    /// Hides every panel and hint object and stops both arrow loops. Arrow positions are not reset,
    /// so a hint shown again continues from where its arrow stopped.
    /// </summary>
    public void TurnPanelsOff()
    {
        standupPanel.SetActive(false);
        SplitScreenPanel.SetActive(false);
        GenericPanel.SetActive(false);

        imageUp.enabled = false;
        imageDown.enabled = false;

        reloadTextGO.SetActive(false);
        leftArrowGO.SetActive(false);

        potionTextGO.SetActive(false);
        rightArrowGO.SetActive(false);

        shootTextGO.SetActive(false);
        walkTextGO.SetActive(false);

        if (ArrowLeftCoroutine != null)
        {
            StopCoroutine(ArrowLeftCoroutine);
        }

        if (ArrowRightCoroutine != null)
        {
            StopCoroutine(ArrowRightCoroutine);
        }
    }

    public void ShowPanel(TutorialPanels panel)
    {
        // Clearing first means only one step is visible at a time, and any arrow loop from the
        // previous step is stopped before a new one can start.
        TurnPanelsOff();
        switch (panel)
        {
            case TutorialPanels.standup:
                standupPanel.SetActive(true);
                break;
            case TutorialPanels.walkSplitscreen:
                SplitScreenPanel.SetActive(true);
                walkTextGO.SetActive(true);
                imageUp.enabled = true;
                break;
            case TutorialPanels.shootSplitscreen:
                SplitScreenPanel.SetActive(true);
                shootTextGO.SetActive(true);
                imageDown.enabled = true;
                break;
            case TutorialPanels.reloadSplitscreen:
                SplitScreenPanel.SetActive(true);
                reloadTextGO.SetActive(true);
                leftArrowGO.SetActive(true);
                ArrowLeftCoroutine = StartCoroutine(ArrowLeft());
                break;
            case TutorialPanels.potionSplitscreen:
                SplitScreenPanel.SetActive(true);
                potionTextGO.SetActive(true);
                rightArrowGO.SetActive(true);
                ArrowRightCoroutine = StartCoroutine(ArrowRight());
                break;
            // The remaining steps share the generic panel and differ only in the translated text
            // shown.
            case TutorialPanels.Door:
                GenericPanel.SetActive(true);
                genericPanelText.text = MyStrings.TutorialText.DoorText;
                break;
            case TutorialPanels.Enemies:
                GenericPanel.SetActive(true);
                genericPanelText.text = MyStrings.TutorialText.EnemyText;
                break;
            case TutorialPanels.Loot:
                GenericPanel.SetActive(true);
                genericPanelText.text = MyStrings.TutorialText.LootText;
                break;
            case TutorialPanels.LootSounds:
                GenericPanel.SetActive(true);
                genericPanelText.text = MyStrings.TutorialText.LootSoundsText;
                break;
            case TutorialPanels.HitWall:
                GenericPanel.SetActive(true);
                genericPanelText.text = MyStrings.TutorialText.HitWallText;
                break;
            case TutorialPanels.BeforeLiftDoor:
                GenericPanel.SetActive(true);
                genericPanelText.text = MyStrings.TutorialText.BeforeLiftDoor;
                break;
            case TutorialPanels.RememberToUseHP:
                GenericPanel.SetActive(true);
                genericPanelText.text = MyStrings.TutorialText.RememberToUseHPText;
                break;
            case TutorialPanels.TutorialFinished1:
                GenericPanel.SetActive(true);
                genericPanelText.text = MyStrings.TutorialText.TutorialFinishedText1;
                break;
            case TutorialPanels.TutorialFinished2:
                GenericPanel.SetActive(true);
                genericPanelText.text = MyStrings.TutorialText.TutorialFinishedText2;
                break;
            case TutorialPanels.TutorialFinished3:
                GenericPanel.SetActive(true);
                genericPanelText.text = MyStrings.TutorialText.TutorialFinishedText3;
                break;
            // Any enum value without a case throws, so each new TutorialPanels value needs a case
            // here.
            default:
                throw new Exception("TutorialPanel type not dealt with on ShowPanel/UITutorialPanel");
        }
    }

    /// <summary>
    /// Shows a message for half a second. Each call starts its own timer, so a message sent less
    /// than half a second after another is hidden when the earlier timer ends.
    /// </summary>
    public void ShowSmolMessage(string message)
    {
        SmolMessagePanel.SetActive(true);
        smolMessagePanelText.text = message;
        StartCoroutine(SmolMessageRoutine());
    }

    private IEnumerator SmolMessageRoutine()
    {
        yield return new WaitForSeconds(0.5f);
        SmolMessagePanel.SetActive(false);
    }

    /// <summary>
    /// Moves the left arrow leftwards by arrowSpeed each frame and snaps it back to x 0 once it has
    /// passed one screen width; y is always held at 0. For example, at speed 6 on a 1080 wide
    /// screen, it reaches -1086 after 181 frames and is reset on the next frame.
    /// </summary>
    private IEnumerator ArrowLeft()
    {
        while (true)
        {
            if (-leftArrow.anchoredPosition.x > Screen.width)
            {
                leftArrow.anchoredPosition = new Vector2(0, 0);
            }
            else
            {
                leftArrow.anchoredPosition = new Vector2(leftArrow.anchoredPosition.x - arrowSpeed, 0);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Mirrors ArrowLeft, moving the right arrow rightwards and resetting it once x exceeds the
    /// screen width.
    /// </summary>
    private IEnumerator ArrowRight()
    {
        while (true)
        {
            if (rightArrow.anchoredPosition.x > Screen.width)
            {
                rightArrow.anchoredPosition = new Vector2(0, 0);
            }
            else
            {
                rightArrow.anchoredPosition = new Vector2(rightArrow.anchoredPosition.x + arrowSpeed, 0);
            }

            yield return null;
        }
    }
}
