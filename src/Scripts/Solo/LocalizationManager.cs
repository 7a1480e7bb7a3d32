/*
 * Loads every named CSV from Resources/Loc into one table keyed first by language column header
 * and then by text key. Text is later looked up for the saved language, or for the test language
 * when one is set. Missing keys and empty values return visible coloured markers instead of
 * failing.
 */
using System.Collections.Generic;
using UnityEngine;


public class LocalizationManager : PersistentManager
{

    /// <summary>
    /// Files load in this order, and a key repeated in a later file overwrites the earlier value
    /// after a warning.
    /// </summary>
    [Header("CSV File Names (without .csv extension)")]
    public static List<string> CSVFileNames = new List<string>
    {
        "General",
        "Classes_Resources_Stats",
        "Talents_Portals_TalentPackages",
        "Abilities_GameplayElements_StatusEffects",
        "Challenges",
        "Relics_Mastery",
        "Enemies_Elites",
        "Settings",
        "WavesMode"
    };

    private Dictionary<string, Dictionary<string, string>> LocalizedText;

    /// <summary>
    /// When this is set to anything other than None, it takes precedence over the saved language.
    /// </summary>
    private Language testLanguage = Language.None;

    public Language GetLanguage()
    {
        if (testLanguage != Language.None)
            return testLanguage;

        return SaveManager.GetLanguage();
    }

    public string GetLanguageName(Language language)
    {
        // Each language's name is read from that language's own column, not from the current
        // language.
        return GetLocalizedValue("General-Language-" + language.ToString(), language);
    }

    protected override void Awake()
    {
        base.Awake();
        LoadAllLocalizations();
    }

    public void LoadAllLocalizations()
    {
        // The table is rebuilt from scratch, so calling this again discards previously loaded
        // text.
        LocalizedText = new Dictionary<string, Dictionary<string, string>>();

        foreach (var fileName in CSVFileNames)
        {
            var csvFile = Resources.Load<TextAsset>("Loc/" + fileName);

            if (csvFile == null)
            {
                Debug.LogError($"CSV file '{fileName}' not found in Resources!");
                continue;
            }

            LoadLocalizationFromCSV(csvFile.text, fileName);
        }

        Debug.Log("All localization files loaded.");
    }

    private void LoadLocalizationFromCSV(string csvContent, string sourceName)
    {
        var parsedRows = ParseCsv(csvContent);
        // Row 0 holds the headers, so a file needs at least one data row besides it.
        if (parsedRows.Count < 2)
        {
            Debug.LogWarning($"CSV file '{sourceName}' is empty or malformed.");
            return;
        }

        string[] headers = parsedRows[0];

        for (int i = 1; i < parsedRows.Count; i++)
        {
            var row = parsedRows[i];
            // Rows whose field count differs from the header row are skipped whole.
            if (row.Length != headers.Length)
            {
                Debug.LogWarning($"Malformed row in '{sourceName}': {string.Join(",", row)}");
                continue;
            }

            // Column 0 is the key, and it is used untrimmed. Columns 1 onward are language names,
            // which must match Language.ToString() to be found later.
            string key = row[0];
            for (int j = 1; j < headers.Length; j++)
            {
                string language = headers[j].Trim();
                string value = row[j].Trim();

                if (!LocalizedText.ContainsKey(language))
                    LocalizedText[language] = new Dictionary<string, string>();

                if (LocalizedText[language].ContainsKey(key))
                {
                    Debug.LogWarning($"Duplicate key '{key}' in language '{language}' in file '{sourceName}'. Overwriting.");
                }

                LocalizedText[language][key] = (value);
            }
        }
    }

    private List<string[]> ParseCsv(string csvText)
    {
        var result = new List<string[]>();
        bool insideQuotes = false;
        string currentField = "";
        List<string> currentRow = new List<string>();

        for (int i = 0; i < csvText.Length; i++)
        {
            char c = csvText[i];

            // Inside quotes, a doubled quote becomes a literal quote. Any other quote toggles
            // quoted mode, so commas and line breaks inside quotes stay in the field. For example,
            // the input a,"b,""c""" yields two fields: a and b,"c.
            if (c == '"')
            {
                if (insideQuotes && i + 1 < csvText.Length && csvText[i + 1] == '"')
                {
                    currentField += '"';
                    i++;
                }
                else
                {
                    insideQuotes = !insideQuotes;
                }
            }
            else if (c == ',' && !insideQuotes)
            {
                currentRow.Add(currentField);
                currentField = "";
            }
            else if ((c == '\n' || c == '\r') && !insideQuotes)
            {
                // Blank lines produce no row. A \r\n pair ends only one row because the \n is
                // skipped.
                if (currentField.Length > 0 || currentRow.Count > 0)
                {
                    currentRow.Add(currentField);
                    result.Add(currentRow.ToArray());
                    currentRow = new List<string>();
                    currentField = "";
                }

                // skip over \r\n
                if (c == '\r' && i + 1 < csvText.Length && csvText[i + 1] == '\n')
                    i++;
            }
            else
            {
                currentField += c;
            }
        }

        // last field/value in csv
        if (currentField.Length > 0 || currentRow.Count > 0)
        {
            currentRow.Add(currentField);
            result.Add(currentRow.ToArray());
        }

        return result;
    }




    public string GetLocalizedValue(string key)
    {
        Language language = GetLanguage();
        return GetLocalizedValue(key, language);
    }

    public bool HasLocalizedEntry(string key)
    {
        var language = GetLanguage();
        string langStr = language.ToString();
        if (LocalizedText != null && LocalizedText.TryGetValue(langStr, out var languageDict))
        {
            // An entry with an empty value still counts as present here, even though
            // GetLocalizedValue returns the blue M marker for it.
            if (languageDict.TryGetValue(key, out string result))
            {
                return true;
            }
        }

        return false;
    }

    public string GetLocalizedValue(string key, Language language)
    {
        string langStr = language.ToString();

        if (LocalizedText != null &&
            LocalizedText.TryGetValue(langStr, out var languageDict) &&
            languageDict.TryGetValue(key, out string result))
        {
            // An empty value returns a blue M marker, while a missing key or language returns a
            // red X marker, so the two cases can be told apart on screen.
            if (string.IsNullOrEmpty(result))
            {
                return "<color=#0000FF>M [" + key + "]</color>";
            }

            return result;
        }

        return "<color=#FF0000>X [" + key + "]</color>";
    }


    public string GetLocalizedChallengeLevel(EnemyChallengeLevel enemy_challenge_level)
    {
        return GetLocalizedValue("General-ChallengeLevel-" + enemy_challenge_level.ToString());
    }

    public string GetLocalizedRarity(TalentRarity rarity)
    {
        return GetLocalizedValue("General-" + rarity.ToString());
    }
}
