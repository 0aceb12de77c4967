// Stand-in for the kit's Java wrapper (com.q1.support.Q1SDKWrapper), in place of its sign-in,
// billing and tracking services: one stand-in account on one stand-in device, answering at once on
// the calling thread. Payment answers unpaid unless a test's own call asks for one paid answer.
// Calls that only report to the kit's servers do nothing here; the bridge's record shows them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using com.q1.sdk.callback;
using UnityEngine;

namespace com.q1.support
{
    /// <summary>
    /// The signed-in account as the kit hands it to callbacks; each sign-in gets a new session.
    /// </summary>
    public class UserInfo
    {
        private readonly int userId;
        private readonly string session = Guid.NewGuid().ToString("N");
        internal readonly bool guest;

        internal UserInfo(int userId, bool guest)
        {
            this.userId = userId;
            this.guest = guest;
        }

        public string getSession()
        {
            return session;
        }

        public int getUserId()
        {
            return userId;
        }

        public string getOpenInfo()
        {
            return "{\"user_id\":" + userId + "}";
        }
    }

    public class Q1SDKWrapper
    {
        private const int AccountId = 100001;
        private const int NotSignedIn = -1;
        private const int Unpaid = -2;
        private static readonly string deviceId = Guid.NewGuid().ToString();
        private static readonly string imeiHash = string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(deviceId)).Select(b => b.ToString("x2")));
        private static readonly string advertisingId = Guid.NewGuid().ToString();
        private static readonly string installId = Guid.NewGuid().ToString("N");
        private static readonly HashSet<int> boundPartners = new HashSet<int>();
        private static int? nextLoginErrorCode;
        private static string nextLoginErrorMsg;
        private static bool nextPaymentPaid;

        internal static UserInfo CurrentUser { get; private set; }

        /// <summary>
        /// For tests: the next sign-in answers onError(code, msg).
        /// </summary>
        public static void FailNextLogin(int code, string msg)
        {
            nextLoginErrorCode = code;
            nextLoginErrorMsg = msg;
        }

        /// <summary>
        /// For tests: the next payment answers paid.
        /// </summary>
        public static void AnswerNextPaymentPaid()
        {
            nextPaymentPaid = true;
        }

        public static bool init(AndroidJavaObject activity)
        {
            return true;
        }

        public static void login(AndroidJavaProxy callback)
        {
            SignIn(callback, false);
        }

        public static void guestLogin(AndroidJavaProxy callback)
        {
            SignIn(callback, true);
        }

        private static void SignIn(AndroidJavaProxy callback, bool guest)
        {
            if (nextLoginErrorCode != null)
            {
                int code = nextLoginErrorCode.Value;
                nextLoginErrorCode = null;
                callback.Invoke("onError", code, nextLoginErrorMsg);
                return;
            }
            CurrentUser = new UserInfo(AccountId, guest);
            callback.Invoke("onLogin", CurrentUser);
        }

        public static void logout()
        {
            CurrentUser = null;
        }

        public static void getLatestSession(AndroidJavaProxy callback)
        {
            if (CurrentUser == null)
            {
                callback.Invoke("failure", NotSignedIn, "not signed in");
            }
            else
            {
                callback.Invoke("success", CurrentUser.getSession());
            }
        }

        public static bool visitor()
        {
            return CurrentUser != null && CurrentUser.guest;
        }

        public static void userBind(int partnerId, AndroidJavaProxy callback)
        {
            if (CurrentUser == null)
            {
                callback.Invoke("onError", "not signed in");
            }
            else if (!boundPartners.Add(partnerId))
            {
                callback.Invoke("hasBound");
            }
            else
            {
                callback.Invoke("onSuccess", CurrentUser);
            }
        }

        public static void pay(int serverId, string userId, string money, string item, string orderNo, string sign, int level, string currency, AndroidJavaProxy callback)
        {
            AnswerPayment(callback);
        }

        public static void pay(int serverId, string userId, string money, string item, string orderNo, string sign, string roleId, string currency, AndroidJavaProxy callback)
        {
            AnswerPayment(callback);
        }

        private static void AnswerPayment(AndroidJavaProxy callback)
        {
            if (nextPaymentPaid)
            {
                nextPaymentPaid = false;
                callback.Invoke("onResponse", Q1CallBackCode.Q1_PAY_SUCCESS, "paid");
            }
            else
            {
                callback.Invoke("onErrorResponse", Unpaid, "unpaid");
            }
        }

        public static string uuid()
        {
            return deviceId;
        }

        public static string imeiMD5()
        {
            return imeiHash;
        }

        public static string radid()
        {
            return advertisingId;
        }

        public static string rsid()
        {
            return installId;
        }

        public static void setLogcat(bool on)
        {
        }

        public static void onPause()
        {
        }

        public static void onResume()
        {
        }

        public static void clearCache()
        {
        }

        public static void setRegion(int regionCode)
        {
        }

        public static void userEvent(int serverId, int roleId, string roleName, int roleLevel, string user, string action, string msg)
        {
        }

        public static void startEvent(string action, string msg)
        {
        }

        public static void openUrl(string url)
        {
        }

        public static void roleCreate(int serverId, int roleId, string roleName, int level, string user)
        {
        }

        public static void roleLogin(int serverId, int roleId, string roleName, int level, string user)
        {
        }

        public static void levelUp(int serverId, int roleId, string roleName, int roleLevel, string user)
        {
        }

        public static void reportPayment(int serverId, string userId, int payNum, string orderItem, string orderNo, string orderSign)
        {
        }

        public static void initThinkingDate(string appId, string serverUrl)
        {
        }

        public static void trackCreateRole(int serverId, string serverName, int roleId, string roleName, int level, int vipLevel, int num, int gameUserId, string user)
        {
        }

        public static void startTrack(int gameUserId, int roleId, string roleName, int level, int vipLevel, int serverId)
        {
        }

        public static void endTrack()
        {
        }

        public static void endTrackWithoutEvent()
        {
        }

        public static void trackUpdateTotalRevenue(int num)
        {
        }

        public static void trackUpdateName(string newName)
        {
        }

        public static void trackLevelUp(int level)
        {
        }

        public static void trackVipLevelUp(int vipLevel)
        {
        }

        public static void trackEvent(string eventName, string properties)
        {
        }

        public static void userSetOnce(string properties)
        {
        }

        public static void userSetOnce(string propertyName, string propertyValue)
        {
        }

        public static void setSuperProperties(string properties)
        {
        }

        public static void userSet(string properties)
        {
        }

        public static void userSet(string propertyName, string propertyValue)
        {
        }

        public static void userAdd(string properties)
        {
        }

        public static void userAdd(string propertyName, long propertyValue)
        {
        }
    }
}
