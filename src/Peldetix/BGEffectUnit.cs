/*
 * Shows one cell's background effects: a dim overlay, a winning icon with its frame, a TaiChi
 * overlay, and a lock icon followed by a lock frame. BGEffectMgr calls the public methods by cell,
 * and the lock sequence returns to it. StartLockUnit plays m_LockIcon, its end callback shows
 * m_LockFrame, and then "UnitLockEnd" goes through m_BGEffectUnitEnd for the manager to count.
 */
using UnityEngine;

namespace Peldetix
{
    public class BGEffectUnit : MonoBehaviour
    {
        public delegate void m_delegate(string _state);
        public m_delegate m_BGEffectUnitEnd;

        public Transform m_Trans;

        public UISprite m_Black;
        public SpriteAnim m_Icon;
        public SpriteAnim m_Frame;
        public SpriteAnim m_LockIcon;
        public SpriteAnim m_LockFrame;
        public TaiChiAnim m_TaiChi;

        // Use this for initialization
        private void Start()
        {
            // Hooks the lock icon's end callback, configured with SetCallBackIndex(24), so the
            // lock frame appears only after that callback fires.
            m_LockIcon.m_SpriteAnimEnd = OnLockIconAnimEnd;
            m_LockIcon.SetCallBackIndex(24);
        }

        public void ResetBGEffectUnit()
        {
            // Hides everything except TaiChi, which ResetTaiChi handles separately.
            m_Black.alpha = 0;
            m_Icon.Alpha = 0;
            m_Icon.StopAnim();
            m_Frame.Alpha = 0;
            m_Frame.StopAnim();
            m_LockIcon.Alpha = 0;
            m_LockIcon.StopAnim();
            m_LockFrame.Alpha = 0;
            m_LockFrame.StopAnim();
        }
        public void ResetTaiChi()
        {
            m_TaiChi.ResetTaiChiAnim();
            m_TaiChi.Alpha = 0;
        }
        public void CloseLockFrame()
        {
            m_LockFrame.Alpha = 0;
            m_LockFrame.StopAnim();
        }
        public void SetLockFrameAlpha(float _alpha)
        {
            m_LockFrame.Alpha = _alpha;
        }
        public void SetBlack(bool _active)
        {
            if (_active)
            {
                // Dimmed cells get a half-transparent overlay; undimmed ones get a fully clear
                // one.
                m_Black.alpha = 0.5f;
            }
            else
            {
                m_Black.alpha = 0;
            }
        }
        public void StartLockUnit()
        {
            m_LockIcon.StartAnim(false, true, true, 0);
            m_LockIcon.Alpha = 1;
        }

        public void StartIconWin(int _iconNum,int _TaiChiType)
        {
            // D2 pads to two digits, so icon 5 gives the sprite name icon_05_00.
            m_Icon.m_SpriteName = "icon_" + _iconNum.ToString("D2") + "_00";
            m_Icon.StartAnim(true, true, false);
            m_Icon.Alpha = 1;

            m_Frame.StartAnim(true, true, false);
            m_Frame.Alpha = 1;

            // Type 0 leaves TaiChi untouched, so any earlier TaiChi stays as it was.
            if ((_TaiChiType > 0))
            {
                m_TaiChi.StartRotateAnim(_TaiChiType);
                m_TaiChi.Alpha = 1;
            }
        }
        public void StartFadeOutTaiChi()
        {
            // Hidden TaiChi overlays are skipped, so only shown ones fade.
            if (m_TaiChi.Alpha != 0)
            {
                m_TaiChi.StartFadeOutAnim();
            }
        }
        private void OnLockIconAnimEnd()
        {
            m_LockFrame.StartAnim(true, true, false);
            m_LockFrame.Alpha = 1;

            if (m_BGEffectUnitEnd != null)
            {
                m_BGEffectUnitEnd("UnitLockEnd");
            }
        }
    }
}
