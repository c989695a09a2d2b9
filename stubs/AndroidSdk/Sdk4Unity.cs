// Stand-in for the Android ad SDK class com.ltsdk.Sdk4Unity, which Adunion4Unity calls by name. It
// logs what it is asked to show; a video counts as watched. Results reach the object named by
// setHandleName at the next frame, as the SDK's messages to the engine do.
using UnityEngine;

namespace com.ltsdk
{
    public class Sdk4Unity
    {
        static string handleName;
        static bool iconShown;
        static int iconX, iconY, iconW, iconH;

        public static void init(AndroidJavaObject activity)
        {
            Debug.Log("Sdk4Unity: init");
        }

        public static void setHandleName(AndroidJavaObject activity, string name)
        {
            handleName = name;
        }

        public static void showFullAd(AndroidJavaObject activity, string type)
        {
            Debug.Log("Sdk4Unity: full-screen ad " + type);
        }

        public static void showVideo(AndroidJavaObject activity, string type)
        {
            Debug.Log("Sdk4Unity: video ad " + type);
            if (handleName != null) HostLoop.QueueSendMessage(handleName, "handleResult", "1");
        }

        public static void showExitDialog(AndroidJavaObject activity, string message)
        {
            Debug.Log("Sdk4Unity: exit dialog \"" + message + "\"");
        }

        public static void showAlertDialog(string message)
        {
            Debug.Log("Sdk4Unity: alert \"" + message + "\"");
        }

        public static void showVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
        {
            Debug.Log("Sdk4Unity: video icon " + imgName + " at " + position + " (" + x + ", " + y + ", " + w + " x " + h + ")");
            iconShown = true;
            iconX = x;
            iconY = y;
            iconW = w;
            iconH = h;
        }

        public static void hiddenVideoIcon()
        {
            Debug.Log("Sdk4Unity: video icon hidden");
            iconShown = false;
        }

        // The point and the icon's rectangle are taken in the same screen coordinates.
        public static bool checkVideoIconClick(float x, float y)
        {
            return iconShown && x >= iconX && x < iconX + iconW && y >= iconY && y < iconY + iconH;
        }
    }
}
