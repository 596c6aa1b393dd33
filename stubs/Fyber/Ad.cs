// Stand-in for the Fyber plugin's ad types: Ad, AdFormat, AdResult, AdStatus, RequestError.
namespace FyberPlugin
{
    public enum AdFormat
    {
        INTERSTITIAL
    }

    public enum AdStatus
    {
        OK,
        Error
    }

    public class Ad
    {
        public AdFormat AdFormat { get; private set; }

        internal Ad(AdFormat adFormat)
        {
            AdFormat = adFormat;
        }

        /// <summary>
        /// No ad is ever shown: the stand-in never offers one, and starting one reports an error
        /// finish a frame later, so nothing counts as watched.
        /// </summary>
        public void Start()
        {
            AdResult result = new AdResult(AdFormat, AdStatus.Error, "ReasonError");
            FyberFrameHost.CallNextFrame(delegate() { FyberCallback.ReportAdFinished(result); });
        }
    }

    public class AdResult
    {
        public AdFormat AdFormat { get; private set; }
        public AdStatus Status { get; private set; }
        public string Message { get; private set; }

        internal AdResult(AdFormat adFormat, AdStatus status, string message)
        {
            AdFormat = adFormat;
            Status = status;
            Message = message;
        }
    }

    public class RequestError
    {
        public string Description { get; private set; }

        internal RequestError(string description)
        {
            Description = description;
        }
    }
}
