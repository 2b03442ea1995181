/*
 * Waits for the localization system to initialize, then selects the locale at index 1;
 * changeLanguage steps through the available locales in order.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class Localization : MonoBehaviour
{
    private IEnumerator Start()
    {
        yield return LocalizationSettings.InitializationOperation;

        // default language is english
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[1];
    }

    public void changeLanguage()
    {
        Audio.AudioController.getInstance().PlaySound("click");
        var selectedLanguageIndex = LocalizationSettings.AvailableLocales.Locales.IndexOf(LocalizationSettings.SelectedLocale);
        // Moves to the next locale and wraps around: with three locales, index 2 goes back to 0.
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[(selectedLanguageIndex + 1) % LocalizationSettings.AvailableLocales.Locales.Count];
    }
}
