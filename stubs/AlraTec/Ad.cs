// Stand-in for the AlraTec ad SDK (an ad and billing service, not rebuilt): an interstitial is
// printed and closes at once, no video is ever loaded, and billing answers unpaid.
using System;

namespace AlraTec
{
    public static class Ad
    {
        public static class Interstitial
        {
            public static event Action Finished;
            public static event Action VideoFinished;

            public static void ShowInterstitial()
            {
                Console.WriteLine("[advert] interstitial shown and closed");
                Finished?.Invoke();
            }

            public static bool IsVideoLoaded() => false;
        }

        public static class Banner
        {
            public static bool IsAdDisabled() => Billing.noAdsPaid;
        }

        public static class Billing
        {
            /// <summary>Set only by a test's own call.</summary>
            internal static bool noAdsPaid;

            /// <summary>Asks for the no-ads purchase; no payment is ever made here, so it answers unpaid.</summary>
            public static bool BuyNoAds()
            {
                Console.WriteLine("[billing] no-ads purchase not paid");
                return noAdsPaid;
            }
        }
    }
}
