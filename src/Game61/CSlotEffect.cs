/*
 * Plays overlay animations on one slot; PlayEffect chooses the animation and the sprite players'
 * callbacks advance it. The normal-game wild runs as a chain. NG_Wild_From reaches key frame 10
 * and asks the bar machine for PlayNormalWildTo. NG_Wild_To hides the slot, swaps it to the wild
 * icon when done, and lights up on its 30th Update. When that light ends, the effect returns to
 * Idle and calls OnNormalWildEnd. Init must run first, because PlayEffect reads the slot unit
 * through m_Main.
 */
using UnityEngine;

namespace Game61
{
    public class CSlotEffect : MonoBehaviour 
    {
        public enum enuEffect
        {
            Idle,
            NG_Wild_From,
            NG_Wild_To,
            IconPlay,
            ReadyDice
        }

        /// <summary>
        /// Flat slot index; it falls into three groups of 20, and the group picks the god-specific
        /// animations and sounds.
        /// </summary>
        public int m_Index;
        public CSpPlayer m_IconPlayer;
        public CSpPlayer m_LightPlayer;

        private enuEffect m_eEffect;

        /// <summary>
        /// Indexed by the slot unit's icon index, so icon indices must stay within these 12
        /// entries.
        /// </summary>
        private string[] m_IconNames = new string[]
    {
      "NG_SA_",
      "NG_SB_",
      "NG_SC_",
      "NG_SD_",
      "NG_SE_",
      "NG_S1_",
      "NG_S2_",
      "NG_S3_",
      "NG_S4_",
      "NG_S5_",
      "NG_Wild_",
      "NG_DG_0"
    };

        private Game61Main m_Main;
        /// <summary>
        /// Counts frames since the current effect began; only NG_Wild_To reads it.
        /// </summary>
        private int m_iTickTime;

        private CSlotUnit p_SlotUnit;

        private string sEffect;

		void Update () {
            switch (m_eEffect)
            {
                case enuEffect.Idle:
                    break;
                case enuEffect.NG_Wild_From:
                    break;
                case enuEffect.NG_Wild_To:
                    // The count reaches 29 on the 30th Update after PlayEffect reset it.
                    if (m_iTickTime == 29)
                    {
                        m_LightPlayer.Play("NG_WildGod_FXAdd_", 2);
                        if (m_Index < 20)
                            CSoundMgr.GetInstance.PlaySound(9);
                        else
                            CSoundMgr.GetInstance.PlaySound(11);
                    }
                    ++m_iTickTime;
                    break;
                case enuEffect.ReadyDice:
                    break;
                default:
                    break;
            }
		}

        public void Init(Game61Main main, int index)
        {
            m_IconPlayer.Init();
            m_IconPlayer.m_funEnd += OnIconPlayerEnd;
            m_IconPlayer.InitKeyEvent(10, OnKeyEvent);

            m_LightPlayer.Init();
            m_LightPlayer.m_funEnd += OnLightPlayerEnd;

            m_Main = main;
            m_Index = index;
            PlayEffect(enuEffect.Idle);
        }

        public void PlayEffect(enuEffect eEffect)
        {
            // While an effect runs, only a request for Idle is accepted and any other request is
            // dropped, so a new effect needs Idle first.
            if (m_eEffect != enuEffect.Idle)
            {
                if (eEffect != enuEffect.Idle)
                    return;
            }

            m_eEffect = eEffect;
            m_iTickTime = 0;
            // Fetched for every effect, Idle included, so the bar machine must already resolve
            // m_Index when Init runs.
            p_SlotUnit = m_Main.m_BarMachine.GetSlotUnit(m_Index);

            switch (m_eEffect)
            {
                case enuEffect.Idle:
                    m_IconPlayer.Reset();
                    m_LightPlayer.Reset();

                    m_IconPlayer.gameObject.SetActive(false);
                    m_LightPlayer.gameObject.SetActive(false);
                    break;
                case enuEffect.NG_Wild_From:
                    // Slot 25 falls in the second group, so it plays NG_WildSB_ here and
                    // NG_WildGod_SA_ in NG_Wild_To.
                    if (m_Index < 20)
                        sEffect = "NG_WildSA_";
                    else if (m_Index < 40)
                        sEffect = "NG_WildSB_";
                    else
                        sEffect = "NG_WildSC_";
                    m_IconPlayer.Play(sEffect, 2);
                    break;
                case enuEffect.NG_Wild_To:
                    if (m_Index < 20)
                        sEffect = "NG_WildGod_SC_";
                    else if (m_Index < 40)
                        sEffect = "NG_WildGod_SA_";
                    else
                        sEffect = "NG_WildGod_SB_";
                    m_IconPlayer.Play(sEffect, 2);
                    // The slot stays disabled until OnIconPlayerEnd sets it to the wild icon.
                    p_SlotUnit.setEnable(false);
                    break;
                case enuEffect.IconPlay:
                    // In free play, a wild slot uses the free-game art instead of the table entry.
                    if (m_Main.m_BarMachine.m_GameType == CGameData.enuGameType.Free
                        && p_SlotUnit.getIconIndex() == CGameData.WILD_ICON)
                        sEffect = "FG_Wild1x1_";
                    else
                        sEffect = m_IconNames[p_SlotUnit.getIconIndex()];

                    if (sEffect != string.Empty)
                        m_IconPlayer.Play(sEffect, 2, -1, 0, true);
                    break;
                case enuEffect.ReadyDice:
                    m_IconPlayer.Play("NG_DG_Ready_", 2, -1, 0, true);
                    break;
                default:
                    break;
            }
        }
        //---------------------------------------------------------------------------
        private void OnIconPlayerEnd()
        {
            switch (m_eEffect)
            {
                case enuEffect.NG_Wild_From:
                    PlayEffect(enuEffect.Idle);
                    break;
                case enuEffect.NG_Wild_To:
                    // The effect stays in NG_Wild_To here; it returns to Idle only when the light
                    // player ends.
                    m_IconPlayer.gameObject.SetActive(false);
                    p_SlotUnit.setIcon(CGameData.WILD_ICON);
                    break;
            }
        }

        private void OnKeyEvent() {
            switch (m_eEffect)
            {
                case enuEffect.NG_Wild_From:
                    m_Main.m_BarMachine.PlayNormalWildTo();
                    break;
            }
        }
        /// <summary>
        /// Fires only after Update has started the light for NG_Wild_To.
        /// </summary>
        private void OnLightPlayerEnd()
        {
            PlayEffect(enuEffect.Idle);
            m_Main.m_BarMachine.OnNormalWildEnd();
        }
    }
}
