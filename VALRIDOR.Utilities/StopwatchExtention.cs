using System.Diagnostics;

namespace VALRIDOR.Utilities
{
    public static class StopwatchExtention
    {
        /// <summary>
        /// Returns the ElaspedMilliseconds in Seconds to 3 DP, 12.321
        /// </summary>
        /// <returns></returns>
        public static string ElapsedSeconds(this Stopwatch input)
        {
            // Dividing by the decimal 1000m keeps the fraction: 12321 ms gives "12.321".
            return (input.ElapsedMilliseconds / 1000m).ToString("##0.000");
        }
    }
}
