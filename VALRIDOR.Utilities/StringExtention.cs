using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace VALRIDOR.Utilities
{
    public static class StringExtention
    {
        /// <summary>
        /// Adds elepsis and truncates if the input string is longer than the specified length
        /// </summary>
        /// <param name="input"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string Shorten(this string input, int length)
        {
            if (string.IsNullOrEmpty(input)) { return input; }
            if (input.Length > length)
            {
                if (length > 5)
                {
                    return input.Substring(0, length - 3) + "...";
                }
                else
                {
                    return input.Substring(0, length);
                }

            }
            return input;

        }

        /// <summary>
        /// Truncates a string to a given length
        /// </summary>
        /// <param name="input"></param>
        /// <param name="length"></param>
        /// <param name="showTuncationWithEllipsis">Show ellipsis or not</param>
        /// <returns></returns>
        public static string Truncate(this string input, int length, bool showTuncationWithEllipsis = false)
        {
            if (showTuncationWithEllipsis)
            {
                return input.Shorten(length);
            }

            return input.Length > length ? input.Substring(0, length) : input;
        }

        /// <summary>
        /// Provides a method to trim a single character from a string if it is the first character.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="character"></param>
        /// <returns></returns>
        public static string TrimSingleStart(this string input, char character)
        {
            if (input.Length > 0 && input[0] == character)
            {
                return input.Substring(1);
            }
            return input;
        }

        /// <summary>
        /// Provides a method to trim a single character from a string if it is the last character.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="character"></param>
        /// <returns></returns>
        public static string TrimSingleEnd(this string input, char character)
        {
            if (input.Length > 0 && input[input.Length - 1] == character)
            {
                return input.Substring(0, input.Length-1);
            }
            return input;
        }

        /// <summary>
        /// Trims a single character from the start and end of a string
        /// </summary>
        /// <param name="input"></param>
        /// <param name="character"></param>
        /// <returns></returns>
        public static string TrimSingleBothEnds(this string input, char character)
        {
            return input.TrimSingleEnd(character).TrimSingleStart(character);
        }

        /// <summary>
        /// Converts a list of values to a csv element with double quote encapsulation of values and escape characters if single double quoted values exist.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="input"></param>
        /// <param name="seperator"></param>
        /// <returns></returns>
        public static string ToCsvString<T>(this List<T> input, char seperator = ',')
        {
            return string.Join(seperator.ToString(),
                                input.Select(i => $@"""{i.ToString().Replace(@"""", @"\""")}"""));
        }

        /// <summary>
        /// Converts a csv element with double quote encapsulation of values and escape characters if single double quoted values exist back to a list of values.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="input"></param>
        /// <param name="seperator"></param>
        /// <returns></returns>
        public static List<T> FromCsvString<T>(this string input, char seperator = ',')
        {
            return Regex.Split(input, Regex.Escape(seperator.ToString()) + @"(?=(?:(?:[^""\\]|\\.)*""(?:[^""\\]|\\.)*"")*(?:[^""\\]|\\.)*$)").Select(i => (T)Convert.ChangeType(i.Trim().TrimSingleBothEnds('"').Replace(@"\""", "\""), typeof(T))).ToList();
        }

        /// <summary>
        /// Splits a string using a string value
        /// </summary>
        /// <param name="input"></param>
        /// <param name="seperator"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static string[] Split(this string input, string seperator, StringSplitOptions options = StringSplitOptions.None)
        {
            string[] seps = new List<string> { seperator }.ToArray();
            return input.Split(seps, options);
        }

        /// <summary>
        /// Combines an Ienumerable of strings using a delimiter to form a single string
        /// </summary>
        public static string Combine(this IEnumerable<string> input, string seperator)
        {
            return string.Join(seperator, input);
        }
    }
}
