using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's texts by key in the player's language (component on "Startup"). The texts come from
/// the TextAsset "Translations": for each language name its back-end code and its texts. A key
/// with no text in the saved language falls back to English, then to the key itself.
/// </summary>
public class Translation : MonoBehaviour
{
    private const string SavedLanguageKey = "ASDFLKJASFD2321-O3000zk";
    private const string DefaultLanguage = "English";

    private class Language
    {
        public string code;
        public Dictionary<string, string> texts;
    }

    private static Dictionary<string, Language> languages;

    private static Dictionary<string, Language> Languages()
    {
        if (languages == null)
        {
            languages = JsonConvert.DeserializeObject<Dictionary<string, Language>>(Resources.Load<TextAsset>("Translations").text);
        }
        return languages;
    }

    public static string GetText(string key)
    {
        string text;
        if (Languages()[GetSavedLanguage()].texts.TryGetValue(key, out text) || Languages()[DefaultLanguage].texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    public static string GetSavedLanguage()
    {
        string saved = PlayerPrefs.GetString(SavedLanguageKey, DefaultLanguage);
        return Languages().ContainsKey(saved) ? saved : DefaultLanguage;
    }

    public static List<string> GetAvailableLanguages()
    {
        return new List<string>(Languages().Keys);
    }

    public static string GetLanguageCodeForBackEnd(string language)
    {
        return Languages()[language].code;
    }

    /// <summary>Saves the chosen language; the texts drawn from then on use it.</summary>
    public void UpdateLanguage(string code, string language)
    {
        PlayerPrefs.SetString(SavedLanguageKey, language);
        ModalController.Instance().closeAllModals();
    }
}
