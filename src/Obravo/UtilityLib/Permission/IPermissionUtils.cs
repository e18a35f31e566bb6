namespace Obravo.UtilityLib.Permission
{
    /// <summary>The runtime permission calls PermissionUtils forwards to its platform backend.</summary>
    public interface IPermissionUtils
    {
        string[] GetDeclaredPermissions();
        bool HasPermission(string permission);
        bool ShouldShowRequestPermissionRationale(string permission);
        bool HasInstallApkPermission();
        bool IsDangerousPermission(string permission);
        void RequestPermissions(string[] permissions, IRequestPermissionsListener listener);
        void RequestInstallPermission(IRequestInstallPermissionListener listener);
        void RequestAccount(string accountType, IRequestAccountListener listener);
        void OpenAppDetailSettings();
    }

    /// <summary>The user's answer to one permission; the Java side sends the member's name.</summary>
    public enum RequestPermissionResult
    {
        Granted,
        Denied,
    }

    /// <summary>Gets the answers to a permission request, results[i] for permissions[i].</summary>
    public interface IRequestPermissionsListener
    {
        void OnResult(string[] permissions, RequestPermissionResult[] results);
    }

    /// <summary>Gets whether the user allows installing the downloaded APK.</summary>
    public interface IRequestInstallPermissionListener
    {
        void OnResult(bool allowInstall);
    }
}
