using System;
using UnityEngine;
using WELVOBEX;

namespace Example
{
    /// <summary>
    /// Does the Unity player's part: starts the kit, signs in, runs one frame and prints what the
    /// game receives.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            IQ1SDK sdk = Q1SDK.Instance;
            sdk.Init();
            sdk.CallSDKInit();
            sdk.Login((code, msg, token, userId, openInfo) =>
            {
                Console.WriteLine("Login result: code={0} msg={1} token={2} userId={3} openInfo={4}", code, msg, token, userId, openInfo);
            });
            GameObject.Find("Q1Helper").SendMessage("Update");
        }
    }
}
