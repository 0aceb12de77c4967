// Stand-in for the Java side of the Unity player (com.unity3d.player.UnityPlayer) and the game's
// activity on a stand-in device, where no permission is granted unless a test grants it.
using System.Collections.Generic;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    public class UnityPlayerActivity
    {
        private readonly HashSet<string> granted = new HashSet<string>();

        /// <summary>
        /// For tests: the stand-in device grants this permission.
        /// </summary>
        public void Grant(string permission)
        {
            granted.Add(permission);
        }

        public bool checkDevicePermission(string permission)
        {
            return granted.Contains(permission);
        }
    }
}
