// Stand-in for the localization plugin: the language file that ships in src/Resources/
// (Localization/Language.en.json, plain JSON of text ID to text) read once, at first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace SmartLocalization
{
    public class LanguageManager
    {
        private static LanguageManager mInstance;
        private Dictionary<string, string> mTexts;

        private LanguageManager()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "Language.en.json");
            mTexts = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        public static LanguageManager Instance
        {
            get
            {
                if (null == mInstance)
                {
                    mInstance = new LanguageManager();
                }
                return mInstance;
            }
        }

        public bool HasKey(string key)
        {
            return mTexts.ContainsKey(key);
        }

        public string GetTextValue(string key)
        {
            string text;
            return mTexts.TryGetValue(key, out text) ? text : null;
        }
    }
}
