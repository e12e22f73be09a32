/*
 * Loads a language's texts from a separate localization assembly beside the game data into
 * DIContainer.LocaConfig. It remembers the language in PlayerPrefs and asks every scene object to
 * refresh its text.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class LocaInitializer
{
    private const string m_languageKey = "Language";

    public static Languages InitedLanguage { get; private set; }

    public static void InitDefaultLoca()
    {
        // Any stored value other than German, including no value at all, gives English.
        InitLoca(PlayerPrefs.GetString(m_languageKey, "English") == "German" ? Languages.German : Languages.English, false);
    }

    /// <summary>
    /// Loads the texts assembly of the language and lets the loaded scripts refresh their labels.
    /// </summary>
    public static void InitLoca(Languages language, bool force)
    {
        // The same language with texts already present is kept unless force is set.
        if (!force && language == InitedLanguage && DIContainer.LocaConfig.Texts.Count > 0)
        {
            return;
        }
        Assembly texts = Assembly.LoadFrom(Path.Combine(Application.dataPath, "Bellanor.MysteryofNeuschwanstein.Localization." + language + ".dll"));
        DIContainer.LocaConfig.Texts = (Dictionary<string, string>)texts.GetType("Bellanor.MysteryofNeuschwanstein.Localization.LocalizedTexts").GetField("Texts").GetValue(null);
        InitedLanguage = language;
        PlayerPrefs.SetString(m_languageKey, language.ToString());
        Debug.Log("Language: " + language);

        // Broadcasting only from roots reaches each object below once, instead of once per
        // ancestor.
        foreach (GameObject obj in Object.FindObjectsOfType(typeof(GameObject)))
        {
            if (obj.transform.parent == null)
            {
                obj.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
