/*
 * Builds one lazily created instance that parses the bundled XML resource once and then fills a
 * key-to-text table from the child element named after the current language. SetLanguage rebuilds
 * that table each time, and GetString only reads it.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

public class Translator
{
    private static Translator instance = null;

    private Hashtable Strings;
    private XmlDocument xmlDocument;

    private Translator()
    {
        TextAsset textAsset = (TextAsset)Resources.Load("lang", typeof(TextAsset));
        xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(textAsset.text);
        SetLanguage(DataManager.language);
    }

    public static Translator Instance
    {
        get
        {
            if (instance == null) { instance = new Translator(); }
            return instance;
        }
    }

    public void SetLanguage(Language language)
    {
        // The table is replaced before the lookup, so an unknown language leaves it empty rather
        // than keeping the previous language's texts.
        Strings = new Hashtable();
        XmlElement xmlElement = xmlDocument.DocumentElement[language.ToString()];
        if (xmlElement != null)
        {
            IEnumerator enumerator = xmlElement.GetEnumerator();

            while (enumerator.MoveNext())
            {
                // Comments and text nodes are skipped by this cast; only child elements become
                // entries.
                XmlElement xmlItem = enumerator.Current as XmlElement;
                if (xmlItem != null)
                {
                    // Hashtable.Add throws if two items in one section share a name.
                    Strings.Add(xmlItem.GetAttribute("name"), xmlItem.InnerText.Replace("\\n", "\n"));
                }
            }
        }
        else
        {
            throw new Exception("Language not implemented in Translator");
        }           
    }


    public string GetString(string name)
    {
        if (!Strings.ContainsKey(name))
        {
            Debug.LogError("The specified string does not exist: " + name);
            return string.Empty;
        }
        return (string)Strings[name];
    }

}
