/*
 * Places a rank flag at a given position and shows the message sprite for that rank, restarting
 * its rotate and scale tweens each time. Init must run before Play so the inner flag player is
 * ready.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class RankFlagView : MonoBehaviour
    {
        [SerializeField]
        DelayViewPlayer m_playerFlag;
        [SerializeField]
        UISprite m_uiMsg;
        [SerializeField]
        TweenRotation m_tweenRotate;
        [SerializeField]
        TweenScale m_tweenScale;
        [SerializeField]
        string[] m_sArrMsgName;
        static int LOSE_SPRITE_NUM_COUNT;

        public void Init()
        {
            m_playerFlag.Init();
        }

        public void Play(int _iRank, Vector3 _vPos)
        {
            transform.localPosition = _vPos;
            ResetTween(m_tweenRotate);
            ResetTween(m_tweenScale);
            // Rank 2 shows without the rotation tween; every other rank rotates.
            m_tweenRotate.enabled = _iRank != 2;

            m_playerFlag.Play();
            // _iRank indexes m_sArrMsgName directly, so it must lie within that array.
            m_uiMsg.spriteName = m_sArrMsgName[_iRank];
        }

        void ResetTween(UITweener _tween)
        {
            _tween.enabled = false;
            _tween.PlayForward();
            _tween.ResetToBeginning();
            _tween.enabled = true;

            // Also restores the message's scale and rotation so a replay starts from the rest pose
            // even if the last tween stopped midway.
            m_uiMsg.transform.localScale = Vector3.one;
            m_uiMsg.transform.localEulerAngles = Vector3.zero;
        }
    }
}
