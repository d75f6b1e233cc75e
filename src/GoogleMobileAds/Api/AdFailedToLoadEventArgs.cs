using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event args passed in the AdFailedToLoad event.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the message describing why ad failed to load.
        /// </summary>
        public string Message { get; set; }
    }
}
