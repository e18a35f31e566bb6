/*
 * Holds Android permission identifier strings for PermissionUtils.HasPermission and
 * RequestPermission, and for the ordinal comparisons in
 * AndroidPermissionUtils.IsDangerousPermission. They are static readonly fields rather than const,
 * so their values are read at run time. Callers compiled against this class therefore see a
 * changed value without being rebuilt. Each string must match the platform name exactly, because
 * it is compared and passed to Java verbatim.
 */
namespace Obravo.UtilityLib.Permission
{
    /// <summary>
    /// Android 6.0 Permission Name
    /// <para>https://developer.android.com/guide/topics/security/permissions.html</para>
    /// </summary>
    public static class PermissionName
    {
        public readonly static string ACCESS_COARSE_LOCATION = "android.permission.ACCESS_COARSE_LOCATION";

        public readonly static string ACCESS_FINE_LOCATION = "android.permission.ACCESS_FINE_LOCATION";

        /// <summary>
        /// The only identifier here outside the android.permission prefix; IsDangerousPermission
        /// still counts it among the phone permissions.
        /// </summary>
        public readonly static string ADD_VOICEMAIL = "com.android.voicemail.permission.ADD_VOICEMAIL";

        public readonly static string ANSWER_PHONE_CALLS = "android.permission.ANSWER_PHONE_CALLS";

        public readonly static string BODY_SENSORS = "android.permission.BODY_SENSORS";

        public readonly static string CALL_PHONE = "android.permission.CALL_PHONE";

        public readonly static string CAMERA = "android.permission.CAMERA";

        public readonly static string GET_ACCOUNTS = "android.permission.GET_ACCOUNTS";

        public readonly static string PROCESS_OUTGOING_CALLS = "android.permission.PROCESS_OUTGOING_CALLS";

        public readonly static string READ_CALENDAR = "android.permission.READ_CALENDAR";

        public readonly static string READ_CALL_LOG = "android.permission.READ_CALL_LOG";

        public readonly static string READ_CONTACTS = "android.permission.READ_CONTACTS";

        public readonly static string READ_EXTERNAL_STORAGE = "android.permission.READ_EXTERNAL_STORAGE";

        public readonly static string READ_PHONE_NUMBERS = "android.permission.READ_PHONE_NUMBERS";

        public readonly static string READ_PHONE_STATE = "android.permission.READ_PHONE_STATE";

        public readonly static string READ_SMS = "android.permission.READ_SMS";

        public readonly static string RECEIVE_MMS = "android.permission.RECEIVE_MMS";

        public readonly static string RECEIVE_SMS = "android.permission.RECEIVE_SMS";

        public readonly static string RECEIVE_WAP_PUSH = "android.permission.RECEIVE_WAP_PUSH";

        public readonly static string RECORD_AUDIO = "android.permission.RECORD_AUDIO";

        /// <summary>
        /// The only constant here that IsDangerousPermission does not list, so that method returns
        /// false for it.
        /// </summary>
        public readonly static string REQUEST_INSTALL_PACKAGES = "android.permission.REQUEST_INSTALL_PACKAGES";

        public readonly static string SEND_SMS = "android.permission.SEND_SMS";

        public readonly static string USE_SIP = "android.permission.USE_SIP";

        public readonly static string WRITE_CALENDAR = "android.permission.WRITE_CALENDAR";

        public readonly static string WRITE_CALL_LOG = "android.permission.WRITE_CALL_LOG";

        public readonly static string WRITE_CONTACTS = "android.permission.WRITE_CONTACTS";

        public readonly static string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    }
}
