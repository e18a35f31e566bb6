/*
 * Parses an incoming deeplink and, when it has the expected scheme with source=openurl and a url
 * value, opens that URL with Application.OpenURL. The scheme is split off at "://?" and the rest
 * is split into &-separated key=value pairs. The url value is taken as everything after the first
 * "url=" in the whole query, so it may itself contain & or =.
 */
using UnityEngine;

public class UnityDeeplinks : MonoBehaviour {
    void Start()
    {

    }

    public void onDeeplink(string deeplink)
    {
        Debug.Log("onDeeplink " + deeplink);

        //dorlenexs://?source=openurl&url=X
        string[] splitDeeplink = deeplink.Split(new string[] { "://?" }, System.StringSplitOptions.None);
        // A link without "://?" gives a single element and is ignored.
        if (splitDeeplink.Length < 2)
        {
            return;
        }
        string protocol = splitDeeplink[0];
        if (!protocol.Equals("dorlenexs"))
        {
            return;
        }

        string content = splitDeeplink[1];
        string[] queries = content.Split(new string[] { "&" }, System.StringSplitOptions.None);
        if (queries.Length < 1)
        {
            return;
        }
        string type = string.Empty;
        string url = string.Empty;
        for (int i = 0; i < queries.Length; i++)
        {
            string query = queries[i];
            string[] splitQuery = query.Split(new string[] { "=" }, System.StringSplitOptions.None);
            if (splitQuery.Length < 2)
            {
                continue;
            }
            //source => type
            if (splitQuery[0].Equals("source"))
            {
                type = splitQuery[1];
            }
            //url => url
            else if (splitQuery[0].Equals("url"))
            {
                // Example: source=openurl&url=X gives type openurl and url X; with url=a?b=1&c=2
                // the whole tail a?b=1&c=2 is kept.
                string[] splitContent = content.Split(new string[] { "url=" }, System.StringSplitOptions.None);
                if (splitContent.Length >= 2)
                {
                    url = splitContent[1];
                }
            }
        }
        //openurl & url!=null =>open url
        if (type.Equals("openurl"))
        {
            if (!string.IsNullOrEmpty(url))
            {
                Application.OpenURL(url);
            }
        }
    }
}
