/*
 * Spawns up to max bots, one every 0.05 s. Each bot is parented under this object and logs in as
 * "ttbot" followed by a five-digit index.
 */
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

public class BotRoot : MonoBehaviour
{
    int i;
    UnityEngine.GameObject cloneObj;

    /// <summary>
    /// 生出清單上限
    /// </summary>
    public int max = 10;


    private void Start()
    {
        InvokeRepeating("CreateBot", 0f, .05f);
    }

    /// <summary>
    /// The first call creates an empty GameObject with a Bot, and later calls clone it. With D5, i
    /// = 7 gives "ttbot00007". Once i reaches max, the timer stops and i is reset to 0.
    /// </summary>
    void CreateBot()
    {
        if (i >= max)
        {
            CancelInvoke("CreateBot");
            i = 0;
            return;
        }
        Bot bot = null;
        if (cloneObj == null)
        {
            cloneObj = new GameObject(string.Empty);
            bot = cloneObj.AddComponent<Bot>();
        }
        else
        {
            bot = GameObject.Instantiate<GameObject>(cloneObj).GetComponent<Bot>();
        }
        bot.transform.parent = transform;
        bot.StartLogin("ttbot" + i.ToString("D5"), "PASSWORD_PLACEHOLDER");
        i++;
    }
}
