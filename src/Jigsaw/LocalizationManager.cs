using System;
using SmartLocalization;

namespace Jigsaw
{
    /// <summary>
    /// This class handles managing the localization of the game.
    /// </summary>
    public class LocalizationManager
    {
        #region Members

        /// <summary>
        /// This singleton instance of the class.
        /// </summary>
        private static LocalizationManager mInstance = null;

        #endregion


        #region Instance Functions

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected LocalizationManager()
        {

        }

        /// <summary>
        /// Created on the first request and then reused.
        /// </summary>
        public static LocalizationManager GetInstance()
        {
            if (null == mInstance)
            {
                mInstance = new LocalizationManager();
            }

            return mInstance;
        }

        /// <summary>
        /// Localizes the specified text.
        /// </summary>
        /// <param name="locStringID">The string ID of the string to set.</param>
        /// <param name="locStringParams">The parameters to format the string with.</param>
        public string LocalizeText(string locStringID, params object[] locStringParams)
        {
            string localizedString = string.Empty;            
            // The SmartLocalization language manager holds the currently loaded language.
            LanguageManager languageManager = LanguageManager.Instance;

            if (languageManager.HasKey(locStringID))
            {
                string textString = languageManager.GetTextValue(locStringID);
                if (null != textString)
                {
                    // Throws FormatException if the text refers to more parameters than were
                    // passed, e.g. "{1}" with only one parameter. Extra parameters are ignored.
                    localizedString = string.Format(textString, locStringParams);
                }
                else
                {
                    DEBUG.FAIL("String format is invalid for loc string ID {0}", locStringID);
                }
            }
            else
            {
                DEBUG.FAIL("No string found for loc string ID {0}", locStringID);
            }

            // Empty when the key is missing or its text is null.
            return localizedString;
        }
        
        #endregion
    }
}
