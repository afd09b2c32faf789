using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// String library manager
/// <para> Description: Gives the localized texts of the string library (a CSV: key, then one column per language) </para>
/// </summary>
public class StringLibraryManager : MonoBehaviourSingleton<StringLibraryManager>
{
    #region Field Properties

    private Dictionary<string, List<string>> _localizationDict;
    private List<string> _languageList;
    private string _currentLanguage;

    #endregion

    #region Methods

    /// <summary>
    /// The text of the key in the current language, formatted with the arguments.
    /// The English text when the current language has none, the key itself when the key is unknown
    /// </summary>
    public string GetLocalization(string key_, params object[] args_)
    {
        // Every public call loads the library first, so no setup call is needed.
        LoadLocalization();

        List<string> texts;
        if (string.IsNullOrEmpty(key_) || !_localizationDict.TryGetValue(key_, out texts))
        {
            // A null or empty key is given back as it is.
            return key_;
        }

        // An unknown language gives index -1 and so null, which falls through to the default
        // language.
        string text = GetText(texts, _languageList.IndexOf(_currentLanguage));
        // An empty cell falls back as well. If the default cell is also empty, the empty text is
        // returned. Only a missing cell gives back the key.
        if (string.IsNullOrEmpty(text))
        {
            text = GetText(texts, _languageList.IndexOf(ConfigManager.DEFAULT_LOCALIZATION_LANGUAGE));
        }

        if (text == null)
        {
            return key_;
        }

        // Texts are formatted only when arguments are given, so braces in a text without arguments
        // stay as they are.
        if (args_ != null && args_.Length > 0)
        {
            text = string.Format(text, args_);
        }

        return text;
    }

    /// <summary>
    /// The languages of the string library, in the order of its columns
    /// </summary>
    public List<string> GetAllLocalizeLanguages()
    {
        LoadLocalization();
        // Returns a copy, so callers cannot change the language order.
        return new List<string>(_languageList);
    }

    /// <summary>
    /// Set the language of the texts given from now on
    /// </summary>
    public void SetLanguage(string language_)
    {
        // Kept only in memory here. No reload is needed, as the library holds every language.
        _currentLanguage = language_;
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Load the string library once, on first use
    /// </summary>
    private void LoadLocalization()
    {
        // This is also true after a failed load, which is never tried again. Every key then comes
        // back as itself.
        if (_localizationDict != null)
        {
            return;
        }

        _localizationDict = new Dictionary<string, List<string>>();
        _languageList = new List<string>();

        // A language set before the first load wins over the stored one.
        if (_currentLanguage == null)
        {
            _currentLanguage = PlayerPrefs.GetString(ConfigManager.PLAYER_PREFS_LANGUAGE, ConfigManager.DEFAULT_LOCALIZATION_LANGUAGE);
        }

        TextAsset textAsset = Resources.Load<TextAsset>(ConfigManager.LOCALIZATION_PATH);
        if (textAsset == null)
        {
            Debug.LogError("String library not found: " + ConfigManager.LOCALIZATION_PATH);
            return;
        }

        List<List<string>> rows = ParseCSV(textAsset.text);
        if (rows.Count == 0)
        {
            return;
        }

        // Header: key, then the languages
        for (int i = 1; i < rows[0].Count; i++)
        {
            // Names are trimmed. IndexOf is exact and case-sensitive, so SetLanguage must match
            // the header.
            _languageList.Add(rows[0][i].Trim());
        }

        for (int i = 1; i < rows.Count; i++)
        {
            List<string> row = rows[i];
            string key = row[0].Trim();
            if (string.IsNullOrEmpty(key))
            {
                continue;
            }

            // Texts are kept by column after the key. A later row with the same key replaces the
            // earlier one. A short row gives null for its missing columns, which then fall back.
            _localizationDict[key] = row.GetRange(1, row.Count - 1);
        }
    }

    private string GetText(List<string> texts_, int languageIndex_)
    {
        if (languageIndex_ < 0 || languageIndex_ >= texts_.Count)
        {
            return null;
        }

        return texts_[languageIndex_];
    }

    /// <summary>
    /// Split a CSV text into rows of cells. A quoted cell may hold commas, line breaks and "" for a quote
    /// </summary>
    private List<List<string>> ParseCSV(string text_)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool isQuoted = false;
        bool isRowEmpty = true;

        // Otherwise a leading byte order mark would become part of the first header cell.
        text_ = text_.TrimStart('\uFEFF');

        for (int i = 0; i < text_.Length; i++)
        {
            char c = text_[i];

            if (isQuoted)
            {
                if (c == '"')
                {
                    // Inside quotes, "" stands for one quote and a lone quote ends the quoted
                    // part. For example, a,"b ""c"", d" gives the cells a and b "c", d.
                    if (i + 1 < text_.Length && text_[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        isQuoted = false;
                    }
                }
                else
                {
                    cell.Append(c);
                }
                continue;
            }

            switch (c)
            {
            // A quote opens a quoted part even in the middle of a cell. The quote itself is not
            // kept.
            case '"':
                isQuoted = true;
                isRowEmpty = false;
                break;
            case ',':
                row.Add(cell.ToString());
                cell.Length = 0;
                isRowEmpty = false;
                break;
            // Carriage returns outside quotes are dropped, so CRLF and LF files parse alike.
            case '\r':
                break;
            case '\n':
                // Blank lines give no row, but a line holding only a comma still does.
                if (!isRowEmpty || cell.Length > 0)
                {
                    row.Add(cell.ToString());
                    rows.Add(row);
                }
                row = new List<string>();
                cell.Length = 0;
                isRowEmpty = true;
                break;
            default:
                cell.Append(c);
                isRowEmpty = false;
                break;
            }
        }

        // The last row may lack a trailing line break.
        if (!isRowEmpty || cell.Length > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }

        return rows;
    }

    #endregion
}
