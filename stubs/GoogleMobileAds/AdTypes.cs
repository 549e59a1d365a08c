// SDK stand-in (Google Mobile Ads): banner size and position, and the event arguments of the ads.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize()
        {
        }
    }

    public enum AdPosition
    {
        Top = 0
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        internal AdFailedToLoadEventArgs()
        {
        }

        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        internal Reward()
        {
        }
    }
}
