// Stand-in for the SmartLocalization plugin's LanguageManager. Not the plugin: written from this
// project's callers, it reads plain "Key=Value" files, one per language named "<code>.txt", from
// a data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class LanguageManager
{
    // ---- host side ----
    /// <summary>Where the language files are.</summary>
    public static string dataFolder = Path.Combine(AppContext.BaseDirectory, "Languages");
    /// <summary>The device's language, as a two-letter code.</summary>
    public static string systemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

    /// <summary>The next Instance starts anew, in the default language.</summary>
    public static void Reset() => instance = null;

    // ---- the plugin's members ----
    static LanguageManager instance;
    public static LanguageManager Instance => instance ?? (instance = new LanguageManager());

    public string defaultLanguage = "en";
    public string language { get; private set; }

    Dictionary<string, string> texts = new Dictionary<string, string>();

    LanguageManager()
    {
        language = defaultLanguage;
        if (IsLanguageSupported(defaultLanguage)) texts = Load(defaultLanguage);
        else Debug.LogWarning("LanguageManager: no file for the default language in " + dataFolder);
    }

    public string GetSystemLanguage() => systemLanguage;

    public bool IsLanguageSupported(string code) =>
        !string.IsNullOrEmpty(code) && File.Exists(FileOf(code));

    /// <summary>Switches to a supported language; an unsupported one leaves the current one.</summary>
    public void ChangeLanguage(string code)
    {
        if (!IsLanguageSupported(code))
        {
            Debug.LogWarning("LanguageManager: language not supported: " + code);
            return;
        }
        texts = Load(code);
        language = code;
    }

    /// <summary>The text for the key in the current language, or null if the file lacks it.</summary>
    public string GetTextValue(string key) => key != null && texts.TryGetValue(key, out string text) ? text : null;

    static string FileOf(string code) => Path.Combine(dataFolder, code + ".txt");

    /// <summary>"Key=Value" lines split at the first '='; '#' lines and blank lines skipped; a
    /// literal \n in a value is a newline.</summary>
    static Dictionary<string, string> Load(string code)
    {
        var result = new Dictionary<string, string>();
        foreach (string raw in File.ReadAllLines(FileOf(code)))
        {
            string line = raw.TrimEnd('\r');
            int eq = line.IndexOf('=');
            if (line.TrimStart().StartsWith("#") || eq < 0) continue;
            string key = line.Substring(0, eq).Trim();
            if (key.Length > 0) result[key] = line.Substring(eq + 1).Replace("\\n", "\n");
        }
        return result;
    }
}
