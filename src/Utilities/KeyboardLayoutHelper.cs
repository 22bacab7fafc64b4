/*
 * Finds an installed system input language whose culture English name, lowercased, starts with the
 * given text, so callers must pass lowercase.
 */
using System;
using System.Windows.Forms;

namespace AltaTia.Utilities
{
    public class KeyboardLayoutHelper
    {
        /// <summary>
        /// Gets an instance of inputLanguage by searching through the list of languages installed.
        /// </summary>
        /// <param name="inputName">Name of the language.</param>
        /// <returns></returns>
        public static InputLanguage GetInputLanguageByName(string inputName)
        {
            foreach (InputLanguage language in InputLanguage.InstalledInputLanguages)
            {
                // The first prefix match in installation order wins, and null comes back when
                // nothing matches.
                if (language.Culture.EnglishName.ToLower().StartsWith(inputName))
                {
                    // get a handle on requested language
                    return language;
                }
            }

            return null;
        }
    }
}
