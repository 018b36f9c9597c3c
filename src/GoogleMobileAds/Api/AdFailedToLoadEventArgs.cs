namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Event args passed to the OnFailedToReceiveAd event handler.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string Message { get; set; }
    }
}
