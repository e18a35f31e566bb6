/*
 * Forwards each device identifier query to a static method of a Java phone class and returns the
 * Java string unchanged. The Java class handle is created once in the constructor and shared by
 * all three calls.
 */
using UnityEngine;

namespace Obravo.UtilityLib.Phone
{
    public class AndroidPhoneUtils : IPhoneUtils
    {
        private AndroidJavaClass mJavaImplementation;

        public AndroidPhoneUtils()
        {
            mJavaImplementation = new AndroidJavaClass("com.obravo.libutility.phone.PhoneUtils");
        }

        public string GetUniqueId()
        {
            return mJavaImplementation.CallStatic<string>("getUniqueId");
        }

        public string GetIMEI()
        {
            return mJavaImplementation.CallStatic<string>("getIMEI");
        }

        public string GetSerialNumber()
        {
            return mJavaImplementation.CallStatic<string>("getSerialNumber");
        }
    }
}
