/*
 * Drives each public operation of the shared kit from Q1SDK.Instance and checks, through the JNI
 * record that KitTest reads, which Java method each one reached and with what arguments.
 * Operations that answer through a callback are checked in two steps: the call queues the answer,
 * and Frame() runs the helper's Update, during which the tests expect the answer to arrive. The
 * kit, the device's granted permissions and the record are shared across the run, so each test
 * looks only at the newest call of a method name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using com.q1.sdk;
using com.q1.sdk.callback;
using com.q1.support;
using com.unity3d.player;
using UnityEngine;
using Xunit;

namespace WELVOBEX.Tests
{
    /// <summary>
    /// One test for each job of ../shared/JOBS.md, through Q1SDK.Instance.
    /// </summary>
    public class JobTests : KitTest
    {
        [Fact]
        public void StartMakesOneKitWithItsHelperAndReachesTheWrapper()
        {
            // Creating Q1SDK.Instance is expected to yield the Android kit and a game object named
            // Q1Helper, which Frame() needs in order to run Update.
            Assert.IsType<Q1SDK_Android>(sdk);
            Assert.Same(sdk, Q1SDK.Instance);
            Assert.NotNull(GameObject.Find("Q1Helper"));

            // Each of these four calls should leave a recorded Java call, and SetDebug(true) is
            // expected to show up as setLogcat rather than under its own name.
            sdk.CallSDKInit();
            sdk.SetDebug(true);
            sdk.CallSDKonPauseonResume("onPause");
            sdk.CallSDKonPauseonResume("onResume");

            // Assert.Single also fails if init received more or fewer than one argument, and that
            // argument only has to be some AndroidJavaObject.
            Assert.IsAssignableFrom<AndroidJavaObject>(Assert.Single(LastCall("init").Args));
            AssertReached("setLogcat", true);
            AssertReached("onPause");
            AssertReached("onResume");
        }

        [Fact]
        public void InitReadsTheChannelAndSetRegionReachesTheKit()
        {
            // Init is expected to return true with the shipped channel file in Resources, and
            // SetRegion(3) then passes 3 through to setRegion.
            Assert.True(sdk.Init());
            sdk.SetRegion(3);

            AssertReached("setRegion", 3);
        }

        [Fact]
        public void LoginAnswersOnTheGameThreadWithTheKitsUser()
        {
            (int, string, string, string, string)? login = null;

            // The Null check right after the call shows the answer is held back until a frame
            // runs.
            sdk.Login((code, msg, token, userId, openInfo) => login = (code, msg, token, userId, openInfo));
            Assert.Null(login);
            Frame();

            UserInfo user = Q1SdkOpenApi.currentUser();
            // The expected answer is built from the wrapper's current user: code 0, no message,
            // the session as the token and the numeric user id turned into a string.
            Assert.Equal((0, null, user.getSession(), user.getUserId().ToString(), user.getOpenInfo()), login);
            // Visitor() is false after an ordinary login and true after a guestLogin sign-in.
            Assert.False(sdk.Visitor());

            Assert.Equal(0, SignIn("guestLogin")?.code);
            Assert.True(sdk.Visitor());
            sdk.Logout();
            sdk.ClearPlatformAccountCache();
            // Only the fact that logout and clearCache were reached is checked, not their
            // arguments.
            Assert.NotNull(LastCall("logout"));
            Assert.NotNull(LastCall("clearCache"));
        }

        [Fact]
        public void SessionAndUserComeFromTheSignedInAccount()
        {
            var login = SignIn();
            (bool, int, string)? session = null;

            sdk.getLatestSession((ok, code, value) => session = (ok, code, value));
            Frame();

            // The session handed back is the token that login delivered, and GetCurrentUser
            // returns the login's openInfo, yet SessionValid is still expected to be false.
            Assert.Equal((true, 0, login?.token), session);
            Assert.Equal(login?.openInfo, sdk.GetCurrentUser());
            Assert.False(sdk.SessionValid());
        }

        [Fact]
        public void DeviceValuesAndPermissionsComeFromTheDevice()
        {
            sdk.CallSDKInit();

            // Each device value must equal the wrapper's own static answer, so only equality is
            // checked, not any format.
            Assert.Equal(Q1SDKWrapper.uuid(), sdk.GetUUID());
            Assert.Equal(Q1SDKWrapper.imeiMD5(), sdk.GetImeiMD5());
            Assert.Equal(Q1SDKWrapper.radid(), sdk.GetRadid());
            Assert.Equal(Q1SDKWrapper.rsid(), sdk.GetRsid());
            // Permissions live on the static UnityPlayer.currentActivity, so the CAMERA grant
            // below lasts for the rest of the run, and this check is false only if no earlier test
            // granted CAMERA.
            Assert.False(sdk.CheckDevicePermission("android.permission.CAMERA"));
            UnityPlayer.currentActivity.Grant("android.permission.CAMERA");
            Assert.True(sdk.CheckDevicePermission("android.permission.CAMERA"));
        }

        [Fact]
        public void PaymentIsAnsweredUnpaidAndReported()
        {
            (bool, int, string)? result = null;

            sdk.PayStrMoney(1, "u1", "4.99", "gems", "order-1", "sign", false, 12, (ok, code, msg) => result = (ok, code, msg));
            Frame();
            sdk.ReportPayment(1, "u1", 499, "gems", "order-1", "sign");

            Assert.False(result?.Item1);
            // The range [..8] takes arguments 0 to 7: the price string passes unchanged, the bool
            // is not among them, 12 follows "sign" and "USD" is added. Anything after index 7 is
            // not checked.
            Assert.Equal(new object[] { 1, "u1", "4.99", "gems", "order-1", "sign", 12, "USD" }, LastCall("pay").Args[..8]);
            // ReportPayment passes its integer amount, 499 here, unchanged.
            AssertReached("reportPayment", 1, "u1", 499, "gems", "order-1", "sign");
        }

        [Fact]
        public void UserBindSendsThePartnerIdAndReportsTheGuest()
        {
            // Binding needs a signed-in account, so the test signs in as a guest first, and the
            // guest's userId goes into the expected data.
            var guest = SignIn("guestLogin");
            (bool, int, string, string)? result = null;

            sdk.UserBind(3, (ok, code, msg, data) => result = (ok, code, msg, data));
            Frame();

            // The test passed 3 but expects 2 as the first argument of userBind, and the 3 comes
            // back only as partner_id in the data.
            Assert.Equal(2, LastCall("userBind").Args[0]);
            // For a guest userId of 1234 the expected data is {"user":1234,"partner_id":3}, and
            // the expected message is empty rather than null.
            Assert.Equal((true, 0, "", "{\"user\":" + guest?.userId + ",\"partner_id\":3}"), result);
        }

        [Fact]
        public void GameEventsReachTheWrapperWithTheirValues()
        {
            // Each call is checked right after it is made, and a null argument is expected to
            // arrive as null.
            sdk.UserEvent(1, 2, "hero", 3, "u1", "enter", null);
            AssertReached("userEvent", 1, 2, "hero", 3, "u1", "enter", null);
            sdk.StartEvent("boot", "msg");
            AssertReached("startEvent", "boot", "msg");
            sdk.RoleCreate(1, 2, "hero", 3, "u1");
            AssertReached("roleCreate", 1, 2, "hero", 3, "u1");
            sdk.RoleLogin(1, 2, "hero", 4, "u1");
            AssertReached("roleLogin", 1, 2, "hero", 4, "u1");
            sdk.LevelUp(1, 2, "hero", 5, "u1");
            AssertReached("levelUp", 1, 2, "hero", 5, "u1");
            sdk.OpenUrl("https://example.test");
            AssertReached("openUrl", "https://example.test");
        }

        [Fact]
        public void AnalyticsReachTheWrapperWithTheirValues()
        {
            // The Single variants reach the same Java method as their JSON forms, only with two
            // arguments. That is why each call is checked before the next: LastCall sees only the
            // newest call of a name.
            sdk.InitThinkingDate("app", "https://track.test");
            AssertReached("initThinkingDate", "app", "https://track.test");
            sdk.TrackCreateRole(1, "s1", 2, "hero", 3, 4, 5, 6, "u1");
            AssertReached("trackCreateRole", 1, "s1", 2, "hero", 3, 4, 5, 6, "u1");
            sdk.StartTrack(6, 2, "hero", 3, 4, 1);
            AssertReached("startTrack", 6, 2, "hero", 3, 4, 1);
            sdk.EndTrack();
            AssertReached("endTrack");
            sdk.EndTrackWithoutEvent();
            AssertReached("endTrackWithoutEvent");
            sdk.TrackUpdateTotalRevenue(99);
            AssertReached("trackUpdateTotalRevenue", 99);
            sdk.TrackUpdateName("hero2");
            AssertReached("trackUpdateName", "hero2");
            sdk.TrackLevelUp(7);
            AssertReached("trackLevelUp", 7);
            sdk.TrackVipLevelUp(2);
            AssertReached("trackVipLevelUp", 2);
            sdk.TrackEvent("quest", "{\"id\":1}");
            AssertReached("trackEvent", "quest", "{\"id\":1}");
            sdk.UserSetOnce("{\"a\":1}");
            AssertReached("userSetOnce", "{\"a\":1}");
            sdk.UserSetOnceSingle("a", "1");
            AssertReached("userSetOnce", "a", "1");
            sdk.SetSuperProperties("{\"b\":2}");
            AssertReached("setSuperProperties", "{\"b\":2}");
            sdk.UserSet("{\"c\":3}");
            AssertReached("userSet", "{\"c\":3}");
            sdk.UserSetSingle("c", "3");
            AssertReached("userSet", "c", "3");
            sdk.UserAdd("{\"d\":4}");
            AssertReached("userAdd", "{\"d\":4}");
            // The L suffix matters because Assert.Equal compares boxed values, and a boxed int 4
            // does not equal a boxed long 4.
            sdk.UserAddSingle("d", 4L);
            AssertReached("userAdd", "d", 4L);
        }

        [Fact]
        public void AdEventsReachTheLoggerWithTheirTypes()
        {
            sdk.logInitiateCheckoutEvent("data", "id", "type", 2, true, "USD", 9.5);

            AssertReached("logInitiateCheckoutEvent", "data", "id", "type", 2, true, "USD", 9.5);
            // The Class check shows this event goes to the ad logger class, not to the wrapper
            // that the other events reach.
            Assert.Equal("com.q1.sdk.FbEventsLogger", LastCall("logInitiateCheckoutEvent").Class);
        }

        [Fact]
        public void CallStaticConvertsByJniLetterAndCalls()
        {
            // The letter "I" turns the string "42" into the int 42 before the call.
            sdk.CallStatic("com.q1.support.Q1SDKWrapper", "setRegion", new[] { "I" }, "42");

            AssertReached("setRegion", 42);
        }

        [Fact]
        public void ShareFacebookReachesTheOpenApi()
        {
            sdk.ShareFacebook("https://share.test");

            JavaCall call = LastCall("facebookShareUrL");
            Assert.Equal("https://share.test", call.Args[0]);
            // Besides the URL, the share call is expected to receive an AndroidJavaProxy as its
            // second argument.
            Assert.IsAssignableFrom<AndroidJavaProxy>(call.Args[1]);
        }

        [Fact]
        public void ProductQueryAnswersTheStoresDetail()
        {
            Q1SdkOpenApi.AddProduct("gems_100", "{\"price\":\"$0.99\"}");
            (bool, int, string)? result = null;

            // No Frame() follows, so the answer is expected to arrive during the call itself.
            sdk.QueryGoogleProductInfoById("gems_100", (ok, code, detail) => result = (ok, code, detail));

            Assert.Equal((true, 0, "{\"price\":\"$0.99\"}"), result);
        }

        [Fact]
        public void SetContextKeepsThePair()
        {
            sdk.SetContext("server", "s1");

            // The userContextData field is private, so the test reads it through reflection. If
            // the field is renamed, GetField returns null and the test throws.
            FieldInfo field = typeof(Q1SDK_Android).GetField("userContextData", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal("s1", ((Dictionary<string, string>)field.GetValue(sdk))["server"]);
        }

        [Fact]
        public void OperationsNotOnThisKitOnlyWarn()
        {
            bool answered = false;
            // Frame() runs inside LogOf, so any answer that had been queued would be delivered
            // before answered is checked.
            string log = LogOf(() =>
            {
                sdk.OneKeyLogin("a", "p", (code, msg, token, userId, openInfo) => answered = true);
                sdk.CheckRetrieveAccount("a", code => answered = true);
                sdk.Pay(1, "u1", 1, "gems", "o", "s", false, (ok, code, msg) => answered = true);
                sdk.IdAuth("name", "id", (ok, msg) => answered = true);
                Frame();
            });

            Assert.Contains("[Warning] overseas 不支持 OneKeyLogin", log);
            Assert.Contains("[Warning] overseas 不支持 CheckRetrieveAccount", log);
            Assert.Contains("[Warning] overseas 不支持 Pay", log);
            Assert.Contains("[Warning] overseas 不支持 IdAuth", log);
            Assert.False(answered);
            // The constructor cleared the record, so an empty record means none of these calls
            // reached Java, and GetIdAuth is expected to answer 0.
            Assert.Equal(0, sdk.GetIdAuth());
            Assert.Empty(AndroidJavaObject.Record);
        }

        [Fact]
        public void AJavaExceptionIsReportedThroughTrackEvent()
        {
            bool answered = false;

            // An unknown login way is expected to make the Java call fail. The failure is reported
            // as a trackEvent named PluginInstCallStatic, with a JSON message that names the way,
            // and the login callback is never answered.
            sdk.Login((code, msg, token, userId, openInfo) => answered = true, "noSuchWay");
            Frame();

            JavaCall report = LastCall("trackEvent");
            Assert.Equal("PluginInstCallStatic", report.Args[0]);
            Assert.StartsWith("{\"message\":\"", (string)report.Args[1]);
            Assert.Contains("noSuchWay", (string)report.Args[1]);
            Assert.False(answered);
        }
    }
}
