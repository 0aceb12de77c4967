/*
 * Declares the calls game code makes into the publisher kit, reached through Q1SDK.Instance:
 * sign-in, registration and password recovery, account binding, payment, device identifiers,
 * tracking and ad-event logging. Most account and payment calls report back through callbacks,
 * which are the LoginAction and BindAction delegates or Action types whose first parameter is a
 * success flag or a code. A few members, such as Init, SessionValid and GetUUID, return a value
 * directly. The example program calls Init, then CallSDKInit, then Login, and reads the login
 * result inside its callback.
 */
using System;
using War.Script;

namespace WELVOBEX
{
    /// <summary>
    /// The publisher kit as game code sees it through Q1SDK.Instance. Q1SDK_Android is the Android
    /// implementation.
    /// </summary>
    public interface IQ1SDK
    {
        bool Init();
        void OneKeyLogin(string username, string pwd, LoginAction callback);
        /// <summary>
        /// This is the only callback here that carries a single int and no message, so the caller
        /// learns the outcome from that number alone.
        /// </summary>
        void CheckRetrieveAccount(string account, Action<int> callback);
        void CheckRetrieveCaptcha(string account, string captcha, Action<bool, string> callback);
        void RetrievePwd(string account, string captcha, string newPwd, Action<bool, string> callback);
        void RequestRegisterCaptcha(string phone, Action<bool, string> callback);
        /// <summary>
        /// isBind is an int here and in RegisterByPhone, RegisterByUsername and LoginWithBind, so
        /// callers pass a number rather than true or false.
        /// </summary>
        void CheckRegisterCaptcha(string phone, string captcha, int isBind, Action<bool, string> callback);
        void RegisterByPhone(string phone, string captcha, string pwd, int isBind, Action<bool, string> callback);
        void CheckUsernameExists(string account, Action<bool, string> callback);
        void RegisterByUsername(string account, string pwd, int isBind, Action<bool, string> callback);
        /// <summary>
        /// This overloads IdAuth(bool, Action&lt;bool&gt;) further down, and the compiler chooses
        /// by argument types: IdAuth(true, cb) reaches that one, while two strings and a
        /// two-argument callback reach this one.
        /// </summary>
        void IdAuth(string name, string idNumber, Action<bool, string> callback);
        bool SessionValid();
        void getLatestSession(Action<bool, int, string> callback);
        string GetCurrentUser();
        void SessionLogin(LoginAction callback);
        void LoginWithBind(string account, string pwd, int isBind, LoginAction callback);
        void BindPhone(string phone, Action<bool, string> callback);
        void BindPhoneConfirm(string phone, string captcha, Action<bool, string> callback);
        /// <summary>
        /// This is the only callback with two ints between the flag and the message.
        /// </summary>
        void PrepareBind(string account, Action<bool, int, int, string> callback);
        void BindCheck(string account, string captcha, Action<bool, string> callback);
        void BindConfirm(string account, string captcha, string pw, Action<bool, string> callback);
        /// <summary>
        /// A call through an IQ1SDK reference, as in the example program, takes its default from
        /// this interface, so Login(cb) passes "login" as ways whatever default the implementation
        /// declares.
        /// </summary>
        void Login(LoginAction callback, string ways = "login");
        void Logout();
        void CallSDKonPauseonResume(string onPauseonResume);
        void CallSDKInit();
        void ClearPlatformAccountCache();
        string GetUUID();
        string GetImeiMD5();
        string GetRadid();
        string GetRsid();
        /// <summary>
        /// As with Login, a caller holding IQ1SDK who omits the argument checks
        /// android.permission.RECORD_AUDIO.
        /// </summary>
        bool CheckDevicePermission(string permissionStr = "android.permission.RECORD_AUDIO");
        void SetDebug(bool on);
        /// <summary>
        /// Pay takes the amount as an int, whereas PayStrMoney and PayOrder take it as a string and
        /// add a level.
        /// </summary>
        void Pay(int serverID, string userIdStr, int payNum, string orderItem, string orderNO, string orderSign, bool noLoginPay, Action<bool, int, string> callback);
        void PayStrMoney(int serverID, string userIdStr, string payNum, string orderItem, string orderNO, string orderSign, bool noLoginPay, int level, Action<bool, int, string> callback);
        /// <summary>
        /// Unlike in Pay and PayStrMoney, the callback is not last: roleId follows it and has no
        /// default, so every call must supply it.
        /// </summary>
        void PayOrder(int serverID, string userIdStr, string payNum, string orderItem, string orderNO, string orderSign, bool noLoginPay, int level, Action<bool, int, string> callback, string roleId);
        void UserEvent(int serverId, int roleId, string roleName, int roleLevel, string user, string action, string msg);
        /// <summary>
        /// argTypes precedes arg because C# requires the params array to be last; values after
        /// argTypes are gathered into arg, and passing none gives an empty array.
        /// </summary>
        void CallStatic(string classPath, string methodName, string[] argTypes, params object[] arg);
        void StartEvent(string action, string msg);
        void OpenUrl(string url);
        void RoleCreate(int serverId, int roleId, string roleName, int level, string user);
        void RoleLogin(int serverId, int roleId, string roleName, int level, string user);
        void ReportPayment(int serverID, string userIdStr, int payNum, string orderItem, string orderNO, string orderSign);
        int GetIdAuth();
        void IdAuth(bool closeable, Action<bool> callback);
        void UserBind(int platform, BindAction callback);
        bool Visitor();
        void SetContext(string key, string value);
        void ShareFacebook(string url);
        void QueryGoogleProductInfoById(string id, Action<bool, int, string> callback);
        void SetRegion(int regionCode);
        void InitThinkingDate(string thinkingAppId, string serverUrl);
        void TrackCreateRole(int serverId, string serverName, int roleId, string roleName, int level, int vipLevel, int num, int gameUserId, string user);
        void StartTrack(int gameUserId, int roleId, string roleName, int level, int vipLevel, int serverID);
        void EndTrack();
        void EndTrackWithoutEvent();
        void TrackUpdateTotalRevenue(int num);
        void TrackUpdateName(string newName);
        void TrackLevelUp(int level);
        /// <summary>
        /// This takes the same five values in the same order as RoleCreate and RoleLogin, with
        /// roleLevel in place of level.
        /// </summary>
        void LevelUp(int serverId, int roleId, string roleName, int roleLevel, string user);
        void TrackVipLevelUp(int vipLevel);
        void TrackEvent(string eventName, string properties);
        void UserSetOnce(string properties);
        /// <summary>
        /// Each Single variant takes one property name and value instead of a properties string;
        /// UserAddSingle's value is a long, while the others' values are strings.
        /// </summary>
        void UserSetOnceSingle(string propertyName, string propertyValue);
        void SetSuperProperties(string properties);
        void UserSet(string properties);
        void UserSetSingle(string propertyName, string propertyValue);
        void UserAdd(string properties);
        void UserAddSingle(string propertyName, long propertyValue);
        void logAchieveLevelEvent(string level);
        void logAdClickEvent(string adType);
        void logAdImpressionEvent(string adType);
        void logAddPaymentInfoEvent(bool success, double sumCents);
        void logAddToCartEvent(string contentData, string contentId, string contentType, string currency, double price);
        /// <summary>
        /// This has the same shape as the four-argument logAddToWishlistEvent, three strings and a
        /// double, but the third string is contentType here and currency there, so mixing up the
        /// two calls still compiles.
        /// </summary>
        void logAddToCartEvent(string contentData, string contentId, string contentType, double price);
        void logAddToWishlistEvent(string contentData, string contentId, string currency, double price);
        void logAddToWishlistEvent(string contentData, string contentId, string contentType, string currency, double price);
        void logCompleteRegistrationEvent(string registrationMethod);
        void logCompleteTutorialEvent(string contentData, string contentId, bool success);
        void logContactEvent();
        void logCustomizeProductEvent();
        void logDonateEvent();
        void logFindLocationEvent();
        void logInitiateCheckoutEvent(string contentData, string contentId, string contentType, int numItems, bool paymentInfoAvailable, string currency, double totalPrice);
        void logRateEvent(string contentType, string contentData, string contentId, int maxRatingValue, double ratingGiven);
        void logScheduleEvent();
        void logSearchEvent(string contentType, string contentData, string contentId, string searchstring, bool success);
        void logSpendCreditsEvent(string contentData, string contentId, string contentType, double totalValue);
        void logStartTrialEvent(string orderId, string currency, double price);
        void logSubmitApplicationEvent();
        void logSubscribeEvent(string orderId, string currency, double price);
        void logUnlockAchievementEvent(string description);
        void logViewContentEvent(string contentType, string contentData, string contentId, string currency, double price);
        /// <summary>
        /// logPurchase takes the currency as an argument; the two calls below take only amount and
        /// id.
        /// </summary>
        void logPurchase(double amount, string currency, string id);
        void logPurchaseWithRMB(double amount, string id);
        void logPurchaseWithUSD(double amount, string id);
        void logCustomEvent(string eventName, string data);
    }
}
