using UnityEngine;

namespace Wellevel
{
    /// <summary>
    /// The 3x3 board: its animator rolls the icons out and in (the animation events report back
    /// to GameMain), the icons are set between the two, and the effects sit under m_EffectMgr.
    /// </summary>
    public class SlotMgr : MonoBehaviour
    {
        public EffectMgr m_EffectMgr;
        public Animator m_SlotAnim;
        public UISprite[] m_Icons = new UISprite[9];
        public string m_sIconPrefix = "icon_";
        public UIWidget m_FG_Owl;
        public int m_iOwlDepth;

        public void RollOut()
        {
            m_SlotAnim.SetTrigger("RollOut");
        }

        public void RollIn(int[] grids)
        {
            for (int i = 0; i < m_Icons.Length; i++)
                m_Icons[i].spriteName = m_sIconPrefix + grids[i];
            m_SlotAnim.SetTrigger("RollIn");
        }

        public void SlotRollStopSound()
        {
            GameMain.GetInstance.m_SoundMgr.PlaySound((int)ENUM.WAV_INDEX.ROLL_STOP);
        }

        public void SlotThunderEnd()
        {
            GameMain.GetInstance.onSlotActionOver("ThunderEnd");
        }

        public void SlotFG_Owl_ResetDepth()
        {
            m_FG_Owl.depth = m_iOwlDepth;
        }
    }
}
