// Stand-in for the Android class com.unity3d.player.UnityPlayer, which Adunion4Unity reads its
// activity from by name. The activity is a plain object; the SDK stand-ins only pass it along.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        static AndroidJavaObject activity;

        public static AndroidJavaObject currentActivity
        {
            get
            {
                if (activity == null) activity = new AndroidJavaObject("android.app.Activity");
                return activity;
            }
        }
    }
}
