/*
 * Controls the bonus game's character: its animation, hearts, speech bubble and item-win display.
 * ItemWin reports outcomes through onShowFuGodStatus, which Awake wires to SetFuGodStatus. That
 * method plays the matching animator trigger, takes a heart on fire and gg, and shows a message
 * with the current heart count. Position and facing come from SetPos and SetDirection.
 */
using UnityEngine;

namespace Game61
{
    public class FuGod : MonoBehaviour
    {
        public enum enuFuGodStatus
        {
            happy,
            fire,
            gg,
            idle,
            startled,
            injury
        }

        public Animator m_FuGodAni;
        public Transform m_Transform;
        public ItemWin m_ItemWin;
        public HeartMgr m_Hearts;
        public FuGodMsg m_Msg;

        private int m_iTimer = 0;
        private bool m_bIsDie = false;

        Vector3 Offset = Vector3.zero;
        private readonly float m_fScale = 0.85f;

        void Awake()
        {
            m_ItemWin.onShowFuGodStatus = SetFuGodStatus;
            //比例縮放
            m_Transform.localScale = Vector3.one * m_fScale;
            // The ItemWin transform is scaled by the inverse factor, 1/0.85.
            m_ItemWin.transform.localScale = Vector3.one / m_fScale;
        }

        void Update()
        {
            if (m_bIsDie == false)
                return;

            m_iTimer++;
            if (m_iTimer == 60)
            {
                m_bIsDie = false;
                m_iTimer = 0;
            }
        }

        public void SetFuGodStatus(enuFuGodStatus status)
        {
            if (status == enuFuGodStatus.idle)
            {
                // Idle plays its state directly and shows no message.
                m_FuGodAni.Play("BounsGame_FuGod_idol");
                return;
            }
            else if (status == enuFuGodStatus.fire)
            {
                m_Hearts.Minus();
            }
            else if (status == enuFuGodStatus.gg)
            {
                m_Hearts.Minus();
                m_bIsDie = true;
                m_iTimer = 0;
            }
            // The heart count is read before HeartMgr finishes its fade, which is when it
            // decrements, so losing the first heart still passes 3.
            m_Msg.Play(status, m_Transform.localPosition, m_Transform.localEulerAngles.y, m_Hearts.m_iCount);
            // The enum name doubles as the animator trigger name, so members and triggers must
            // stay in step.
            m_FuGodAni.SetTrigger(status.ToString());
        }

        public void SetWin(int item,int bet)
        {
            m_ItemWin.Set(item, bet, m_Hearts.m_iCount);
        }

        public void ShowWin()
        {
            m_ItemWin.Play();
        }

        public void ResetWin()
        {
            m_ItemWin.ResetShow();
        }

        public void Reset()
        {
            m_ItemWin.Reset();
            m_Hearts.Reset();
            m_bIsDie = false;
            m_iTimer = 0;

            SetFuGodStatus(enuFuGodStatus.idle);
            m_Msg.Reset();
        }

        public void SetPos(Vector3 p)
        {
            Offset = p;
            // Lowers the character by 60 scaled units, which is 51.
            Offset.y -= 60 * m_fScale;
            m_Transform.localPosition = Offset;
        }

        public void SetDirection(Vector3 d)
        {
            m_Transform.localEulerAngles = d;
            m_ItemWin.transform.localEulerAngles = d;
        }
    }
}
