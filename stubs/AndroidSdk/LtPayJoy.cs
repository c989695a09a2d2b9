// Stand-in for the Android pay SDK class com.ltjoy.LtPaySdk2.LtPayJoy, which Adunion4Unity calls by
// name. A charge is answered unpaid unless a test has set Paid; the answer "status,payid,payStr"
// reaches the object named by setHandleName at the next frame.
using UnityEngine;

namespace com.ltjoy.LtPaySdk2
{
    public class LtPayJoy
    {
        static string handleName;

        // Only a test sets this.
        public static bool Paid { get; set; }

        public static void onCreate(AndroidJavaObject activity)
        {
            Debug.Log("LtPayJoy: onCreate");
        }

        public static void setHandleName(string name)
        {
            handleName = name;
        }

        public static void doCharge(int payid, string payStr)
        {
            Debug.Log("LtPayJoy: charge " + payid + " " + payStr + (Paid ? ", paid" : ", unpaid"));
            if (handleName != null) HostLoop.QueueSendMessage(handleName, "handleResult", (Paid ? "1," : "0,") + payid + "," + payStr);
        }
    }
}
