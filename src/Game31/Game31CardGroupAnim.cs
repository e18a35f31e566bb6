/*
 * Slides a player's whole card group from a start spot to its slot for table layouts of one to
 * four groups. SetGroupAnim looks up the layout, places the group at its start position,
 * repositions the SendPoint and WinPoint children, computes a per-frame Speed and enters
 * GroupAnim. Update then steps the group toward TargetPos for RunTime frames, snaps it there and
 * calls SeperateAnimOver on the Game31Center found under Game31/GameRoot. In the two-, three- and
 * four-group layouts every matched GroupNum ends in that callback; the one-group layout only
 * places the objects.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game31
{
    /// <summary>
    /// 負責移動整組牌組
    /// </summary>
    public class Game31CardGroupAnim : MonoBehaviour {
        public enum STATE
        {
            IDLE,
            GroupAnim,
            Reset
        }
        /// <summary>
        /// Supplies getDistance, used to derive the step size, and MoveTowards, used for each
        /// frame's motion.
        /// </summary>
        public Distance m_Distance;

        private Game31Center GameCenter;
        private Transform Player;
        /// <summary>
        /// Child of the group, so its localPosition is relative to the group and it moves with it.
        /// </summary>
        private Transform CardSendPoint;
        private Transform WinPoint;
        private float Speed;
        /// <summary>
        /// Number of frames one slide takes; Speed is derived from it.
        /// </summary>
        public int RunTime;
        private int TimeCount;
        private Vector3 TargetPos = new Vector3(0, 0, 0);
        private Vector3 SetPos = new Vector3(0, 0, 0);
        /// <summary>
        /// Starts as IDLE, the enum's first value, so nothing moves until SetGroupAnim sets
        /// GroupAnim.
        /// </summary>
        private STATE m_State;

        void Awake()
        {
            Player = transform;
            // Needs an active object at Game31/GameRoot that carries a Game31Center; if
            // GameObject.Find returns null, the GetComponent call throws.
            GameCenter = GameObject.Find("Game31/GameRoot").GetComponent<Game31Center>();
            CardSendPoint = Player.transform.Find("SendPoint");
            WinPoint = Player.transform.Find("WinPoint");
        }

        void Update()
        {
            switch (m_State)
            {
                case STATE.GroupAnim:
                    // TimeCount counts moving frames. With RunTime 20 the group takes 20 steps,
                    // and the 21st Update snaps it to TargetPos so any distance left by the steps
                    // is removed.
                    if (TimeCount < RunTime)
                    {
                        Player.localPosition = m_Distance.MoveTowards(transform.localPosition, TargetPos, Speed);
                    }
                    else
                    {
                        Player.localPosition = TargetPos;
                        TimeCount = 0;
                        m_State = STATE.IDLE;
                        GameCenter.SeperateAnimOver();
                        // Returns before TimeCount++ so the counter stays 0 for the next slide.
                        return;
                    }
                    TimeCount++;
                    break;

                case STATE.Reset:

                    break;
            }
        }

        /// <summary>
        /// SeperateNum selects the layout (1 to 4), GroupNum the slot within it, and NowPokerGroup
        /// the start spot. Combinations not listed leave the state unchanged.
        /// </summary>
        public void SetGroupAnim(int SeperateNum, int GroupNum , int NowPokerGroup)
        {
            // With one group, the group is placed directly at its target (0,58). No Speed is
            // computed and the state is not changed, so this call starts no slide and no
            // SeperateAnimOver.
            if(SeperateNum == 1)
            {
                TargetPos.x = 0;
                TargetPos.y = 58;

                //CardSendPoint
                SetPos.x = 0;
                SetPos.y = 58;
                SetPos.z = 0;
                Player.localPosition = SetPos;
                SetPos.y = 400;
                // SendPoint and WinPoint are set relative to the group: with the group at (0,58)
                // they land at parent (0,458) and (0,-332).
                CardSendPoint.localPosition = SetPos;
                SetPos.y = -390;
                WinPoint.localPosition = SetPos;
            }
            else if(SeperateNum == 2)
            {
                if (GroupNum == 1)
                {
                    TargetPos.x = 160;
                    TargetPos.y = 60;

                    //CardSendPoint
                    SetPos.x = 10;
                    SetPos.y = 58;
                    SetPos.z = 0;
                    Player.localPosition = SetPos;
                    // In every slide layout the points' x is the negative of TargetPos.x, so once
                    // the group arrives they sit at parent x = 0. Here the target (160,60) plus
                    // SendPoint (-160,398) gives (0,458).
                    SetPos.x = -160;
                    SetPos.y = 398;
                    CardSendPoint.localPosition = SetPos;
                    SetPos.y = -392;
                    WinPoint.localPosition = SetPos;

                    // Read after the start position is set, since Player is this transform. Speed
                    // is the getDistance value divided by RunTime, the step MoveTowards takes each
                    // frame.
                    Speed = m_Distance.getDistance(transform.localPosition, TargetPos) / RunTime;
                    m_State = STATE.GroupAnim;
                }
                else if(GroupNum == 2)
                {
                    TargetPos.x = -160;
                    TargetPos.y = 62;

                    //CardSendPoint
                    SetPos.x = -10;
                    SetPos.y = 58;
                    SetPos.z = 0;
                    Player.localPosition = SetPos;
                    SetPos.x = 160;
                    SetPos.y = 396;
                    CardSendPoint.localPosition = SetPos;
                    SetPos.y = -394;
                    WinPoint.localPosition = SetPos;

                    Speed = m_Distance.getDistance(transform.localPosition, TargetPos) / RunTime;
                    m_State = STATE.GroupAnim;
                }
            }
            else if(SeperateNum == 3)
            {
                if (GroupNum == 1)
                {
                    TargetPos.x = 330;
                    TargetPos.y = 80;

                    //CardSendPoint
                    SetPos.x = -330;
                    SetPos.y = 378;
                    SetPos.z = 0;
                    CardSendPoint.localPosition = SetPos;
                    SetPos.y = -412;
                    WinPoint.localPosition = SetPos;
                    SetPos.y = 60;
                    // If NowPokerGroup matches neither case, the group starts from wherever it
                    // currently is.
                    if(NowPokerGroup == 1)
                    {
                        SetPos.x = 170;
                        Player.localPosition = SetPos;
                    }
                    else if(NowPokerGroup == 2)
                    {
                        SetPos.x = 160;
                        Player.localPosition = SetPos;
                    }

                    Speed = m_Distance.getDistance(transform.localPosition, TargetPos) / RunTime;
                    m_State = STATE.GroupAnim;
                }
                else if(GroupNum == 2)
                {
                    TargetPos.x = 0;
                    TargetPos.y = 58;

                    //CardSendPoint
                    SetPos.x = 0;
                    SetPos.y = 400;
                    SetPos.z = 0;
                    CardSendPoint.localPosition = SetPos;
                    SetPos.y = -390;
                    WinPoint.localPosition = SetPos;
                    if (NowPokerGroup == 1)
                    {
                        SetPos.x = 140;
                        SetPos.y = 60;
                        Player.localPosition = SetPos;
                    }
                    else if (NowPokerGroup == 2)
                    {
                        SetPos.x = -140;
                        SetPos.y = 62;
                        Player.localPosition = SetPos;
                    }

                    Speed = m_Distance.getDistance(transform.localPosition, TargetPos) / RunTime;
                    m_State = STATE.GroupAnim;
                }
                else if (GroupNum == 3)
                {
                    TargetPos.x = -330;
                    TargetPos.y = 85;

                    //CardSendPoint
                    SetPos.x = 330;
                    SetPos.y = 373;
                    SetPos.z = 0;
                    CardSendPoint.localPosition = SetPos;
                    SetPos.y = -417;
                    WinPoint.localPosition = SetPos;
                    SetPos.y = 62;
                    if (NowPokerGroup == 1)
                    {
                        SetPos.x = -160;
                        Player.localPosition = SetPos;
                    }
                    else if (NowPokerGroup == 2)
                    {
                        SetPos.x = -170;
                        Player.localPosition = SetPos;
                    }

                    Speed = m_Distance.getDistance(transform.localPosition, TargetPos) / RunTime;
                    m_State = STATE.GroupAnim;
                }
            }
            else if(SeperateNum == 4)
            {
                if (GroupNum == 1)
                {
                    // The outer slots of the four-group layout put the points at parent y 448 and
                    // -342 rather than 458 and -332, because 92 + 356 = 448 and 92 - 434 = -342.
                    TargetPos.x = 390;
                    TargetPos.y = 92;

                    //CardSendPoint
                    SetPos.x = -390;
                    SetPos.y = 356;
                    SetPos.z = 0;
                    CardSendPoint.localPosition = SetPos;
                    SetPos.y = -434;
                    WinPoint.localPosition = SetPos;
                    SetPos.y = 80;
                    if (NowPokerGroup == 1)
                    {
                        SetPos.x = 340;
                        Player.localPosition = SetPos;
                    }
                    else if (NowPokerGroup == 2)
                    {
                        SetPos.x = 330;
                        Player.localPosition = SetPos;
                    }else if (NowPokerGroup == 3)
                    {
                        SetPos.x = 330;
                        Player.localPosition = SetPos;
                    }

                    Speed = m_Distance.getDistance(transform.localPosition, TargetPos) / RunTime;
                    m_State = STATE.GroupAnim;
                }
                else if(GroupNum == 2)
                {
                    TargetPos.x = 133;
                    TargetPos.y = 60;

                    //CardSendPoint
                    SetPos.x = -133;
                    SetPos.y = 398;
                    SetPos.z = 0;
                    CardSendPoint.localPosition = SetPos;
                    SetPos.y = -392;
                    WinPoint.localPosition = SetPos;
                    // For NowPokerGroup 1 the group slides in from (320,80). For 2 or 3 it starts
                    // only a few units from the target, at (10,58) or (0,58).
                    if (NowPokerGroup == 1)
                    {
                        SetPos.x = 320;
                        SetPos.y = 80;
                        Player.localPosition = SetPos;
                    }
                    else if (NowPokerGroup == 2)
                    {
                        SetPos.x = 10;
                        SetPos.y = 58;
                        Player.localPosition = SetPos;
                    }
                    else if (NowPokerGroup == 3)
                    {
                        SetPos.x = 0;
                        SetPos.y = 58;
                        Player.localPosition = SetPos;
                    }

                    Speed = m_Distance.getDistance(transform.localPosition, TargetPos) / RunTime;
                    m_State = STATE.GroupAnim;
                }
                else if (GroupNum == 3)
                {
                    TargetPos.x = -133;
                    TargetPos.y = 60;

                    //CardSendPoint
                    SetPos.x = 133;
                    SetPos.y = 398;
                    SetPos.z = 0;
                    CardSendPoint.localPosition = SetPos;
                    SetPos.y = -392;
                    WinPoint.localPosition = SetPos;
                    if (NowPokerGroup == 1)
                    {
                        SetPos.x = 0;
                        SetPos.y = 58;
                        Player.localPosition = SetPos;
                    }
                    else if (NowPokerGroup == 2)
                    {
                        SetPos.x = -10;
                        SetPos.y = 58;
                        Player.localPosition = SetPos;
                    }
                    else if (NowPokerGroup == 3)
                    {
                        SetPos.x = -320;
                        SetPos.y = 58;
                        Player.localPosition = SetPos;
                    }

                    Speed = m_Distance.getDistance(transform.localPosition, TargetPos) / RunTime;
                    m_State = STATE.GroupAnim;
                }
                else if (GroupNum == 4)
                {
                    TargetPos.x = -390;
                    TargetPos.y = 100;

                    //CardSendPoint
                    SetPos.x = 390;
                    SetPos.y = 348;
                    SetPos.z = 0;
                    CardSendPoint.localPosition = SetPos;
                    SetPos.y = -442;
                    WinPoint.localPosition = SetPos;
                    SetPos.y = 85;
                    // NowPokerGroup 1 and 2 give the same start spot here.
                    if (NowPokerGroup == 1)
                    {
                        SetPos.x = -330;
                        Player.localPosition = SetPos;
                    }
                    else if (NowPokerGroup == 2)
                    {
                        SetPos.x = -330;
                        Player.localPosition = SetPos;
                    }
                    else if (NowPokerGroup == 3)
                    {
                        SetPos.x = -340;
                        Player.localPosition = SetPos;
                    }

                    Speed = m_Distance.getDistance(transform.localPosition, TargetPos) / RunTime;
                    m_State = STATE.GroupAnim;
                }
            }
        }
    }
}
