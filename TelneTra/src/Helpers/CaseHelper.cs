/*
 * Title-cases names word by word. FormatName returns the empty string for null or empty input,
 * while ToTitleCase throws on null.
 */
using System;

namespace TelneTra.Helpers
{
    public static class CaseHelper
    {
        public static string FormatName(string name)
        {
            string retVal = string.Empty;

            if (!string.IsNullOrEmpty(name))
            {
                retVal = ToTitleCase(name);
            }

            return retVal;
        }

        public static string ToTitleCase(string name)
        {
            string retVal = string.Empty;
            var splitName = name.Split(' ');
            foreach (var word in splitName)
            {
                if (!string.IsNullOrEmpty(word))
                {
                    // A name of exactly one character is only upper-cased. Otherwise each
                    // space-separated word gets a capital first letter and a lower-case rest, and
                    // repeated spaces collapse, so "mARY  ann" becomes "Mary Ann".
                    retVal += name.Length == 1 ? word.ToUpper() : word.Substring(0, 1).ToUpper() + word.Substring(1).ToLower() + " ";
                }
            }
            retVal = retVal.Trim();
            return retVal;
        }
    }
}
