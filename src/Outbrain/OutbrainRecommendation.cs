/*
 * Holds one recommendation's values. The constructor sets empty strings, false flags, index 0 and
 * a PublishDateMS equal to the current UTC time in milliseconds since 1970, so a new instance has
 * no null strings.
 */
using System;
using Altetia.Core;

namespace Outbrain
{
    /// <summary>
    /// Outbrain DTO class
    /// </summary>
    public class OutbrainRecommendation
    {
        public OutbrainRecommendation()
        {
            Content = string.Empty;
            ThumbnailUrl = string.Empty;
            Source = string.Empty;
            IsPaid = false;
            IsVideo = false;
            ClickUrl = string.Empty;
            //current datetime in GMT
            PublishDateMS = (long)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds);
            Index = 0;
        }

        public string Content{ get; set; }

        public string ThumbnailUrl{ get; set; }

        public string Source { get; set; }

        public bool IsPaid { get; set; }

        public bool IsVideo { get; set; }

        public string ClickUrl { get; set; }

        /// <summary>
        /// For paid items, the Android bridge's ClickAd sends this index to the native side.
        /// </summary>
        public int Index { get; set; }

        public long PublishDateMS { get; set; }
    }
}
