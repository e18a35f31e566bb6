/*
 * Caches Facebook profile pictures and a nickname-to-Facebook-id map so leaderboards can show a
 * player's picture by nickname. getFBPicture never blocks: it returns a finished texture, or
 * starts a coroutine download and returns null, so callers poll again later. Both caches are
 * capped: the map drops its oldest 100 nicknames once it holds more than 1000, and the picture
 * list drops its oldest entry when it reaches 200.
 */
using UnityEngine;
using System.Collections;
using Public;

namespace Lobby
{
    public class PictureDB : MonoBehaviour
    {
        /// <summary>
        /// Shared scratch variable reused by getFBPicture's lookups.
        /// </summary>
        FBPictureMission ima;
        /// <summary>
        /// Download missions in the order they were added; index 0 is the oldest and the first
        /// evicted.
        /// </summary>
        ArrayList datalist = new ArrayList();
        System.Collections.Hashtable nickToFBID = new System.Collections.Hashtable();
        /// <summary>
        /// Nicknames in the order they were added, kept so the oldest map entries can be removed
        /// first.
        /// </summary>
        System.Collections.Generic.Queue<string> nicks = new System.Collections.Generic.Queue<string>();
        /// <summary>
        /// 需要將昵稱與frfbid記錄下來 方便於排行榜直接顯示
        /// </summary>
        /// <param name="nick"></param>
        /// <param name="fbid"></param>
        public void buildNickToFBID(string nick, string fbid)
        {
            // For example, with 1001 entries the next call removes the 100 oldest nicknames,
            // leaving 901, before adding the new one.
            if (nickToFBID.Count > 1000)
            {
                for (int i = 0; i < 100; ++i)
                {
                    if (nicks.Count > 0)
                    {
                        string n = nicks.Dequeue();
                        nickToFBID.Remove(n);
                    }
                }
            }
            // A nickname that is already present keeps its first Facebook id; the new id is
            // ignored.
            if (!nickToFBID.ContainsKey(nick))
            {
                nickToFBID.Add(nick, fbid);
                nicks.Enqueue(nick);
            }
        }

        /// <summary>
        /// 根據玩家nick獲得headIcon
        /// </summary>
        /// <param name="nick"></param>
        /// <returns></returns>
        public Texture2D getFBPictureByNick(string nick)
        {
            // Returns null for an unknown nickname; a known one follows getFBPicture's rules, so
            // it may also return null while a download runs.
            if (nickToFBID.ContainsKey(nick))
            {
                return getFBPicture(((string)nickToFBID[nick]));
            }
            return null;
        }

        // Attempt to get a player's picture from their Facebook profile.
        // Returns the cached picture when it is ready, otherwise starts the download and returns null.
        // 开始下载
        public Texture2D getFBPicture(string fbid)
        {
            if (fbid == null) return null;
            // Linear search by Facebook id, so at most 200 entries are compared.
            for (int i = 0; i < datalist.Count; i++)
            {
                ima = (FBPictureMission)datalist[i];
                if (ima.facebookID.Equals(fbid))
                {
                    if (ima.succeed)
                    {
                        return ima.data;
                    }
                    else
                    {
                        // A failed earlier download is retried here, but only when no download for
                        // that mission is already running.
                        if (!ima.progressing)
                        {
                            StartCoroutine(downloadPicture(ima));
                        }
                        return null;
                    }
                }
            }

            /// 超过两百个头像 就剔除之前的头像
            if (datalist.Count >= 200)
            {
                // Eviction drops the oldest-added mission and its texture reference; a later
                // request for that id creates a new mission and downloads it again.
                ima = (FBPictureMission)datalist[0];
                ima.data = null;
                datalist.RemoveAt(0);
            }

            FBPictureMission mission = new FBPictureMission();
            mission.facebookID = fbid;
            datalist.Add(mission);

            StartCoroutine(downloadPicture(mission));
            return null;
        }

        // Requests the picture from Facebook and loads it into the mission's texture
        IEnumerator downloadPicture(FBPictureMission mission)
        {
            // Marks the mission as running so getFBPicture does not start a second download for
            // the same id.
            mission.progressing = true;

            // Requests the public profile picture through the Facebook Graph API at 160x160.
            WWW ftp = new WWW(string.Format("https://graph.facebook.com/{0}/picture?width=160&height=160",
                                                mission.facebookID));
            yield return ftp;
            if (ftp != null)
            {
                if (ftp.isDone)
                {
                    // On an error succeed stays false, so the next getFBPicture call for this id
                    // starts a new download.
                    if (string.IsNullOrEmpty(ftp.error))
                    {
                        ftp.LoadImageIntoTexture(mission.data);
                        mission.succeed = true;
                    }
                }
            }
            mission.progressing = false;
        }

        // Find out whether a Facebook ID is known for this player.
        public bool HasPlayerFacebookID(string PlayerName)
        {
            // True only for nicknames recorded by buildNickToFBID that have not yet been evicted.
            return (nickToFBID.ContainsKey(PlayerName));
        }

    }
}
