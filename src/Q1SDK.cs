using UnityEngine;

namespace WELVOBEX
{
    /// <summary>
    /// Entry point for game code. The first use, from the game thread, creates the Android
    /// implementation and the "Q1Helper" game object that runs its callbacks.
    /// </summary>
    public static class Q1SDK
    {
        private static IQ1SDK instance;

        public static IQ1SDK Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Q1SDK_Android();
                    GameObject helper = new GameObject("Q1Helper");
                    helper.AddComponent<Q1Helper>();
                    Object.DontDestroyOnLoad(helper);
                }
                return instance;
            }
        }
    }
}
