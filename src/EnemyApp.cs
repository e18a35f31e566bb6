using UnityEngine;

/// <summary>
/// Whether another app is on the device, by the label it shows: GASH login needs beanfun!, the
/// SolroTix login its own app. Only Android answers; elsewhere no app counts as installed.
/// </summary>
public static class EnemyApp
{
    public static bool isSolrotixAppInstalled()
    {
        return isAppInstalled("SolroTix");
    }

    public static bool isAppInstalled(string appLabel)
    {
        if (Application.platform != RuntimePlatform.Android)
            return false;
        try
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager"))
            using (AndroidJavaObject apps = packageManager.Call<AndroidJavaObject>("getInstalledApplications", 0))
            {
                int count = apps.Call<int>("size");
                for (int i = 0; i < count; i++)
                {
                    using (AndroidJavaObject app = apps.Call<AndroidJavaObject>("get", i))
                    using (AndroidJavaObject label = packageManager.Call<AndroidJavaObject>("getApplicationLabel", app))
                    {
                        if (label != null && label.Call<string>("toString") == appLabel)
                            return true;
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("EnemyApp.isAppInstalled: " + e.Message);
        }
        return false;
    }
}
