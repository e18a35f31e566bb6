/*
 * Drives one grid cell's icon, frame and effect animation layers and turns their end callbacks
 * into reports. SetIconAnim picks which layers play for a named state. When the icon or effect
 * layer finishes, IconActionOver or ExplodeOver does one of three things: chains the next
 * animation, forwards the event through onIconAnimOver, or tells the manager a rainbow effect
 * ended.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Lanririo
{
    public class IconAnimUnit : MonoBehaviour
    {
        public UnitAnim m_IconUnit;
        public UnitAnim m_FrameUnit;
        public UnitAnim m_EffectUnit;

        private IconAnimMgr m_IconAnimMgr;
        /// <summary>
        /// Row within the column, set by SetIconAnimMgr and reported with RainbowWild events.
        /// </summary>
        private int m_PosNum;
        public delegate void m_delegate(string _state, int _index);
        public m_delegate onIconAnimOver;

		void Start()
		{
            // Only the icon and effect layers are listened to; the frame layer's end is not
            // handled.
            m_IconUnit.onAnimOver = IconActionOver;
            m_EffectUnit.onAnimOver = ExplodeOver;
        }

        public void SetIconAnimMgr(IconAnimMgr _IconAnimMgr, int _Num)
        {
            m_IconAnimMgr = _IconAnimMgr;
            m_PosNum = _Num;
        }

        // 设置 Icon 动画状态及效果
        public void SetIconAnim(bool _Active,string _State = "", int _IconIndex = 999)
        {
            // A state name not listed leaves the layers as they are; deactivating stops all three.
            if(_Active)
            {
                if (_State == "IconFrame")
                {
                    m_IconUnit.SetAnimState(true, _IconIndex, true, "Normal");
                    m_FrameUnit.SetAnimState(true, 888, false, "Normal");
                }
                else if (_State == "ExplodeEffect")
                {
                    m_EffectUnit.SetAnimState(true, _IconIndex,true, "ExplodeEffect");
                }
                else if (_State == "BonusIcon")
                {
                    m_IconUnit.SetAnimState(true, _IconIndex,true, "BonusIcon");
                }
                else if (_State == "RainbowWild")
                {
                    m_IconUnit.SetAnimState(true, _IconIndex,true, "RainbowWild_Icon");
                    m_EffectUnit.SetAnimState(true, _IconIndex,true, "RainbowWild_Effect");
                }
            }
            else
            {
                m_IconUnit.SetAnimState(false, 999);
                m_FrameUnit.SetAnimState(false, 999);
                m_EffectUnit.SetAnimState(false, 999);
            }
        }

        /// <summary>
        /// 图标动画结束，回调相应图标事件
        /// </summary>
        /// <param name="_State"></param>
        private void IconActionOver(string _State)
		{
            // The end of a StartExplode icon animation chains into the explode effect on the
            // effect layer, with no report of its own.
            if (_State == "StartExplode")
            {
                SetIconAnim(true, "ExplodeEffect");
            }
            else if (_State == "BonusIcon")
            {
                if (onIconAnimOver!=null)
                {
                    onIconAnimOver("BonusIcon", 999);
                }
            }
            else if (_State == "RainbowWild_Icon")
            {
                if (onIconAnimOver != null)
                {
                    onIconAnimOver("RainbowWild", m_PosNum);
                }
            }
        }

        /// <summary>
        /// 图标爆炸效果结束
        /// </summary>
        /// <param name="_State"></param>
        private void ExplodeOver(string _State)
        {
            // The end of a rainbow effect goes to the manager, not to onIconAnimOver.
            // StartRainbowTrans waits until every rainbow cell has made this call.
            if (_State == "RainbowWild_Effect")
            {
                m_IconAnimMgr.StartRainbowTrans();
            }
            if (_State == "ExplodeEffect")
            {
                if (onIconAnimOver != null)
                {
                    onIconAnimOver("ExplodeEffect", 999);

                }
            }
        }

    }
}
