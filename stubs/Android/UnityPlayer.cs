// Stand-in for the Android class com.unity3d.player.UnityPlayer: the current activity and UnitySendMessage.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        /// <summary>
        /// The running activity. Tests may put a new one here to start from a fresh Android state.
        /// </summary>
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        /// <summary>
        /// Delivers a message to a method of an active GameObject, as Android's UnitySendMessage
        /// does. Unity delivers it later on the main thread; here it is delivered at once.
        /// </summary>
        public static void UnitySendMessage(string gameObject, string method, string arg)
        {
            GameObject target = GameObject.Find(gameObject);
            if (target != null)
            {
                target.SendMessage(method, arg);
            }
        }
    }
}
