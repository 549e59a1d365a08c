// SDK stand-in (Google Mobile Ads): the ad request and its builder; opaque, carries nothing.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        internal AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
