/*
 * Lets the user change the app language through a lazily built single-choice dropdown, and applies
 * the choice to translation, speech and saved settings. Init gathers the language names and shows
 * the current one. OpenPanel builds the dropdown on first use and afterwards only refreshes and
 * shows it, while DestroyDropdown forces a rebuild on the next open.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;
using TextSpeech;
using static MyStrings;

public class UILanguageSelect : UnityEngine.MonoBehaviour
{
    private UICustomDropdown drop;
    private DataManager data;
    private List<string> languageList;
    private TextMeshProUGUI selectedText;
    private bool HasBeenOpened;

    public void Init()
    {
        data = GameObject.Find("DataManager").GetComponent<DataManager>();
        var tempEnum = System.Enum.GetValues(typeof(Language)).Cast<Language>();
        var tempEnum2 = tempEnum.Select(lang => lang.ToString());
        // ValueChanged casts the picked index straight back to Language, so this list's order has
        // to match the enum's numeric values.
        languageList = tempEnum2.ToList();
        selectedText = transform.Find("Label").gameObject.GetComponent<TextMeshProUGUI>();
        UpdateLabel();
    }


    private void UpdateLabel()
    {
        selectedText.text = UIStrings.LanguageText + ": " + DataManager.language.ToString();
    }

    public void ValueChanged(int i)
    {
        DataManager.language = (Language) i;
        Translator.Instance.SetLanguage(DataManager.language);
        LanguageChangedEvent();
        // Speech in progress is stopped before the voice is switched to the new language's locale.
        TextToSpeech.instance.StopSpeak();
        TextToSpeech.instance.Setting(MyStrings.LangToLocaleCode(DataManager.language), 1f, 1f);
        
        data.SaveStuff();
        UpdateLabel();
    }

    public static event System.Action LanguageChangedEvent;

    public void OpenPanel()
    {
        
        if (!HasBeenOpened)
        {
            drop = UICustomDropdown.CreateDropdown(transform.parent, () => UIStrings.LanguageText, languageList, ValueChanged, (int) DataManager.language);
            HasBeenOpened = true;
        }
        else
        {
            drop.UpdateLabel();
            drop.TurnOn();


        }
    }


    public void DestroyDropdown()
    {
        HasBeenOpened = false;
        if(drop != null)
        {
            Destroy(drop.gameObject);
            Destroy(drop);
        }
        

    }

    /// <summary>
    /// Applies a language without the speech, save or label steps that ValueChanged performs.
    /// </summary>
    public static void ChangeLanguageFromBlind(Language Lang)
    {
        DataManager.language = Lang;
        Translator.Instance.SetLanguage(DataManager.language);
        
        LanguageChangedEvent?.Invoke();
    }

    
}
