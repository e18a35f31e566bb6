/*
 * Puts a player's Facebook photo, looked up by nickname, into this object's UITexture. LoadFB
 * resets the retry count and tries at once. Each miss schedules another try one second later, up
 * to 11 lookups in all. On success the sex icon's sprite name is cleared.
 */
using UnityEngine;

namespace Public
{
    public class UITextureWithFBPhoto
        : MonoBehaviour
    {
        UITexture    _texture;
        UISprite sex;
        string playerName = string.Empty;
        int getFBCount = 0;

        private UITexture m_texture
        {
            get
            {
                if (_texture == null)
                    _texture = GetComponent<UITexture>();

                return _texture;
            }
        }

        /// <summary>
        /// Cancels any pending retry, so only one retry chain per widget runs.
        /// </summary>
        public void LoadFB(string a_playerName,UISprite a_sex)
        {
            playerName = a_playerName;
            sex = a_sex;

            CancelInvoke("getFB");
            
            getFBCount = 0;
            getFB();
        }

        void getFB()
        {
            if (XMain.isDestroy)
                return;

            if (XMain.instance.lobby == null)
                return;

            if (XMain.instance.lobby.m_FacebookPhoto == null)
                return;

            if (m_texture == null)
                return;

            if (string.IsNullOrEmpty(playerName))
                return;

            // The count reaches 11 after 11 failed lookups, and this call then stops retrying.
            if (getFBCount > 10)
            {
                CancelInvoke("getFB");
                return;
            }

            // This object's own sprite is hidden before the lookup, so the texture replaces it
            // even when no photo comes back.
            UISprite mySprite = this.GetComponent<UISprite>();

            if (mySprite != null)
                mySprite.enabled = false;

            m_texture.enabled = true;
            m_texture.mainTexture = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(playerName);

            if (m_texture.mainTexture == null)
            {
                getFBCount++;

                // Cancelling first keeps at most one retry pending.
                CancelInvoke("getFB");
                Invoke("getFB", 1f);
            }
            else
            {
                if (sex != null)
                    sex.spriteName = string.Empty;
                CancelInvoke("getFB");
            }
        }
    }
}
