using System;
using System.IO;
using System.Linq;
using UnityEngine;
using WELVOBEX;
using Xunit;

// The tests share Q1SDK.Instance and the stand-in kit's state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WELVOBEX.Tests
{
    /// <summary>
    /// Starts each test with no callback left from another and an empty JNI record, and reads
    /// what reached the Java side.
    /// </summary>
    public abstract class KitTest
    {
        protected readonly IQ1SDK sdk = Q1SDK.Instance;

        protected KitTest()
        {
            Frame();
            AndroidJavaObject.Record.Clear();
        }

        /// <summary>
        /// Runs one frame of the game, as the Unity player does.
        /// </summary>
        protected static void Frame()
        {
            GameObject.Find("Q1Helper").SendMessage("Update");
        }

        protected static JavaCall LastCall(string method)
        {
            return AndroidJavaObject.Record.LastOrDefault(c => c.Method == method);
        }

        protected static void AssertReached(string method, params object[] args)
        {
            JavaCall call = LastCall(method);
            Assert.True(call != null, method + " did not reach the kit");
            Assert.Equal(args, call.Args);
        }

        /// <summary>
        /// What the code printed through Debug while the action ran.
        /// </summary>
        protected static string LogOf(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        protected static (int code, string msg, string token, string userId, string openInfo)? SignIn(string ways = "login")
        {
            (int, string, string, string, string)? result = null;
            Q1SDK.Instance.Login((code, msg, token, userId, openInfo) => result = (code, msg, token, userId, openInfo), ways);
            Frame();
            return result;
        }
    }
}
