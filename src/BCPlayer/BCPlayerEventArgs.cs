using System;

namespace BCPlayer
{
    public class BCPlayerEventArgs : EventArgs
    {
        public string ErrorMessage;
        public bool WasVideoCompleted;
        public double PercentageWatched;

        public BCPlayerEventArgs(string _errorMessage, bool _wasVideoCompleted, string percentageWatched)
        {
            this.ErrorMessage = _errorMessage;
            this.WasVideoCompleted = _wasVideoCompleted;
            // "inf" becomes 1.0, and null or unparsable text yields 0 because TryParse fails.
            // Parsing uses the current culture's number format.
            Double.TryParse(percentageWatched == "inf" ? "1.0" : percentageWatched, out this.PercentageWatched);
        }

        public BCPlayerEventArgs(string _errorMessage, bool _wasVideoCompleted, double percentageWatched)
        {
            this.ErrorMessage = _errorMessage;
            this.WasVideoCompleted = _wasVideoCompleted;
            this.PercentageWatched = percentageWatched;
        }
    }
}
