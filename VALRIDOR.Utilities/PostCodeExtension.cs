/*
 * Validates, formats and packs GB postcodes. GBPostCodeToInt64 reads the space-free, uppercase
 * postcode as base64 text. GBPostCodeFromInt64 reverses that and passes the result through
 * GBPostCodeFormatted.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace VALRIDOR.Utilities
{
    public static class PostCodeExtension
    {

        public static bool IsPostcode(this string input)
        {
            return Regex.IsMatch(input, @"^(([Gg][Ii][Rr] 0[Aa]{2})|((([A-Za-z][0-9]{1,2})|(([A-Za-z][A-Ha-hJ-Yj-y][0-9]{1,2})|(([A-Za-z][0-9][A-Za-z])|([A-Za-z][A-Ha-hJ-Yj-y][0-9]?[A-Za-z]))))\s?[0-9][A-Za-z]{2}))$");
        }

        public static long GBPostCodeToInt64(this string input)
        {
            // Uppercasing matters because base64 is case-sensitive. For example, "sw1a 1aa"
            // becomes "+SW1A1AA", which is 8 characters and decodes to 6 bytes.
            byte[] BinString = Convert.FromBase64String(input.Trim().ToUpper().Replace(" ", "").PadLeft(8, '+'));

            if (BinString.Length > 8) throw new Exception("Value is greater than 64bits, truncation would occure!");

            // Pads with zero bytes so BitConverter always gets 8 bytes.
            Array.Resize(ref BinString, 8);
            return BitConverter.ToInt64(BinString, 0);
        }

        public static string GBPostCodeFromInt64(this long input)
        {
            // Six bytes encode to exactly 8 base64 characters, and the leading '+' padding is
            // removed.
            return GBPostCodeFormatted(Convert.ToBase64String(BitConverter.GetBytes(input), 0, 6).TrimStart('+'));
        }

        public static string GBPostCodeFormatted(this string input)
        {
            var working = input.Trim().ToUpper().Replace(" ", "");

            if (working.Length < 5) throw new Exception("Postcode does not contain enough digits, minimum length is 5.");
            if (working.Length > 8) throw new Exception("Postcode contains too many digits, maximum length is 8.");

            if (!IsPostcode(working)) throw new Exception("Postcode is not a valid GB postcode.");

            // Inserts a space before the last three characters, for example "SW1A1AA" becomes
            // "SW1A 1AA".
            working = working.Substring(0, working.Length - 3) + " " + working.Substring(working.Length - 3);

            return working;
        }

    }
}
