using System;

namespace VALRIDOR.Utilities
{
    public static class GuidExtention
    {
        /// <summary>
        /// Determines whether the instance is empty.
        /// </summary>
        /// <param name="input">The instance.</param>
        /// <returns>
        /// 	<c>true</c> if the instance is Guid.Empty; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNullOrEmpty(this Guid input)
        {
            // A non-nullable Guid cannot be null, so only Guid.Empty counts here.
            return (input == Guid.Empty);
        }

        /// <summary>
        /// Determines whether the instance is null or empty.
        /// </summary>
        /// <param name="input">The instance.</param>
        /// <returns>
        /// 	<c>true</c> if the instance is null or Guid.Empty; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNullOrEmpty(this Guid? input)
        {
            // A null input is caught first by HasValue; after that the comparison checks the held
            // value against Guid.Empty.
            return !input.HasValue || (input == Guid.Empty);
        }
    }
}
