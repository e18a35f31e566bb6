/*
 * Restores the chat background transparency from the PlayerPrefs key "ChatBgAlpha", or 0 when the
 * key is missing. Each slider change is applied to the board texture and saved. onOpenFunction and
 * onOpenSend replay one TweenPosition in opposite directions between the origin and x = -1500.
 */
using System.Linq;
using UnityEngine;

namespace Lobby
{
    public class ChatPanelBottom : MonoBehaviour
    {
        public UITexture board;
        public UISlider alphaSlider;
        public TweenPosition tPosition;
        /// <summary>
        /// The tween target that shows the function bar; sendPos, the origin, shows the send bar.
        /// </summary>
        private Vector3 funcPos = new Vector3(-1500f, 0f);
        private Vector3 sendPos = Vector3.zero;
        private void Start()
        {
            if (PlayerPrefs.HasKey("ChatBgAlpha"))
            {
                alphaSlider.value = PlayerPrefs.GetFloat("ChatBgAlpha");
            }
            else
            {
                alphaSlider.value = 0f;
            }
        }

        public void onAlphaChanged()
        {
            board.alpha = alphaSlider.value;
            // Saves on every change, so the last slider position survives a restart.
            PlayerPrefs.SetFloat("ChatBgAlpha", alphaSlider.value);
            PlayerPrefs.Save();
        }

        public void onOpenFunction()
        {
            tPosition.from = sendPos;
            tPosition.to = funcPos;
            tPosition.delay = 0f;
            // Resets first, so each call plays from the newly set start point instead of
            // continuing the last tween.
            tPosition.ResetToBeginning();
            tPosition.PlayForward();
        }

        public void onOpenSend()
        {
            tPosition.from = funcPos;
            tPosition.to = sendPos;
            tPosition.delay = 0f;
            tPosition.ResetToBeginning();
            tPosition.PlayForward();
        }

    }
}
