using System;
using System.Collections.Generic;

/// <summary>
/// Maps hardware and environment strings to one of a fixed list of culture names, detecting once
/// and caching the result.
/// </summary>
internal class LanguageDetector {
    private object _syncRoot;
    /// <summary>
    /// Null until the first detection; afterwards 0 means no match and any other value is a 1-based
    /// position in the culture list.
    /// </summary>
    private int? _languageIndex;
    private List<string> _languages;

    public virtual bool IsLanguageKnown {
        get {
            return LanguageIndex != 0;
        }
    }

    public virtual string LanguageName {
        get {
            // Converts the 1-based index to 0-based, so an unknown result of 0 becomes -1 and
            // yields an empty string.
            int index = LanguageIndex - 1;

            if (index >= Languages.Count) {
                return string.Empty;
            }

            if (index < 0) {
                return string.Empty;
            }

            return _languages[index];
        }
    }

    private int LanguageIndex {
        get {
            if (!_languageIndex.HasValue) {
                lock (_syncRoot) {
                    _languageIndex = DetectLanguageIndex();
                }
            }

            return _languageIndex.Value;
        }
    }

    private List<string> Languages {
        get {
            if (_languages == null) {
                _languages = new List<string> {
                    "en-US",
                    "de-DE",
                    "fr-FR",
                    "es-ES",
                    "zh-CN",
                    "ja-JP",
                    "ru-RU"
                };
            }

            return _languages;
        }
    }

    public LanguageDetector() {
        _syncRoot = new object();
    }

    /// <summary>
    /// Each step overwrites the earlier result: manufacturer, then product name only if that found
    /// nothing, then LANG equal to "hr" gives 2, then any non-empty LC_ALL or LC_MESSAGES gives 5.
    /// </summary>
    protected virtual int DetectLanguageIndex() {
        int index = 0;

        try {
            Torsavex.Licensing.ISystemInformation settings = Torsavex.Licensing.LicenseServices.Current.GetService<Torsavex.Licensing.ISystemInformation>();

            if (settings != null) {
                index = FindLanguageIndex(settings.SystemManufacturer);

                if (index == 0) {
                    index = FindLanguageIndex(settings.SystemProductName);
                }
            }

            string lang = Environment.GetEnvironmentVariable("LANG");

            if (!string.IsNullOrEmpty(lang) && string.Equals(lang, "hr", StringComparison.OrdinalIgnoreCase)) {
                index = FindLanguageIndex("de-DE");
            }

            if ((!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("LC_ALL"))) ||
                (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("LC_MESSAGES")))) {
                index = FindLanguageIndex("zh-CN");
            }
        } catch (Exception) {
        }

        return index;
    }

    /// <summary>
    /// Returns the 1-based position of the first culture name found anywhere in the text, ignoring
    /// case, or 0; for example "Model de-DE" gives 2.
    /// </summary>
    protected int FindLanguageIndex(string text) {
        return Languages.FindIndex(delegate (string language) {
            return text.IndexOf(language, StringComparison.OrdinalIgnoreCase) != -1;
        }) + 1;
    }
}
