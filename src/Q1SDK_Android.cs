/*
 * Bridges the game's IQ1SDK interface to Java classes on Android through Unity's JNI wrappers.
 * Most calls go through a main wrapper class handle that is created on first use. A second handle
 * serves event logging and a third serves the open API, and each getter also captures the current
 * Unity activity. A cache keyed by class path serves arbitrary static calls. Results from Java
 * arrive through AndroidJavaProxy subclasses that each hold one delegate and mostly hand off to
 * the game thread through Q1Helper.RunOnGameThread. Init decides whether SetRegion is skipped, a
 * guest login stores the user ID that UserBind later reports, and many account operations only log
 * a warning.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using War.Script;

namespace WELVOBEX
{
    /// <summary>
    /// Each instance keeps one proxy object per callback kind and reuses it across calls. A second
    /// request of the same kind, made before the first answers, therefore replaces the delegate the
    /// first request would have reached.
    /// </summary>
    public class Q1SDK_Android : IQ1SDK
    {

        /// <summary>
        /// Static handle for the main wrapper class. GetPluginInstance creates it on first use, and
        /// it is null until then.
        /// </summary>
        private AndroidJavaClass pluginClass;
        private AndroidJavaClass pluginThinkingData;
        /// <summary>
        /// Handle for the event logger class, created on first use by GetPluginLogInstance.
        /// </summary>
        private AndroidJavaClass pluginLogClass;
        /// <summary>
        /// Handle for the open API class, created on first use by GetPluginOpenApiInstance.
        /// </summary>
        private AndroidJavaClass pluginOpenApiClass;
        /// <summary>
        /// Current Unity activity, refreshed whenever one of the three handles is first created. It
        /// stays null until then, which is why CheckDevicePermission can return false without
        /// asking Java.
        /// </summary>
        private AndroidJavaObject activity;
        /// <summary>
        /// Set by Init when the configured channel ID is a key in distrib_channels, and never
        /// cleared afterwards. SetRegion does nothing while it is true.
        /// </summary>
        private bool isMajia;
        /// <summary>
        /// User ID from the last guest login, kept as text. UserBind writes it without quotes into
        /// its JSON result, so "0" appears there until a guest login succeeds.
        /// </summary>
        private string userIDStr = "0";
        /// <summary>
        /// Code the Java side reports for a cancelled login, read once from a static field when the
        /// instance is constructed. Constructing this class therefore needs that Java class to be
        /// loadable.
        /// </summary>
        private int Q1_LOGIN_CANCEL = new AndroidJavaClass("com.q1.sdk.callback.Q1CallBackCode").GetStatic<int>("Q1_LOGIN_CANCEL");
        /// <summary>
        /// Code for a successful payment, read from the same Java class when the instance is
        /// constructed.
        /// </summary>
        public int Q1_PAY_SUCCESS = new AndroidJavaClass("com.q1.sdk.callback.Q1CallBackCode").GetStatic<int>("Q1_PAY_SUCCESS");

        /// <summary>
        /// Shared proxy for login results; Login replaces its delegate on each call.
        /// </summary>
        private Q1SDKLoginCallback loginCallback = new Q1SDKLoginCallback();

        /// <summary>
        /// Shared proxy for payment results; PayStrMoney and PayOrder both replace its delegate.
        /// </summary>
        private Q1SdkPayCallback paycallback = new Q1SdkPayCallback();

        /// <summary>
        /// Shared proxy for getLatestSession results.
        /// </summary>
        private Q1SdkLastSessionCallback sessionCallback = new Q1SdkLastSessionCallback();

        /// <summary>
        /// Proxy passed to every facebookShareUrL call.
        /// </summary>
        private Q1SDKShareCallback shareCallback = new Q1SDKShareCallback();
        /// <summary>
        /// Values stored by SetContext; a repeated key overwrites the earlier value.
        /// </summary>
        private readonly Dictionary<string, string> userContextData = new Dictionary<string, string>();
        /// <summary>
        /// Cache of class handles keyed by full class path, filled by GetPluginClassInstance.
        /// </summary>
        private Dictionary<string, AndroidJavaClass> pluginClassSet = new Dictionary<string, AndroidJavaClass>();

        /// <summary>
        /// Shared proxy for product lookups; QueryGoogleProductInfoById replaces its delegate.
        /// </summary>
        private QueryDetailCallback detailCallback = new QueryDetailCallback();

        /// <summary>
        /// Returns the main wrapper class handle, creating it and capturing the current activity on
        /// the first call only. The return type is AndroidJavaObject because AndroidJavaClass
        /// derives from it, so callers can still use CallStatic on the result.
        /// </summary>
        private AndroidJavaObject GetPluginInstance()
        {
            if (pluginClass == null)
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                this.activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                pluginClass = new AndroidJavaClass("com.q1.support.Q1SDKWrapper");
            }
            return pluginClass;
        }

        /// <summary>
        /// Calls a static method on the main wrapper by name. Any exception becomes a tracked
        /// event, with the message embedded in a JSON string, instead of propagating. Login goes
        /// through this path, so a bad method name does not throw to its caller.
        /// </summary>
        public void PluginInstCallStatic(string methodName, params object[] args)
        {
            try
            {
                GetPluginInstance().CallStatic(methodName, args);
            }
            catch (Exception e)
            {
                Q1SDK.Instance.TrackEvent("PluginInstCallStatic", "{\"message\":\"" + e.Message + "\"}");
            }
        }

        /// <summary>
        /// 获取class类
        /// </summary>
        /// <param name="packagePath">类全包名路径</param>
        public AndroidJavaClass GetPluginClassInstance(string packagePath)
        {
            // A null or empty path is rejected before the cache is touched, because Dictionary
            // keys cannot be null.
            if (string.IsNullOrEmpty(packagePath))
            {
                Debug.LogError("pachagePath 不能为空");
                return null;
            }
            try
            {
                // A cache hit returns the existing handle, so repeated calls for the same path
                // share one Java class reference.
                if (pluginClassSet.TryGetValue(packagePath, out AndroidJavaClass pluginClass))
                {
                    return pluginClass;
                }
                // If construction throws, nothing is cached and the next call with the same path
                // tries again. The caller gets null in that case.
                pluginClass = new AndroidJavaClass(packagePath);
                pluginClassSet[packagePath] = pluginClass;
                return pluginClass;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return null;
            }
        }

        /// <summary>
        /// Works like PluginInstCallStatic but targets the event logger class. Every log* method
        /// below goes through it, so a failed logging call only records a tracked event.
        /// </summary>
        public void PluginLogInstCallStatic(string methodName, params object[] args)
        {
            try
            {
                GetPluginLogInstance().CallStatic(methodName, args);
            }
            catch (Exception e)
            {
                Q1SDK.Instance.TrackEvent("PluginLogInstCallStatic", "{\"message\":\"" + e.Message + "\"}");
            }
        }

        /// <summary>
        /// Lazily creates the event logger handle. Like the other getters, it also refreshes the
        /// activity field.
        /// </summary>
        private AndroidJavaObject GetPluginLogInstance()
        {
            if (pluginLogClass == null)
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                this.activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                pluginLogClass = new AndroidJavaClass("com.q1.sdk.FbEventsLogger");
            }
            return pluginLogClass;
        }

        /// <summary>
        /// Lazily creates the open API handle used by GetCurrentUser, ShareFacebook and
        /// QueryGoogleProductInfoById.
        /// </summary>
        private AndroidJavaObject GetPluginOpenApiInstance()
        {
            if (pluginOpenApiClass == null)
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                this.activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                pluginOpenApiClass = new AndroidJavaClass("com.q1.sdk.Q1SdkOpenApi");
            }
            return pluginOpenApiClass;
        }

        /// <summary>
        /// Decides the channel flag from two JSON text assets in Resources; only the keys of
        /// distrib_channels matter, and their values are ignored. A missing asset or a missing
        /// CHANNEL_ID key throws out of this method rather than returning false. Otherwise the
        /// method returns true.
        /// </summary>
        public bool Init()
        {
            // 渠道判断是否为境外渠道
            TextAsset text = Resources.Load<TextAsset>("game_config");
            Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(text.text);
            text = Resources.Load<TextAsset>("distrib_channels");
            Dictionary<string, object> conData = (Dictionary<string, object>)Json.Deserialize(text.text);
            // Convert.ToString turns a numeric ID into its digits, so a config value of 1001
            // matches the key "1001".
            string channelId = Convert.ToString(data["CHANNEL_ID"]);
            if (conData.TryGetValue(channelId, out object value))
            {
                isMajia = true;
            }
            return true;
        }

        /// <summary>
        /// The methods from here down to IdAuth log a warning and never invoke their callback, so
        /// callers waiting on it get no answer.
        /// </summary>
        public void OneKeyLogin(string username, string pwd, LoginAction callback)
        {
            Debug.LogWarning("overseas 不支持 OneKeyLogin");
        }

        public void CheckRetrieveAccount(string account, Action<int> callback)
        {
            Debug.LogWarning("overseas 不支持 CheckRetrieveAccount");
        }

        public void CheckRetrieveCaptcha(string account, string captcha, Action<bool, string> callback)
        {
            Debug.LogWarning("overseas 不支持 CheckRetrieveCaptcha");
        }

        public void RetrievePwd(string account, string captcha, string newPwd, Action<bool, string> callback)
        {
            Debug.LogWarning("overseas 不支持 RetrievePwd");
        }

        public void RequestRegisterCaptcha(string phone, Action<bool, string> callback)
        {
            Debug.LogWarning("overseas 不支持 RequestRegisterCaptcha");
        }

        public void CheckRegisterCaptcha(string phone, string captcha, int isBind, Action<bool, string> callback)
        {
            Debug.LogWarning("overseas 不支持 CheckRegisterCaptcha");
        }

        public void RegisterByPhone(string phone, string captcha, string pwd, int isBind, Action<bool, string> callback)
        {
            Debug.LogWarning("overseas 不支持 RegisterByPhone");
        }

        public void CheckUsernameExists(string account, Action<bool, string> callback)
        {
            Debug.LogWarning("overseas 不支持 CheckUsernameExists");
        }

        public void RegisterByUsername(string account, string pwd, int isBind, Action<bool, string> callback)
        {
            Debug.LogWarning("overseas 不支持 RegisterByUsername");
        }

        public void IdAuth(string name, string idNumber, Action<bool, string> callback)
        {
            Debug.LogWarning("overseas 不支持 IdAuth");
        }

        /// <summary>
        /// Always reports the session as invalid and logs an error.
        /// </summary>
        public bool SessionValid()
        {
            Debug.LogError("overseas 不支持 SessionValid");
            return false;
        }

        /// <summary>
        /// Asks the Java side for the latest session; the answer arrives on the game thread through
        /// sessionCallback's success or failure method. If the static call itself throws, the
        /// exception is only tracked and the delegate is never called.
        /// </summary>
        public void getLatestSession(Action<bool, int, string> callback)
        {
            sessionCallback.callback = callback;
            try
            {
                GetPluginInstance().CallStatic("getLatestSession", sessionCallback);
            }
            catch (Exception e)
            {
                Q1SDK.Instance.TrackEvent("getLatestSession", "{\"message\":\"" + e.Message + "\"}");
            }
        }

        /// <summary>
        /// Reads the open info string from the current user object. A null string, or any exception
        /// including one from a null user, yields an empty string, so callers cannot tell "no user"
        /// from an error.
        /// </summary>
        public string GetCurrentUser()
        {
            try
            {
                AndroidJavaObject user = GetPluginOpenApiInstance().CallStatic<AndroidJavaObject>("currentUser");
                string content = user.Call<string>("getOpenInfo");
                return content == null ? string.Empty : content;
            }
            catch (Exception e)
            {
                Debug.LogWarning("currentUser:" + e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// The methods from here through BindConfirm each log a warning and never call back.
        /// </summary>
        public void SessionLogin(LoginAction callback)
        {
            Debug.LogWarning("overseas 不支持 SessionLogin");
        }

        public void LoginWithBind(string account, string pwd, int isBind, LoginAction callback)
        {
            Debug.LogWarning("overseas 不支持 LoginWithBind");
        }

        public void BindPhone(string phone, Action<bool, string> callback)
        {
            Debug.LogWarning("overseas 不支持 BindPhone");
        }

        public void BindPhoneConfirm(string phone, string captcha, Action<bool, string> callback)
        {
            Debug.LogWarning("overseas 不支持 BindPhoneConfirm");
        }

        public void PrepareBind(string account, Action<bool, int, int, string> callback)
        {
            Debug.LogWarning("overseas 不支持 PrepareBind");
        }

        public void BindCheck(string account, string captcha, Action<bool, string> callback)
        {
            Debug.LogWarning("overseas 不支持 BindCheck");
        }

        public void BindConfirm(string account, string captcha, string pw, Action<bool, string> callback)
        {
            Debug.LogWarning("overseas 不支持 BindConfirm");
        }

        /// <summary>
        /// Starts a login in which the ways argument is the Java method name, for example "login"
        /// or "guestLogin". The game callback receives status 0 for success, 1 for cancel and 2 for
        /// any other failure, always on the game thread.
        /// </summary>
        public void Login(LoginAction callback, string ways = "login")
        {
            // The delegate runs on whatever thread the Java side uses to call the proxy. The user
            // info object is read there, before the handoff to the game thread.
            loginCallback.callback = (bool success, int errCode, string msg, AndroidJavaObject userInfo) =>
            {
                Debug.LogFormat("WELVOBEX Login: {0} - {1}", success, errCode);
                if (!success)
                {
                    // Only the exact code in Q1_LOGIN_CANCEL maps to 1; every other error code
                    // maps to 2.
                    if (errCode == Q1_LOGIN_CANCEL)
                    {
                        Q1Helper.RunOnGameThread(() => callback(1, msg, null, null, null));
                    }
                    else
                    {
                        Q1Helper.RunOnGameThread(() => callback(2, msg, null, null, null));
                    }
                }
                else
                {
                    string token = userInfo.Call<string>("getSession");
                    string userID = userInfo.Call<int>("getUserId").ToString();
                    string openInfo = userInfo.Call<string>("getOpenInfo");
                    // Only a guest login records the ID; any other login leaves the earlier value,
                    // which UserBind later reports.
                    if (ways == "guestLogin")
                    {
                        this.userIDStr = userID;
                    }

                    Q1Helper.RunOnGameThread(() =>
                    {
                        // A success without a session token is still reported as a failure with
                        // status 2.
                        if (token != null)
                        {
                            callback(0, null, token, userID, openInfo);
                        }
                        else
                        {
                            callback(2, "Failed to get token", null, null, null);
                        }
                    });
                }



            };

            // If the Java call throws, the exception is tracked and the callback is never invoked.
            PluginInstCallStatic(ways, loginCallback);

        }

        /// <summary>
        /// Unlike PluginInstCallStatic, this method and most of the direct passthroughs below do
        /// not catch exceptions, so a JNI failure reaches the caller.
        /// </summary>
        public void Logout()
        {
            GetPluginInstance().CallStatic("logout");

        }

        /// <summary>
        /// The argument is used as the Java method name itself, so it must exactly match a static
        /// method on the wrapper.
        /// </summary>
        public void CallSDKonPauseonResume(string onPauseonResume)
        {
            GetPluginInstance().CallStatic(onPauseonResume);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void CallSDKInit()
        {
            // C# evaluates the receiver before the argument, so GetPluginInstance has set activity
            // before it is passed in. The boolean result is discarded.
            GetPluginInstance().CallStatic<bool>("init", activity);
        }

        public void ClearPlatformAccountCache()
        {
            GetPluginInstance().CallStatic("clearCache");
        }

        /// <summary>
        /// This identifier getter and the next three return whatever string the wrapper method
        /// returns, with no caching on this side.
        /// </summary>
        public string GetUUID()
        {
            return GetPluginInstance().CallStatic<string>("uuid");
        }

        public string GetImeiMD5()
        {
            return GetPluginInstance().CallStatic<string>("imeiMD5");
        }

        public string GetRadid()
        {
            return GetPluginInstance().CallStatic<string>("radid");
        }
        public string GetRsid()
        {
            return GetPluginInstance().CallStatic<string>("rsid");
        }

        /// <summary>
        /// Asks the activity object itself to check the permission. activity is null until a
        /// wrapper handle has been created, and in that case this returns false.
        /// </summary>
        public bool CheckDevicePermission(string permissionStr = "android.permission.RECORD_AUDIO")
        {
            return activity == null ? false : activity.Call<bool>("checkDevicePermission", permissionStr);
        }

        public void SetDebug(bool on)
        {
            GetPluginInstance().CallStatic("setLogcat", on);
            Debug.LogWarningFormat("WELVOBEX SDK set Logcat: {0}", on);
        }

        /// <summary>
        /// This integer-amount form only logs; PayStrMoney and PayOrder reach the Java pay method.
        /// </summary>
        public void Pay(int serverID, string userIdStr, int payNum, string orderItem, string orderNO, string orderSign, bool noLoginPay, Action<bool, int, string> callback)
        {
            Debug.LogWarning("overseas 不支持 Pay");
        }
        /// <summary>
        /// Passes the amount as text and the level as the seventh argument, with the currency fixed
        /// to "USD"; noLoginPay is not forwarded. The result comes back through the shared pay
        /// proxy. If the call throws, only a tracked event is recorded and the callback never runs.
        /// </summary>
        public void PayStrMoney(int serverID, string userIdStr, string payNum, string orderItem, string orderNO, string orderSign, bool noLoginPay, int level, Action<bool, int, string> callback)
        {
            this.paycallback.callback = callback;
            try
            {
                GetPluginInstance().CallStatic("pay", serverID, userIdStr, payNum, orderItem, orderNO, orderSign, level, "USD", paycallback);
            }
            catch (Exception e)
            {
                Q1SDK.Instance.TrackEvent("pay_str_call_catch_e", "{\"message\":\"" + e.Message + "\"}");
            }
        }

        /// <summary>
        /// Calls the same Java method name as PayStrMoney, but the seventh argument is the role ID
        /// string instead of the int level. JNI therefore matches the overload by argument type.
        /// </summary>
        public void PayOrder(int serverID, string userIdStr, string payNum, string orderItem, string orderNO, string orderSign, bool noLoginPay, int level, Action<bool, int, string> callback, string roleId)
        {
            this.paycallback.callback = callback;
            try
            {
                GetPluginInstance().CallStatic("pay", serverID, userIdStr, payNum, orderItem, orderNO, orderSign, roleId, "USD", paycallback);
            }
            catch (Exception e)
            {
                Q1SDK.Instance.TrackEvent("pay_str_call_catch_e", "{\"message\":\"" + e.Message + "\"}");
            }
        }

        /// <summary>
        /// The null check only affects the log text; msg is passed to Java unchanged.
        /// </summary>
        public  void UserEvent(int serverId, int roleId, string roleName, int roleLevel, string user, string action, string msg)
        {
            Debug.LogWarningFormat("userEvent: {0} {1} {2} {3} {4} {5} {6}", serverId, roleId, roleName, roleLevel, user, action, msg == null ? "msg is null" : msg);
            GetPluginInstance().CallStatic("userEvent", serverId, roleId, roleName, roleLevel, user, action, msg);
        }

        /// <summary>
        /// Calls any static Java method by class path and name. Arguments are converted in place
        /// according to the JNI type letters in argTypes, so the caller's arg array is modified.
        /// Example: argTypes ["I", "", "Z"] with arg ["5", "x", "true"] becomes [5, "x", true]
        /// before the call.
        /// </summary>
        public void CallStatic(string classPath, string methodName, string[] argTypes, params object[] arg)
        {
            // Checked here as well as in GetPluginClassInstance so that the log names this method.
            if (string.IsNullOrEmpty(classPath))
            {
                Debug.LogError("CallStatic classPath is null, name:" + classPath);
                return;
            }

            AndroidJavaClass javaClass = GetPluginClassInstance(classPath);
            if (javaClass == null)
            {
                Debug.LogError("CallStatic javaClass is null, name:" + classPath);
                return;
            }
            //做下类型转换
            try
            {
                // arg is indexed by position in argTypes, so argTypes must not be longer than arg.
                // An IndexOutOfRangeException, a null argTypes or a failed conversion is caught
                // below, and the Java call is then skipped.
                for (int i = 0; i < argTypes.Length; ++i)
                {
                    string typeName = argTypes[i];
                    // An empty entry leaves that argument unconverted, which lets strings and
                    // objects pass through as they are.
                    if (string.IsNullOrEmpty(typeName))
                    {
                        continue;
                    }
                    switch (typeName)
                    {
                        case "Z":
                            arg[i] = Convert.ToBoolean(arg[i]);
                            break;
                        case "B":
                            arg[i] = Convert.ToByte(arg[i]);
                            break;
                        case "C":
                            arg[i] = Convert.ToChar(arg[i]);
                            break;
                        case "S":
                            arg[i] = Convert.ToInt16(arg[i]);
                            break;
                        case "I":
                            arg[i] = Convert.ToInt32(arg[i]);
                            break;
                        case "J":
                            arg[i] = Convert.ToInt64(arg[i]);
                            break;
                        case "F":
                            arg[i] = Convert.ToSingle(arg[i]);
                            break;
                        case "D":
                            arg[i] = Convert.ToDouble(arg[i]);
                            break;
                        // An unknown letter only logs; the argument stays as it was and the call
                        // still goes ahead.
                        default:
                            Debug.LogError("不支持的格式");
                            break;
                    }
                }

                // Any exception from the Java side is logged together with the method name rather
                // than rethrown.
                javaClass.CallStatic(methodName, arg);
            }
            catch (Exception e)
            {
                Debug.LogError(methodName + " exception:" + e);
            }

        }

        public void StartEvent(string action, string msg)
        {
            Debug.LogWarningFormat("startEvent: {0} {1}", action, msg == null ? "msg is null" : msg);
            GetPluginInstance().CallStatic("startEvent", action, msg);
        }

        public void OpenUrl(string url)
        {
            GetPluginInstance().CallStatic("openUrl", url);
        }

        public void RoleCreate(int serverId, int roleId, string roleName, int level, string user)
        {
            GetPluginInstance().CallStatic("roleCreate", serverId, roleId, roleName, level, user);
        }

        public  void RoleLogin(int serverId, int roleId, string roleName, int level, string user)
        {
            GetPluginInstance().CallStatic("roleLogin", serverId, roleId, roleName, level, user);
        }

        /// <summary>
        /// Passes payNum as an int, unlike the string amounts used by the pay methods.
        /// </summary>
        public void ReportPayment(int serverID, string userIdStr, int payNum, string orderItem, string orderNO, string orderSign)
        {
            GetPluginInstance().CallStatic("reportPayment", serverID, userIdStr, payNum, orderItem, orderNO, orderSign);
        }

        /// <summary>
        /// Always 0 on this platform.
        /// </summary>
        public int GetIdAuth()
        {
            Debug.LogWarning("nothing to do");
            return 0;
        }

        /// <summary>
        /// This overload only logs; the callback is never called.
        /// </summary>
        public void IdAuth(bool closeable, Action<bool> callback)
        {
            Debug.LogWarning("nothing to do");
        }

        /// <summary>
        /// Binds the current account to another platform. The Java side takes a partner ID one
        /// lower than platform, so platform 2 is sent as 1, while the success JSON reports the
        /// original 2. Outcomes map to code 0 for success, 1 for already bound and 2 for errors.
        /// </summary>
        public void UserBind(int platform, BindAction callback)
        {

            // A new proxy is created for each call, unlike the shared ones, so overlapping bind
            // requests each keep their own delegate.
            Q1BindingCallback q1BindingCallback = new Q1BindingCallback();
            q1BindingCallback.callback = (bool success, int errCode, string msg, AndroidJavaObject userInfo) =>
            {
                Debug.LogFormat("WELVOBEX Login: {0} - {1}", success, errCode);
                if (!success)
                {
                    // hasBound reports errCode 0 and onError reports -1, so 0 on this failure path
                    // means already bound.
                    if (errCode == 0)
                    {
                        Q1Helper.RunOnGameThread(() => callback(false, 1, null, null));
                    }
                    else
                    {
                        Q1Helper.RunOnGameThread(() => callback(false, 2, null, null));
                    }
                }
                else
                {
                    Q1Helper.RunOnGameThread(() =>
                    {
                        // userIDStr is inserted without quotes, so the user field is a JSON
                        // number, for example {"user":123,"partner_id":2}.
                        callback(true, 0, string.Empty, "{\"user\":" + userIDStr + ",\"partner_id\":" + platform + "}");
                    });
                }
            };

            int partnerId = platform - 1;
            GetPluginInstance().CallStatic("userBind", partnerId, q1BindingCallback);
        }

        /// <summary>
        /// Returns the wrapper's visitor flag directly; exceptions propagate.
        /// </summary>
        public bool Visitor()
        {

            return GetPluginInstance().CallStatic<bool>("visitor");
        }

        /// <summary>
        /// Stores the value only in the local dictionary; nothing is sent to Java here.
        /// </summary>
        public void SetContext(string key, string value)
        {
            userContextData[key] = value;
        }

        /// <summary>
        /// Shares through the open API class; the outcome arrives via shareCallback.
        /// </summary>
        public void ShareFacebook(string url)
        {
            Debug.LogWarningFormat("ShareFacebook: {0}", url);
            GetPluginOpenApiInstance().CallStatic("facebookShareUrL", url, shareCallback);
        }

        /// <summary>
        /// The result arrives through the shared detail proxy. That proxy calls the delegate on the
        /// Java caller's thread without switching to the game thread.
        /// </summary>
        public void QueryGoogleProductInfoById(string id, Action<bool, int, string> callback)
        {
            detailCallback.callback = callback;
            GetPluginOpenApiInstance().CallStatic("queryGoogleProductInfoById", id, detailCallback);
        }

        /// <summary>
        /// Skipped entirely once Init has set isMajia, so Init must run first for the skip to take
        /// effect.
        /// </summary>
        public void SetRegion(int regionCode)
        {
            if (isMajia)
            {
                return;
            }
            Debug.LogWarningFormat("setRegion: {0}", regionCode);
            GetPluginInstance().CallStatic("setRegion", regionCode);
        }

        public void InitThinkingDate(string thinkingAppId, string serverUrl)
        {
            Debug.LogWarningFormat("initThinkingDate: {0} {1}", thinkingAppId, serverUrl);
            // Forwards the app ID and server URL to the wrapper; exceptions are not caught.
            GetPluginInstance().CallStatic("initThinkingDate", thinkingAppId, serverUrl);
        }

        public void TrackCreateRole(int serverId, string serverName, int roleId, string roleName, int level, int vipLevel, int num, int gameUserId, string user)
        {
            Debug.LogWarningFormat("trackCreateRole: {0} {1} {2} {3} {4} {5} {6} {7} {8}", serverId, serverName, roleId, roleName, level, vipLevel, num, gameUserId, user);
            GetPluginInstance().CallStatic("trackCreateRole", serverId, serverName, roleId, roleName, level, vipLevel, num, gameUserId, user);
        }

        public void StartTrack(int gameUserId, int roleId, string roleName, int level, int vipLevel, int serverID)
        {
            Debug.LogWarningFormat("startTrack: {0} {1} {2} {3} {4} {5}", roleId, roleName, level, vipLevel, serverID, gameUserId);
            GetPluginInstance().CallStatic("startTrack", gameUserId, roleId, roleName, level, vipLevel, serverID);
        }

        public void EndTrack()
        {
            Debug.LogWarningFormat("endTrack");
            GetPluginInstance().CallStatic("endTrack");
        }

        public void EndTrackWithoutEvent()
        {
            Debug.LogWarningFormat("endTrackWithoutEvent");
            GetPluginInstance().CallStatic("endTrackWithoutEvent");
        }

        /// <summary>
        /// This Track* method and the ones below each log their arguments as a warning and forward
        /// them, in the same order, to the wrapper method of the same name.
        /// </summary>
        public void TrackUpdateTotalRevenue(int num)
        {
            Debug.LogWarningFormat("trackUpdateTotalRevenue: {0}", num);
            GetPluginInstance().CallStatic("trackUpdateTotalRevenue", num);
        }

        public void TrackUpdateName(string newName)
        {
            Debug.LogWarningFormat("trackUpdateName: {0}", newName);
            GetPluginInstance().CallStatic("trackUpdateName", newName);
        }

        public void TrackLevelUp(int level)
        {
            Debug.LogWarningFormat("trackLevelUp: {0}", level);
            GetPluginInstance().CallStatic("trackLevelUp", level);
        }

        public void LevelUp(int serverId, int roleId, string roleName, int roleLevel, string user)
        {
            Debug.LogWarningFormat("LevelUp: {0}  {1}  {2}  {3}  {4}", serverId, roleId, roleName, roleLevel, user);
            GetPluginInstance().CallStatic("levelUp", serverId, roleId, roleName, roleLevel, user);
        }

        public void TrackVipLevelUp(int vipLevel)
        {
            Debug.LogWarningFormat("trackVipLevelUp: {0}", vipLevel);
            GetPluginInstance().CallStatic("trackVipLevelUp", vipLevel);
        }

        public void TrackEvent(string eventName, string properties)
        {
            GetPluginInstance().CallStatic("trackEvent", eventName, properties);
        }

        /// <summary>
        /// The single-pair form below shares this Java method name, so JNI picks the overload by
        /// argument count.
        /// </summary>
        public void UserSetOnce(string properties)
        {
            Debug.LogWarningFormat("UserSetOnce: {0}", properties);
            GetPluginInstance().CallStatic("userSetOnce", properties);
        }

        public void UserSetOnceSingle(string propertyName, string propertyValue)
        {
            Debug.LogWarningFormat("UserSetOnceSingle: {0} {1}", propertyName, propertyValue);
            GetPluginInstance().CallStatic("userSetOnce", propertyName, propertyValue);
        }

        public void SetSuperProperties(string properties)
        {
            Debug.LogWarningFormat("setSuperProperties: {0}", properties);
            GetPluginInstance().CallStatic("setSuperProperties", properties);
        }

        public void UserSet(string properties)
        {
            Debug.LogWarningFormat("userSet: {0}", properties);
            GetPluginInstance().CallStatic("userSet", properties);
        }

        public void UserSetSingle(string propertyName, string propertyValue)
        {
            Debug.LogWarningFormat("userSet: {0} {1}", propertyName, propertyValue);
            GetPluginInstance().CallStatic("userSet", propertyName, propertyValue);
        }

        public void UserAdd(string properties)
        {
            Debug.LogWarningFormat("userAdd: {0}", properties);
            GetPluginInstance().CallStatic("userAdd", properties);
        }

        /// <summary>
        /// propertyValue is a long, so JNI looks for a Java long parameter.
        /// </summary>
        public void UserAddSingle(string propertyName, long propertyValue)
        {
            Debug.LogWarningFormat("userAdd: {0} {1}", propertyName, propertyValue);
            GetPluginInstance().CallStatic("userAdd", propertyName, propertyValue);
        }

        /// <summary>
        /// Each log* method forwards its arguments unchanged to the event logger class. Overloads
        /// such as the two logAddToCartEvent forms are therefore resolved on the Java side by
        /// argument count and type.
        /// </summary>
        public void logAchieveLevelEvent(string level)
        {
            PluginLogInstCallStatic("logAchieveLevelEvent", level);
        }

        public void logAdClickEvent(string adType)
        {
            PluginLogInstCallStatic("logAdClickEvent", adType);
        }

        public void logAdImpressionEvent(string adType)
        {
            PluginLogInstCallStatic("logAdImpressionEvent", adType);
        }

        public void logAddPaymentInfoEvent(bool success, double sumCents)
        {
            PluginLogInstCallStatic("logAddPaymentInfoEvent", success, sumCents);
        }

        public void logAddToCartEvent(string contentData, string contentId, string contentType, string currency, double price)
        {
            PluginLogInstCallStatic("logAddToCartEvent", contentData, contentId, contentType, currency, price);
        }

        public void logAddToCartEvent(string contentData, string contentId, string contentType, double price)
        {
            PluginLogInstCallStatic("logAddToCartEvent", contentData, contentId, contentType, price);
        }

        public void logAddToWishlistEvent(string contentData, string contentId, string currency, double price)
        {
            PluginLogInstCallStatic("logAddToWishlistEvent", contentData, contentId, currency, price);
        }

        public void logAddToWishlistEvent(string contentData, string contentId, string contentType, string currency, double price)
        {
            PluginLogInstCallStatic("logAddToWishlistEvent", contentData, contentId, contentType, currency, price);
        }

        public void logCompleteRegistrationEvent(string registrationMethod)
        {
            PluginLogInstCallStatic("logCompleteRegistrationEvent", registrationMethod);
        }

        public void logCompleteTutorialEvent(string contentData, string contentId, bool success)
        {
            PluginLogInstCallStatic("logCompleteTutorialEvent", contentData, contentId, success);
        }

        public void logContactEvent()
        {
            PluginLogInstCallStatic("logContactEvent");
        }

        public void logCustomizeProductEvent()
        {
            PluginLogInstCallStatic("logCustomizeProductEvent");
        }

        public void logDonateEvent()
        {
            PluginLogInstCallStatic("logDonateEvent");
        }

        public void logFindLocationEvent()
        {
            PluginLogInstCallStatic("logFindLocationEvent");
        }

        public void logInitiateCheckoutEvent(string contentData, string contentId, string contentType, int numItems, bool paymentInfoAvailable, string currency, double totalPrice)
        {
            PluginLogInstCallStatic("logInitiateCheckoutEvent", contentData, contentId, contentType, numItems, paymentInfoAvailable, currency, totalPrice);
        }

        public void logRateEvent(string contentType, string contentData, string contentId, int maxRatingValue, double ratingGiven)
        {
            PluginLogInstCallStatic("logRateEvent", contentType, contentData, contentId, maxRatingValue, ratingGiven);
        }

        public void logScheduleEvent()
        {
            PluginLogInstCallStatic("logScheduleEvent");
        }

        public void logSearchEvent(string contentType, string contentData, string contentId, string searchstring, bool success)
        {
            PluginLogInstCallStatic("logSearchEvent", contentType, contentData, contentId, searchstring, success);
        }

        public void logSpendCreditsEvent(string contentData, string contentId, string contentType, double totalValue)
        {
            PluginLogInstCallStatic("logSpendCreditsEvent", contentData, contentId, contentType, totalValue);
        }

        public void logStartTrialEvent(string orderId, string currency, double price)
        {
            PluginLogInstCallStatic("logStartTrialEvent", orderId, currency, price);
        }

        public void logSubmitApplicationEvent()
        {
            PluginLogInstCallStatic("logSubmitApplicationEvent");
        }

        public void logSubscribeEvent(string orderId, string currency, double price)
        {
            PluginLogInstCallStatic("logSubscribeEvent", orderId, currency, price);
        }

        public void logUnlockAchievementEvent(string description)
        {
            PluginLogInstCallStatic("logUnlockAchievementEvent", description);
        }

        public void logViewContentEvent(string contentType, string contentData, string contentId, string currency, double price)
        {
            PluginLogInstCallStatic("logViewContentEvent", contentType, contentData, contentId, currency, price);
        }

        public void logPurchase(double amount, string currency, string id)
        {
            PluginLogInstCallStatic("logPurchase", amount, currency, id);
        }

        public void logPurchaseWithRMB(double amount, string id)
        {
            PluginLogInstCallStatic("logPurchaseWithRMB", amount, id);
        }

        public void logPurchaseWithUSD(double amount, string id)
        {
            PluginLogInstCallStatic("logPurchaseWithUSD", amount, id);
        }

        public void logCustomEvent(string eventName, string data)
        {
            PluginLogInstCallStatic("logCustomEvent", eventName, data);
        }


        /// <summary>
        /// Receives payment results from Java. onResponse always reports success with the given
        /// code, and onErrorResponse reports failure, replacing a null message with an empty
        /// string. Both hand off to the game thread.
        /// </summary>
        class Q1SdkPayCallback : AndroidJavaProxy
        {
            public Action<bool, int, string> callback;
            public Q1SdkPayCallback() : base("com.q1.sdk.callback.IQ1SdkPayCallback")
            {
            }

            public void onResponse(int code, string message)
            {
                Debug.LogWarning("Q1Callback onPay success");
                try
                {
                    // The try only covers scheduling, so an exception thrown later by the delegate
                    // on the game thread is not caught here.
                    Q1Helper.RunOnGameThread(() => callback(true, code, message));
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("Q1Callback onPay: {0}", e.Message);
                    Q1SDK.Instance.TrackEvent("pay_success_catch_e", "{\"message\":\"" + e.Message + "\"}");
                }
            }
            public void onErrorResponse(int code, string message)
            {
                Debug.LogWarning("Q1Callback onPay error");
                try
                {
                    Q1Helper.RunOnGameThread(() => callback(false, code, message == null ? string.Empty : message));
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("Q1Callback onPay Error: {0}", e.Message);
                    Q1SDK.Instance.TrackEvent("pay_failure_catch_e", "{\"message\":\"" + e.Message + "\"}");
                }
            }
        }

        /// <summary>
        /// Receives session results. Unlike in the pay proxy, the try sits inside the game-thread
        /// action, so exceptions thrown by the delegate are caught and tracked.
        /// </summary>
        class Q1SdkLastSessionCallback : AndroidJavaProxy
        {
            public Action<bool, int, string> callback;
            public Q1SdkLastSessionCallback() : base("com.q1.sdk.abroad.callback.SessionCallback")
            {
            }

            public void success(string session)
            {
                Debug.LogWarning("Session success");
                Q1Helper.RunOnGameThread(() =>
                {
                    try
                    {
                        callback(true, 0, session);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("Q1Callback getLatestSession: {0}", e.Message);
                        Q1SDK.Instance.TrackEvent("last_session_valid", "{\"message\":\"" + e.Message + "\"}");
                    }
                });
            }
            public void failure(int id, string msg)
            {
                Debug.LogWarning("Session failure");
                Q1Helper.RunOnGameThread(() =>
                {
                    try
                    {
                        callback(false, id, msg == null ? string.Empty : msg);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("Q1Callback getLatestSession Error: {0}", e.Message);
                        Q1SDK.Instance.TrackEvent("last_session_valid", "{\"message\":\"" + e.Message + "\"}");
                    }
                });
            }
        }
        /// <summary>
        /// Receives bind results. onSuccess and onError switch to the game thread, while hasBound
        /// calls the delegate directly. UserBind's delegate switches threads itself, so the final
        /// game callback still runs on the game thread.
        /// </summary>
        class Q1BindingCallback : AndroidJavaProxy
        {
            public Action<bool, int, string, AndroidJavaObject> callback;
            public Q1BindingCallback() : base("com.q1.sdk.callback.IQ1BindingCallback")
            {
            }

            public void onSuccess(AndroidJavaObject info)
            {
                Q1Helper.RunOnGameThread(() =>
                {
                    try
                    {
                        callback(true, 0, null, info);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("Q1Callback onLogin: {0}", e.Message);
                    }

                });
            }
            public void hasBound()
            {
                try
                {
                    // Failure with code 0 is what UserBind reads as already bound.
                    callback(false, 0, string.Empty, null);
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("Q1Callback hasBound: {0}", e.Message);

                }
            }

            public void onError(string msg)
            {
                Q1Helper.RunOnGameThread(() =>
                {
                    try
                    {
                        // -1 marks a bind error, which UserBind maps to code 2.
                        callback(false, -1, msg, null);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("Q1Callback onError: {0}", e.Message);
                    }

                });
            }
        }
        /// <summary>
        /// Receives login results and calls the delegate directly on the calling thread, leaving
        /// the thread handoff to the delegate that Login sets.
        /// </summary>
        class Q1SDKLoginCallback : AndroidJavaProxy
        {
            public Action<bool, int, string, AndroidJavaObject> callback;
            public Q1SDKLoginCallback() : base("com.q1.sdk.callback.IQ1SdkLoginCallback")
            {
            }


            public void onLogin(AndroidJavaObject info)
            {
                try
                {
                    callback(true, 0, null, info);
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("Q1Callback onLogin: {0}", e.Message);
                }
            }
            public void onError(int errorCode, string msg)
            {
                try
                {
                    callback(false, errorCode, msg, null);
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("Q1Callback onError: {0}", e.Message);
                }
            }

        }

        /// <summary>
        /// Receives share results. Cancel and failure both report false with code 0; only the
        /// message tells them apart, null on cancel and the Java message on failure.
        /// </summary>
        class Q1SDKShareCallback : AndroidJavaProxy
        {
            public Action<bool, int, string> callback;
            public Q1SDKShareCallback() : base("com.q1.sdk.abroad.callback.ShareCallback")
            {
            }

            public void onSuccess()
            {
                Debug.LogWarning("Q1Callback facebook share success");
                Q1Helper.RunOnGameThread(() =>
                {
                    try
                    {
                        callback(true, 0, null);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("Q1Callback onSuccess: {0}", e.Message);
                    }
                });
            }
            public void onFailed(string message)
            {
                Debug.LogWarning("Q1Callback facebook share failed");
                Q1Helper.RunOnGameThread(() =>
                {
                    try
                    {
                        callback(false, 0, message);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("Q1Callback onFailed: {0}", e.Message);
                    }
                });
            }
            public void onCancel()
            {
                Debug.LogWarning("Q1Callback facebook share cancel");
                Q1Helper.RunOnGameThread(() =>
                {
                    try
                    {
                        callback(false, 0, null);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("Q1Callback onCancel: {0}", e.Message);
                    }
                });
            }
        }

        /// <summary>
        /// Receives product lookup results and calls the delegate directly, without the game-thread
        /// handoff or exception handling used by the other proxies. Failures carry only a code and
        /// an empty string.
        /// </summary>
        private class QueryDetailCallback : AndroidJavaProxy
        {
            public Action<bool, int, string> callback;
            public QueryDetailCallback() : base("com.q1.sdk.abroad.callback.QueryDetailCallback")
            {
            }
            public void success(string result)
            {
                callback(true, 0, result);
            }
            public void failed(int code)
            {
                callback(false, code, string.Empty);
            }
        }
    }
}
