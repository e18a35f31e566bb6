/*
 * Shows a character on the left of a chosen row, counts Update frames after Play, and sets
 * IsTakeOutLock once the count reaches m_nTakeOutLock. PlayFadeOut fades the character out, and
 * the tween's finish handler, registered in OnStart, calls Stop to hide it and clear the flag.
 */
using UnityEngine;

namespace Game60.FreeGame
{
    public class FGIconMale : MonoBehaviour
    {
        #region 變數宣告
        [SerializeField]
        private GameObject m_goAni;
        [SerializeField]
        private UISprite m_sprAni;
        [SerializeField]
        private Transform m_trans;

        [SerializeField]
        private TweenAlpha m_TweenAlpha;
        [SerializeField]
        private UIWidget m_UIWidget;

        private Vector3 m_pos = Vector3.zero;
        private bool m_bPlay;
        private int m_nTick;
        /// <summary>
        /// Frames to wait after Play. With 40, the flag is set on the 41st Update, because the tick
        /// starts at 0 and the check runs before the increment.
        /// </summary>
        private int m_nTakeOutLock = 40;
        private bool bTakeOutLock;
        public bool IsTakeOutLock
        {
            get
            {
                return bTakeOutLock;
            }
        }
        #endregion
        public void OnStart()
        {
            // Clearing first keeps repeated OnStart calls from adding the handler twice.
            m_TweenAlpha.onFinished.Clear();
            m_TweenAlpha.onFinished.Add(new EventDelegate(onTweenAlphaFinished));
            Stop();
        }

        //播放淡出
        public void PlayFadeOut()
        {
            m_TweenAlpha.ResetToBeginning();
            m_TweenAlpha.enabled = true;
        }

        private void onTweenAlphaFinished()
        {
            Stop();
        }

        void Update()
        {
            if (m_bPlay)
            {
                if (m_nTick == m_nTakeOutLock)
                {
                    WhenTakeOutTheLock();
                    // Counting stops here, so the flag stays set until Play or Stop is called.
                    m_bPlay = false;
                }
                else
                {
                    m_nTick++;
                }
            }
        }

        void OnDestroy()
        {
            m_TweenAlpha.onFinished.Clear();
        }

        public void SetPos(FreeGameMgr.enumLevel level)
        {
            // x is fixed at -518, while y follows the row: -290, -145 or 0.
            m_pos.x = -518;
            switch (level)
            {
                case FreeGameMgr.enumLevel.Level1:
                    m_pos.y = -290;
                    break;
                case FreeGameMgr.enumLevel.Level2:
                    m_pos.y = -145;
                    break;
                case FreeGameMgr.enumLevel.Level3:
                    m_pos.y = 0;
                    break;
                default:
                    break;
            }
            m_trans.localPosition = m_pos;
        }

        public void SetDepth(int depth)
        {
            m_sprAni.depth = depth;
        }

        public void Play()
        {
            bTakeOutLock = false;
            m_bPlay = true;
            m_nTick = 0;
            m_goAni.SetActive(true);
            // Undoes a previous fade, so the character shows at full alpha again.
            m_UIWidget.alpha = 1;
            m_TweenAlpha.enabled = false;
        }
        public void Stop()
        {
            bTakeOutLock = false;
            m_bPlay = false;
            m_nTick = 0;
            m_goAni.SetActive(false);
        }

        #region 被呼叫
        // 當取出鎖
        private void WhenTakeOutTheLock()
        {
            bTakeOutLock = true;
        }
        #endregion
    }
}
