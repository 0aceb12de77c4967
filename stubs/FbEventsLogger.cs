// Stand-in for the kit's Java ad-event logger (com.q1.sdk.FbEventsLogger): each event method with
// the argument types the game sends. Events go to an ad service that is not here, so they do
// nothing; the bridge's record shows them.
namespace com.q1.sdk
{
    public class FbEventsLogger
    {
        public static void logAchieveLevelEvent(string level)
        {
        }

        public static void logAdClickEvent(string adType)
        {
        }

        public static void logAdImpressionEvent(string adType)
        {
        }

        public static void logAddPaymentInfoEvent(bool success, double sumCents)
        {
        }

        public static void logAddToCartEvent(string contentData, string contentId, string contentType, string currency, double price)
        {
        }

        public static void logAddToCartEvent(string contentData, string contentId, string contentType, double price)
        {
        }

        public static void logAddToWishlistEvent(string contentData, string contentId, string currency, double price)
        {
        }

        public static void logAddToWishlistEvent(string contentData, string contentId, string contentType, string currency, double price)
        {
        }

        public static void logCompleteRegistrationEvent(string registrationMethod)
        {
        }

        public static void logCompleteTutorialEvent(string contentData, string contentId, bool success)
        {
        }

        public static void logContactEvent()
        {
        }

        public static void logCustomizeProductEvent()
        {
        }

        public static void logDonateEvent()
        {
        }

        public static void logFindLocationEvent()
        {
        }

        public static void logInitiateCheckoutEvent(string contentData, string contentId, string contentType, int numItems, bool paymentInfoAvailable, string currency, double totalPrice)
        {
        }

        public static void logRateEvent(string contentType, string contentData, string contentId, int maxRatingValue, double ratingGiven)
        {
        }

        public static void logScheduleEvent()
        {
        }

        public static void logSearchEvent(string contentType, string contentData, string contentId, string searchString, bool success)
        {
        }

        public static void logSpendCreditsEvent(string contentData, string contentId, string contentType, double totalValue)
        {
        }

        public static void logStartTrialEvent(string orderId, string currency, double price)
        {
        }

        public static void logSubmitApplicationEvent()
        {
        }

        public static void logSubscribeEvent(string orderId, string currency, double price)
        {
        }

        public static void logUnlockAchievementEvent(string description)
        {
        }

        public static void logViewContentEvent(string contentType, string contentData, string contentId, string currency, double price)
        {
        }

        public static void logPurchase(double amount, string currency, string id)
        {
        }

        public static void logPurchaseWithRMB(double amount, string id)
        {
        }

        public static void logPurchaseWithUSD(double amount, string id)
        {
        }

        public static void logCustomEvent(string eventName, string data)
        {
        }
    }
}
