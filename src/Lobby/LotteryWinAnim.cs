/*
 * Shows a win message, fades it in once StartTweenerAlpha enables the alpha tween, and on close
 * destroys its object immediately before calling BundleLoader.Delete.
 */
using UnityEngine;

namespace Lobby
{
    public class LotteryWinAnim : MonoBehaviour
    {
        public UILabel      m_txtContext;
        public TweenAlpha   tweenerAlpha;

        public void setContext(string text)
        {
            m_txtContext.text = text;
        }

        public void onClose()
        {
            DestroyImmediate(this.gameObject);
            Public.BundleLoader.Delete();
        }

        public void StartTweenerAlpha()
        {
            tweenerAlpha.enabled = true;
        }
    }
}
