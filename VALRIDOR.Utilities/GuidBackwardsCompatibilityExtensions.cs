using System;

namespace VALRIDOR.Utilities
{
    /// <summary>
    /// Maps non-negative integers to Guids and back through their decimal digit text, so values of
    /// 0 and up round-trip.
    /// </summary>
    public static class GuidBackwardsCompatibilityExtensions
    {
        /// <summary>
        /// Takes an Int32 and convert it into a GUID that contains the Int32 value stored in the same order as the digits would be if the GUID were an 128 bit decimal number. Essentially zero padded left.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static Guid ToZeroPaddedGuid(this int input)
        {
            // Widening to long keeps the value, so both overloads give the same Guid for the same
            // number.
            return ToZeroPaddedGuid((long)input);
        }

        /// <summary>
        /// Takes an Int64 and convert it into a GUID that contains the Int64 value stored in the same order as the digits would be if the GUID were an 128 bit decimal number. Essentially zero padded left.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static Guid ToZeroPaddedGuid(this long input)
        {
            // Negative input returns Guid.Empty, which reads back as 0. Otherwise the decimal
            // digits become the hex digits: 255 gives 00000000-0000-0000-0000-000000000255.
            if (input < 0) return Guid.Empty;
            //this is not the most performant way, but will give guid that are the same as they would be if they were converted using sql server.
            return new Guid(input.ToString().PadLeft(32, '0'));
        }

        /// <summary>
        /// Takes a zero padded GUID and converts it into the integer it represents. Aka undo the effect of ToZeroPaddedGuid.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static long Int64FromZeroPaddedGuid(this Guid input)
        {
            //don't try this at home! This is the laziest way of doing this exist. If collation is of concern or if your address space is larger than 64bits more walk through the guid and parse it smartly.
            return long.Parse(input.ToString().Replace("-", String.Empty));
        }

        /// <summary>
        /// Takes a zero padded GUID and converts it into the integer it represents. Aka undo the effect of ToZeroPaddedGuid.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static int Int32FromZeroPaddedGuid(this Guid input)
        {
            //don't try this at home! This is the laziest way of doing this exist. If collation is of concern or if your address space is larger than 64bits more walk through the guid and parse it smartly.
            return int.Parse(input.ToString().Replace("-", String.Empty));
        }

        /// <summary>
        /// Determines if a Guid'is ZeroPadded
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool IsZeroPaddedGuid(this Guid input)
        {
            // True only when all 32 digits are decimal and the value fits a long. Any a-f digit or
            // an overflow gives false. Int32FromZeroPaddedGuid still throws above int.MaxValue.
            return long.TryParse(input.ToString().Replace("-", String.Empty), out long result);
        }


    }
}
