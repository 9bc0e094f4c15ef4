/*
 * Shows a spoken option menu: three text fields hold the previous, current and next option names,
 * and each move or selection is read aloud through the text-to-speech instance. Init must run
 * before ChangeOptionList, which loads the options, resets the cursor to the first entry and
 * switches on input handling in Update. Vertical swipes or the arrow keys move the cursor within
 * the list bounds, and a tap or Space speaks the current name and runs its Action.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class BlindCanvas : MonoBehaviour
{
    private TextMeshProUGUI prevText;
    private TextMeshProUGUI currentText;
    private TextMeshProUGUI nextText;

    private UIReduceTextSize prevRTS;
    private UIReduceTextSize currentRTS;
    private UIReduceTextSize nextRTS;

    private bool manageInput;

    public List<Classes.BlindCanvasElement> optionList { get; private set; }
    public int currentOption { get; private set; }
    private int MaxOption { get; set; }

    public void Init()
    {
        optionList = new List<Classes.BlindCanvasElement>();
        prevText = transform.Find("Previous").GetComponent<TextMeshProUGUI>();
        currentText = transform.Find("Current").GetComponent<TextMeshProUGUI>();
        nextText = transform.Find("Next").GetComponent<TextMeshProUGUI>();

        prevRTS = prevText.gameObject.GetComponent<UIReduceTextSize>();
        currentRTS = currentText.gameObject.GetComponent<UIReduceTextSize>();
        nextRTS = nextText.gameObject.GetComponent<UIReduceTextSize>();
    }

    private void Update()
    {
        if (manageInput) ManageInput();
    }

    public void ChangeOptionList(List<Classes.BlindCanvasElement> options)
    {
        currentOption = 0;
        optionList.Clear();
        // The incoming list is copied, so later changes the caller makes to it do not alter the
        // menu.
        optionList = new List<Classes.BlindCanvasElement>(options);
        // An empty list gives MaxOption -1, and the index access in UpdateTexts then throws.
        MaxOption = options.Count() - 1;
        UpdateTexts();
        TextSpeech.TextToSpeech.instance.StartSpeak(optionList[currentOption].Name);
        manageInput = true;
    }

    private void OptionChange(bool up)
    {
        TextSpeech.TextToSpeech.instance.StopSpeak();

        if (up)
        {
            // The cursor stops at either end instead of wrapping, and the current name is still
            // spoken again.
            if (currentOption != MaxOption) currentOption++;
        }
        else
        {
            if (currentOption != 0) currentOption--;
        }
        
        UpdateTexts();

        TextSpeech.TextToSpeech.instance.StartSpeak(optionList[currentOption].Name);
    }

    private void Select()
    {
        TextSpeech.TextToSpeech.instance.StartSpeak(optionList[currentOption].Name);
        optionList[currentOption].Action();
    }

    private void UpdateTexts()
    {
        // Neighbours past the list edges show blank, so with three options at index 2 the next
        // field is empty.
        prevText.text = (currentOption == 0) ? string.Empty : optionList[currentOption - 1].Name;
        currentText.text = optionList[currentOption].Name;
        nextText.text = (currentOption == MaxOption) ? string.Empty : optionList[currentOption + 1].Name;

        prevRTS.ResizeText();
        currentRTS.ResizeText();
        nextRTS.ResizeText();
    }

    private Vector2 startingPos;
    private Vector2 endPos;
    private Vector2 currentSwipe;
    private Vector2 normSwipe;

    private void ManageInput()
    {
        foreach(Touch touch in Input.touches)
        {
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    startingPos = touch.position;
                    break;
                case TouchPhase.Ended:
                    endPos = touch.position;
                    currentSwipe = new Vector2(endPos.x - startingPos.x, endPos.y - startingPos.y);
                    normSwipe = currentSwipe;
                    normSwipe.Normalize();

                    // A swipe counts only if it is nearly vertical, with normalized y beyond 0.9,
                    // and longer than a quarter of the screen height, e.g. 300 pixels on a
                    // 1200-pixel screen.
                    if(normSwipe.y < -0.9f && currentSwipe.y < -(Screen.height / 4)) //Down
                    {
                        OptionChange(false);
                    }
                    if (normSwipe.y > 0.9f && currentSwipe.y > Screen.height / 4) //Up
                    {
                        OptionChange(true);
                    }

                    // Only exactly equal start and end positions count as a tap, so a short drift
                    // is neither a tap nor a swipe.
                    if (endPos == startingPos) Select(); //Click
                    break;
            }
        }

        // The arrow keys and Space give the same up, down and select actions as the gestures.
        if (Input.GetKeyDown(KeyCode.UpArrow)) OptionChange(true);
        if (Input.GetKeyDown(KeyCode.DownArrow)) OptionChange(false);
        if (Input.GetKeyDown(KeyCode.Space)) Select();
    }
}
