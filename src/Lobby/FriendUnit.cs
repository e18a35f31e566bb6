/*
 * Holds one list row's name label, fallback sprite and user-photo texture, filled by
 * FriendsListMgr.
 */
using UnityEngine;
using Public;

namespace Lobby
{
    public class FriendUnit : MonoBehaviour
    {
        public UILabel m_sName;
        public UISprite m_Photo;
        public UITextureWithUserPhoto m_PhotoFB;

        //-------------------------------------------------------------------------
    }
}
