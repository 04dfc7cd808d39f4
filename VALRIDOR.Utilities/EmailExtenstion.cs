/*
 * Extends string with an email check that matches the whole string against a case-insensitive
 * local-part@domain pattern.
 */
using System.Text.RegularExpressions;

namespace VALRIDOR.Utilities
{
    public static class EmailExtenstion
    {
        /// <summary>
        /// Validates the specified email.
        /// </summary>
        /// <param name="source">The email.</param>
        /// <returns></returns>
        public static bool IsValidEmail(this string source)
        {
            // The domain must have at least one dot, and each label must start and end with a
            // letter or digit.
            string strRegex = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
            return Regex.IsMatch(source, strRegex, RegexOptions.IgnoreCase);
        }
    }
}
