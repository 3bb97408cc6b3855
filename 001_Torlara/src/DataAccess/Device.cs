/*
 * Supplies device information: a comma-joined list of entries and an identifier chosen by runtime
 * platform.
 */
using UnityEngine;
using Torlara;

namespace Torlara.DataAccess
{
    internal class Device
    {
        private static AndroidJavaClass up;
        private static AndroidJavaObject ca;
        private static AndroidJavaObject packageManager;
        private static AndroidJavaObject appList;
        private static AndroidJavaObject appInfo;

        private static bool isInit = false;

        private static void Init()
        {
            if (isInit)
            {
                return;
            }

            isInit = true;
        }

        public static string[] GetAllAsArray(bool doRefresh = false)
        {
            return new string[] { "com.dev1.game1.dummy", "com.dev2.game2.dummy", "com.dev3.game3.dummy" };
        }

        public static string GetAllAsString(bool doRefresh = false)
        {
            // Each entry is followed by a comma and the final comma is removed afterwards, so
            // entries a and b build a,b, and then become a,b.
            string[] arr = Device.GetAllAsArray(doRefresh);
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            for (int i = 0; i < arr.Length; i++)
            {
                builder.Append(arr[i]);
                builder.Append(",");
            }

            builder.Remove(builder.Length - 1, 1);

            return builder.ToString();
        }

        public static string GetDeviceIdentifier()
        {
            string id;

            // Editor platforms get a fixed identifier, Android and iOS both use Unity's
            // SystemInfo.deviceUniqueIdentifier, and any other platform gets a fixed fallback
            // string.
            if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.OSXEditor)
            {
                id = "dummyIdentifier";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                id = SystemInfo.deviceUniqueIdentifier;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                id = SystemInfo.deviceUniqueIdentifier;
            }
            else
            {
                id = "unknownIdentifier";
            }

            return id;
        }
    }
}
