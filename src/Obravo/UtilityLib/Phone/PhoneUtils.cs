using UnityEngine;

namespace Obravo.UtilityLib.Phone
{
    public class PhoneUtils
    {
        public class NotSupportPhoneUtils : IPhoneUtils
        {
            public string GetUniqueId()
            {
                return string.Empty;
            }

            public string GetIMEI()
            {
                return string.Empty;
            }

            public string GetSerialNumber()
            {
                return string.Empty;
            }
        }

        private static IPhoneUtils mInstance;

        private static IPhoneUtils Instance
        {
            get
            {
                if (mInstance == null)
                {
#if UNITY_ANDROID && !UNITY_EDITOR
                    mInstance = new AndroidPhoneUtils();
#else
                    mInstance = new NotSupportPhoneUtils();
#endif
                }

                return mInstance;
            }
        }

        public static string GetUniqueId()
        {
            return Instance.GetUniqueId();
        }

        public static string GetIMEI()
        {
            return Instance.GetIMEI();
        }

        public static string GetSerialNumber()
        {
            return Instance.GetSerialNumber();
        }
    }
}
