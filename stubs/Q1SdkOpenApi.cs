// Stand-in for the kit's Java open API (com.q1.sdk.Q1SdkOpenApi): the signed-in user of the
// stand-in wrapper, a share that always succeeds, and a store that sells what a test puts in it.
using System.Collections.Generic;
using com.q1.support;
using UnityEngine;

namespace com.q1.sdk
{
    public class Q1SdkOpenApi
    {
        private const int ItemUnavailable = 4;
        private static readonly Dictionary<string, string> products = new Dictionary<string, string>();

        /// <summary>
        /// For tests: the stand-in store sells this product.
        /// </summary>
        public static void AddProduct(string id, string detail)
        {
            products[id] = detail;
        }

        public static UserInfo currentUser()
        {
            return Q1SDKWrapper.CurrentUser;
        }

        public static void facebookShareUrL(string url, AndroidJavaProxy callback)
        {
            callback.Invoke("onSuccess");
        }

        public static void queryGoogleProductInfoById(string id, AndroidJavaProxy callback)
        {
            if (products.TryGetValue(id, out string detail))
            {
                callback.Invoke("success", detail);
            }
            else
            {
                callback.Invoke("failed", ItemUnavailable);
            }
        }
    }
}
