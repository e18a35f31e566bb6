/*
 * Raises the base bet on a shared GameRoot one step per click and starts a round. The bet cap is
 * the player's level, or 1 without a level or lobby, or 20 in test mode, and never above 20. A
 * valid step sets the control's total bet and enables play.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Utility;

namespace Dalnetia
{
    public class GameRootButton : MonoBehaviour
    {
        public GameRoot m_GameRoot;
        void Start()
        {
            m_GameRoot.BaseBet = (int)0;
        }

        /// <summary> 加底注  </summary>
        public bool OnClickBet()
        {
            // After a finished round the count restarts from zero, so this click yields a bet of
            // 1.
            if (m_GameRoot.m_bDone)
            {
                m_GameRoot.m_bDone = false;
                m_GameRoot.BaseBet = (int)0;
            }

            if (!GameRoot.TestMode)
            {
                if(XMain.instance.lobby != null)
                {
                    // The balance is checked against the bet after this step; a BaseBet of 2 needs
                    // Money of at least 300.
                    if (Lobby.BasicInfo.Money < (m_GameRoot.BaseBet + 1) * 100)     // 钻石不足不能增加底注
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
                        return false;
                    }
                }

                if (XMain.instance.lobby != null && Lobby.BasicInfo.Level > 0)
                    m_GameRoot.MaxBet = (int)Lobby.BasicInfo.Level;
                else
                    m_GameRoot.MaxBet = (int)1;
            }
            else
            {
                m_GameRoot.MaxBet = (int)20;
            }

            if (m_GameRoot.MaxBet > 20)
                m_GameRoot.MaxBet = (int)20;

            m_GameRoot.BaseBet++;

            // Going past the cap pins the bet at MaxBet and returns false, so the total bet is
            // left unchanged.
            if (m_GameRoot.BaseBet > m_GameRoot.MaxBet)
            {
                m_GameRoot.BaseBet = m_GameRoot.MaxBet;
                if (m_GameRoot.MaxBet == 20)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(999));
                }
                else
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + (m_GameRoot.MaxBet * 100).ToString());
                }
                return false;
            }

            // Each bet step is worth 100, so a BaseBet of 3 gives a total of 300.
            m_GameRoot.m_GameControl.totalBetValue = m_GameRoot.BaseBet * 100;
            m_GameRoot.m_GameControl.setBtnPlayEnabled(true);

            return true;
        }

        public void OnClickStart()
        {
            if (m_GameRoot.m_bIsBackClick)  // 退出游戏中， 不接受发牌消息， 不能进行游戏
                return;
            m_GameRoot.NormalStartGame();
        }
    }
}
