// Stand-in for the maker's ads SDK: the interstitial impression event. The stand-in shows no ads, so it is never raised.
using System;

namespace AdvertisingPack
{
    public static class Advertising
    {
        public static class Interstitial
        {
            public static event Action OnImpression;
        }
    }
}
