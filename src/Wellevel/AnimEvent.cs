/*
 * Forwards parameterless calls, in the style of animation events, to the GameMain singleton and
 * its slot, effect and sound managers. A clip event bound to one of these names depends on that
 * name staying unchanged. The two game-over methods start the EffectMgr waits that chain the
 * fade-out and the final GameOverAnimEnd notice.
 */
using Talvitix;
using UnityEngine;

namespace Wellevel
{
    public class AnimEvent : MonoBehaviour
    {
        /// <summary>
        /// Reports the finished action to GameMain with the tag "RollOut"; Totem_RollIn does the
        /// same with "RollIn".
        /// </summary>
        public void Totem_RollOut()
        {
            GameMain.GetInstance.onSlotActionOver("RollOut");
        }

        public void Totem_RollIn()
        {
            GameMain.GetInstance.onSlotActionOver("RollIn");
        }

        public void SlotIcon_Expect()
        {
            GameMain.GetInstance.SetSlotIconToExpect();
        }

        public void Slot_RollIn_StopSound()
        {
            GameMain.GetInstance.m_SlotMgr.SlotRollStopSound();
        }

        public void Slot_FgIntoSound()
        {
            GameMain.GetInstance.m_SoundMgr.PlaySound(13);
        }
        
        public void Slot_FG_BGmStart()
        {
            GameMain.GetInstance.m_SoundMgr.PlayMusic(1, 1, true);
        }

        public void ThunderAnimOver()
        {
            GameMain.GetInstance.m_SlotMgr.SlotThunderEnd();
        }

        public void Slot_FG_OutTo_NG_Sound()
        {
            GameMain.GetInstance.m_SoundMgr.PlaySound(17);
        }

        /// <summary>
        /// Names are 1-based while the index is 0-based: LineAnimEnd_01 sends 0 and LineAnimEnd_15
        /// sends 14. LineAnimMgr counts these calls without reading the index. Any mix of them
        /// therefore completes a win-line round once as many calls have arrived as lines were
        /// shown.
        /// </summary>
        public void LineAnimEnd_01()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(0);
        }

        public void LineAnimEnd_02()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(1);
        }

        public void LineAnimEnd_03()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(2);
        }

        public void LineAnimEnd_04()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(3);
        }

        public void LineAnimEnd_05()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(4);
        }

        public void LineAnimEnd_06()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(5);
        }

        public void LineAnimEnd_07()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(6);
        }

        public void LineAnimEnd_08()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(7);
        }

        public void LineAnimEnd_09()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(8);
        }

        public void LineAnimEnd_10()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(9);
        }

        public void LineAnimEnd_11()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(10);
        }

        public void LineAnimEnd_12()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(11);
        }

        public void LineAnimEnd_13()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(12);
        }

        public void LineAnimEnd_14()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(13);
        }

        public void LineAnimEnd_15()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.LineAnimEnd(14);
        }

        public void FG_LOGO_AnimEnd()
        {
            GameMain.GetInstance.IntoFG_AnimEnd();
        }
        
        /// <summary>
        /// Starts EffectMgr's fade-in wait. After m_GameOverAnimWaitTime_FadeIn Update frames it
        /// calls StartBackToNG(false), which fires the Fade_Out trigger.
        /// </summary>
        public void GameOver_AnimEnd_FadeIn()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.GameOverAnimEnd(true);
        }

        /// <summary>
        /// Starts the fade-out wait, after which EffectMgr raises m_EffectEnd with
        /// "GameOverAnimEnd".
        /// </summary>
        public void GameOver_AnimEnd_FadeOut()
        {
            GameMain.GetInstance.m_SlotMgr.m_EffectMgr.GameOverAnimEnd(false);
        }
    }
}
