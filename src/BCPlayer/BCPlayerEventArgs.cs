/*
 * Carries one player event's error text, completion flag and watched percentage; the string
 * constructor parses a percentage that arrives as text from the native player, and the double
 * constructor takes a known value.
 */
using System;
using System.Globalization;

namespace BCPlayer
{
    public class BCPlayerEventArgs : EventArgs
    {
        public string ErrorMessage;
        public bool WasVideoCompleted;
        public double PercentageWatched;

        /// <summary>
        /// For example, "0.75" gives 0.75 and "abc" gives 0. Because AllowThousands is set,
        /// "1,000.5" parses as 1000.5.
        /// </summary>
        public BCPlayerEventArgs(string _errorMessage, bool _wasVideoCompleted, string percentageWatched)
        {
            this.ErrorMessage = _errorMessage;
            this.WasVideoCompleted = _wasVideoCompleted;
            // "inf" becomes 1.0, and null or unparsable text yields 0 because TryParse fails.
            // Parsing uses the invariant culture's number format.
            Double.TryParse(percentageWatched == "inf" ? "1.0" : percentageWatched, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.PercentageWatched);
        }

        public BCPlayerEventArgs(string _errorMessage, bool _wasVideoCompleted, double percentageWatched)
        {
            this.ErrorMessage = _errorMessage;
            this.WasVideoCompleted = _wasVideoCompleted;
            this.PercentageWatched = percentageWatched;
        }
    }
}
