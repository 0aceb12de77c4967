/*
 * Checks the branches behind the jobs: how failed sign-ins, binds and payments map to callback
 * codes, how CallStatic converts each JNI letter and when it makes no call, that a listed channel
 * leaves SetRegion without effect, and how errors are reported. The wrapper's hooks FailNextLogin
 * and AnswerNextPaymentPaid set the next answer before the call is made, and a frame then delivers
 * it. Probe gives CallStatic a target whose method takes one parameter for each JNI letter.
 */
using System;
using System.IO;
using System.Linq;
using com.q1.sdk.callback;
using com.q1.support;
using com.unity3d.player;
using UnityEngine;
using Xunit;

namespace com.q1.test
{
    /// <summary>
    /// A Java class of the test's own, with one parameter for each JNI letter.
    /// </summary>
    public static class Probe
    {
        /// <summary>
        /// The body is empty, because only the recorded call and its converted arguments are
        /// checked.
        /// </summary>
        public static void take(bool z, byte b, char c, short s, int i, long j, float f, double d, string text)
        {
        }
    }
}

namespace WELVOBEX.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests : KitTest
    {
        [Fact]
        public void SignInCancelledIsCodeOneAndFailedIsCodeTwo()
        {
            // The cancel code maps to 1 and any other failing code, such as 500, maps to 2. The
            // message passes through, while the token, user id and open info stay null.
            Q1SDKWrapper.FailNextLogin(Q1CallBackCode.Q1_LOGIN_CANCEL, "cancelled");
            Assert.Equal((1, "cancelled", null, null, null), SignIn());

            Q1SDKWrapper.FailNextLogin(500, "network");
            Assert.Equal((2, "network", null, null, null), SignIn());
        }

        [Fact]
        public void SignedOutThereIsNoSessionAndNoUser()
        {
            // After Logout the session answer is not ok, and the current user is the empty string,
            // not null.
            SignIn();
            sdk.Logout();
            (bool, int, string)? session = null;

            sdk.getLatestSession((ok, code, value) => session = (ok, code, value));
            Frame();

            Assert.False(session?.Item1);
            Assert.Equal("", sdk.GetCurrentUser());
        }

        [Fact]
        public void BindingAlreadyBoundIsCodeOneAndAnErrorIsCodeTwo()
        {
            (bool, int, string, string)? result = null;
            // Binding partner id 5 a second time yields code 1, and binding after Logout yields
            // code 2, with no message or data in either case.
            SignIn();
            sdk.UserBind(5, (ok, code, msg, data) => result = (ok, code, msg, data));
            Frame();
            sdk.UserBind(5, (ok, code, msg, data) => result = (ok, code, msg, data));
            Frame();
            Assert.Equal((false, 1, null, null), result);

            sdk.Logout();
            sdk.UserBind(6, (ok, code, msg, data) => result = (ok, code, msg, data));
            Frame();
            Assert.Equal((false, 2, null, null), result);
        }

        [Fact]
        public void PayOrderSendsTheRoleIdAndReportsAPaidAnswer()
        {
            (bool, int, string)? result = null;
            Q1SDKWrapper.AnswerNextPaymentPaid();

            sdk.PayOrder(1, "u1", "4.99", "gems", "order-2", "sign", false, 12, (ok, code, msg) => result = (ok, code, msg), "role-9");
            Frame();

            // The role id sits at index 6 of the pay arguments, where PayStrMoney's 12 sat in the
            // job test.
            Assert.Equal("role-9", LastCall("pay").Args[6]);
            Assert.Equal((true, Q1CallBackCode.Q1_PAY_SUCCESS), (result?.Item1, result?.Item2));
        }

        [Fact]
        public void CallStaticConvertsEachJniLetter()
        {
            // Values may arrive as strings or numbers: "7" becomes byte 7, 65 becomes 'A',
            // "9000000000" becomes a long because it exceeds the int range, 1.5 becomes a float, 2
            // becomes 2.0, and the empty letter passes "text" unchanged.
            sdk.CallStatic("com.q1.test.Probe", "take", new[] { "Z", "B", "C", "S", "I", "J", "F", "D", "" }, "true", "7", 65, "12", "42", "9000000000", 1.5, 2, "text");

            // The casts are needed because the boxed arguments must match in type as well as in
            // value.
            AssertReached("take", true, (byte)7, 'A', (short)12, 42, 9000000000L, 1.5f, 2.0, "text");
        }

        [Fact]
        public void CallStaticPassesAnUnknownLetterOnAsItIs()
        {
            // An unknown letter only logs an error: its value still passes unchanged and the call
            // is still made.
            string log = LogOf(() => sdk.CallStatic("com.q1.support.Q1SDKWrapper", "trackEvent", new[] { "Q", "" }, "quest", "{}"));

            Assert.Contains("[Error] 不支持的格式", log);
            AssertReached("trackEvent", "quest", "{}");
        }

        [Fact]
        public void CallStaticMakesNoCallForAnOverflowingByteOrABadClass()
        {
            string log = LogOf(() =>
            {
                // 300 exceeds the byte range of 0 to 255, so the conversion throws
                // OverflowException. As with the empty and the unknown class paths, no call is
                // recorded.
                sdk.CallStatic("com.q1.test.Probe", "take", new[] { "Z", "B", "C", "S", "I", "J", "F", "D", "" }, "true", 300, 65, 1, 1, 1, 1, 1, "text");
                sdk.CallStatic("", "take", new string[0]);
                sdk.CallStatic("com.q1.NoSuchClass", "take", new string[0]);
            });

            Assert.Contains("take exception:System.OverflowException", log);
            Assert.Contains("CallStatic classPath is null", log);
            Assert.Contains("CallStatic javaClass is null, name:com.q1.NoSuchClass", log);
            Assert.Empty(AndroidJavaObject.Record);
        }

        [Fact]
        public void AListedChannelSendsNoRegion()
        {
            // Resources.Load reads this file beside the program, so the test overwrites it and
            // restores the shipped text in the finally block, which keeps later tests reading the
            // original.
            string channels = Path.Combine(AppContext.BaseDirectory, "Resources", "distrib_channels.json");
            string shipped = File.ReadAllText(channels);
            Q1SDK_Android kit = new Q1SDK_Android();
            try
            {
                File.WriteAllText(channels, "{\"1001\": 1}");
                kit.Init();
            }
            finally
            {
                File.WriteAllText(channels, shipped);
            }

            // SetRegion runs after the file has been restored, so the expected absence of
            // setRegion rests on what Init read earlier.
            kit.SetRegion(3);

            Assert.Null(LastCall("setRegion"));
        }

        [Fact]
        public void AnAdEventExceptionIsReportedThroughTrackEvent()
        {
            ((Q1SDK_Android)sdk).PluginLogInstCallStatic("logNoSuchEvent", 1);

            // An unknown ad event name is expected to be reported like a failed Java call, under
            // the name PluginLogInstCallStatic.
            JavaCall report = LastCall("trackEvent");
            Assert.Equal("PluginLogInstCallStatic", report.Args[0]);
            Assert.Contains("logNoSuchEvent", (string)report.Args[1]);
        }

        [Fact]
        public void PermissionIsFalseBeforeTheActivityIsKnown()
        {
            UnityPlayer.currentActivity.Grant("android.permission.RECORD_AUDIO");

            // The device grants the permission, yet a fresh kit that has not run CallSDKInit is
            // expected to answer false.
            Assert.False(new Q1SDK_Android().CheckDevicePermission());
        }

        [Fact]
        public void AProductNotInTheStoreFailsWithTheKitsCode()
        {
            (bool, int, string)? result = null;

            sdk.QueryGoogleProductInfoById("no_such_product", (ok, code, detail) => result = (ok, code, detail));

            // An unknown product is expected to answer not ok, with code 4 and an empty detail.
            Assert.Equal((false, 4, ""), result);
        }
    }
}
