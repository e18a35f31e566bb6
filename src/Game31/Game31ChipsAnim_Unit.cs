/*
 * Moves one chip sprite in a straight line over RunTime frames and reports back to the
 * Game31ChipsAnim on its parent. Each Play method picks a start and an end from the bet kind, the
 * group layout and the denomination, sets the sprite, computes Speed and starts moving;
 * m_AnimState records which method started the flight. Update steps the chip until RunTime frames
 * have passed, then finished hides it and calls ChipMoveOver, ChipMoveBackOver or KeepChipMoveOver
 * according to m_AnimState. Hiding works through alpha, so the object stays active between
 * flights.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game31
{
    //追分用籌碼動畫管理
    public class Game31ChipsAnim_Unit : MonoBehaviour
    {
        public Distance m_Distance;

        private Game31ChipsAnim m_Parent;
        private UISprite m_sprite;
        private Transform m_transChip;
        /// <summary>
        /// Gate for Update; only the Play methods set it true, and finished clears it.
        /// </summary>
        private bool StartMove;
        public int RunTime;
        private int TimeCount;
        private float Speed;
        private Vector3 InitVector = new Vector3(0, 0, 0);
        private Vector3 TargetVector = new Vector3(0, 0, 0);
        private bool isNormalBet;

        /// <summary>
        /// Saved together with BetTotalMoney and isNormalBet so that finished can pass them on to
        /// ChipMoveOver.
        /// </summary>
        private int NowGroupNum;
        private long BetTotalMoney;
        /// <summary>
        /// 1 means PlayMoveChip, 2 PlayMoveBackChips and 3 PlayMoveKeepChip; it selects the
        /// callback in finished.
        /// </summary>
        private int m_AnimState;

        void Awake()
        {
            m_Parent = transform.parent.GetComponent<Game31ChipsAnim>();
            m_transChip = transform;
            m_sprite = GetComponent<UISprite>();
            StartMove = false;
            SetAcitve(false);
        }

        void Update()
        {
            if (!StartMove)
            {
                return;
            }

            // With a getDistance value of 300 and RunTime 30, Speed is 10; after 30 steps the next
            // Update calls finished. The chip is not snapped to TargetVector.
            if (TimeCount < RunTime)
            {
                m_transChip.localPosition = m_Distance.MoveTowards(m_transChip.localPosition, TargetVector, Speed);
            }
            else
            {
                finished();
                return;
            }

            TimeCount++;
        }

        /// <summary>
        /// Flight from a denomination's tray spot to a bet spot. A normal bet lands at (0,-92); a
        /// pair bet lands at the spot for _NowGroupNum among _TotalGroupNum groups.
        /// </summary>
        public void PlayMoveChip(bool is_NormalBet = false, long _BetTotalMoney = 0, int _ChipState = 0 , int _TotalGroupNum = 1 , int _NowGroupNum = 1 )
        {
            isNormalBet = is_NormalBet;
            NowGroupNum = _NowGroupNum;
            BetTotalMoney = _BetTotalMoney;
            if(is_NormalBet)
            {
                TargetVector.x = 0;
                TargetVector.y = -92;
            }
            else
            {
                // These spots equal the group targets in Game31CardGroupAnim.SetGroupAnim lowered
                // by 60 on y, so (330,80) becomes (330,20).
                if (_TotalGroupNum == 1)
                {
                    TargetVector.x = 0;
                    TargetVector.y = -2;
                }
                else if (_TotalGroupNum == 2)
                {
                    if (_NowGroupNum == 1)
                    {
                        TargetVector.x = 160;
                        TargetVector.y = 0;

                    }
                    else if (_NowGroupNum == 2)
                    {
                        TargetVector.x = -160;
                        TargetVector.y = 2;
                    }
                }
                else if (_TotalGroupNum == 3)
                {
                    if (_NowGroupNum == 1)
                    {
                        TargetVector.x = 330;
                        TargetVector.y = 20;

                    }
                    else if (_NowGroupNum == 2)
                    {
                        TargetVector.x = 0;
                        TargetVector.y = -2;

                    }
                    else if (_NowGroupNum == 3)
                    {
                        TargetVector.x = -330;
                        TargetVector.y = 25;
                    }
                }
                else if (_TotalGroupNum == 4)
                {
                    if (_NowGroupNum == 1)
                    {
                        TargetVector.x = 390;
                        TargetVector.y = 32;

                    }
                    else if (_NowGroupNum == 2)
                    {
                        TargetVector.x = 133;
                        TargetVector.y = 0;

                    }
                    else if (_NowGroupNum == 3)
                    {
                        TargetVector.x = -133;
                        TargetVector.y = 0;

                    }
                    else if (_NowGroupNum == 4)
                    {
                        TargetVector.x = -390;
                        TargetVector.y = 40;
                    }
                }
            }
            // _ChipState 1 to 4 picks the tray spot and sprite. Any other value, such as the
            // default 0, keeps the start point and sprite from the previous flight.
            if (_ChipState == 1)
            {
                InitVector.x = -205;
                InitVector.y = -350;
                m_sprite.spriteName = "c_1k";
            }
            else if (_ChipState == 2)
            {
                InitVector.x = -70;
                InitVector.y = -360;
                m_sprite.spriteName = "c_5k";
            }
            else if (_ChipState == 3)
            {
                InitVector.x = 70;
                InitVector.y = -360;
                m_sprite.spriteName = "c_10k";
            }
            else if (_ChipState == 4)
            {
                InitVector.x = 205;
                InitVector.y = -350;
                m_sprite.spriteName = "c_50k";
            }

            // The position is set before Speed is computed, so the first step starts from the tray
            // spot.
            m_transChip.localPosition = InitVector;
            Speed = m_Distance.getDistance(InitVector, TargetVector) / RunTime;
            SetAcitve(true);
            m_AnimState = 1;
            StartMove = true;
        }

        /// <summary>
        /// Reverse of PlayMoveChip: the same bet spots become the start and the tray spots become
        /// the end.
        /// </summary>
        public void PlayMoveBackChips(bool _isNormalBet, int _ChipState, int _TotalGroupNum, int _NowGroupNum)
        {
            if (_isNormalBet)
            {
                InitVector.x = 0;
                InitVector.y = -92;
            }
            else
            {
                if (_TotalGroupNum == 1)
                {
                    InitVector.x = 0;
                    InitVector.y = -2;
                }
                else if (_TotalGroupNum == 2)
                {
                    if (_NowGroupNum == 1)
                    {
                        InitVector.x = 160;
                        InitVector.y = 0;

                    }
                    else if (_NowGroupNum == 2)
                    {
                        InitVector.x = -160;
                        InitVector.y = 2;
                    }
                }
                else if (_TotalGroupNum == 3)
                {
                    if (_NowGroupNum == 1)
                    {
                        InitVector.x = 330;
                        InitVector.y = 20;

                    }
                    else if (_NowGroupNum == 2)
                    {
                        InitVector.x = 0;
                        InitVector.y = -2;

                    }
                    else if (_NowGroupNum == 3)
                    {
                        InitVector.x = -330;
                        InitVector.y = 25;
                    }
                }
                else if (_TotalGroupNum == 4)
                {
                    if (_NowGroupNum == 1)
                    {
                        InitVector.x = 390;
                        InitVector.y = 32;

                    }
                    else if (_NowGroupNum == 2)
                    {
                        InitVector.x = 133;
                        InitVector.y = 0;

                    }
                    else if (_NowGroupNum == 3)
                    {
                        InitVector.x = -133;
                        InitVector.y = 0;

                    }
                    else if (_NowGroupNum == 4)
                    {
                        InitVector.x = -390;
                        InitVector.y = 40;
                    }
                }
            }

            // The chip is placed before the target is chosen; unmatched layout values leave it at
            // its last InitVector.
            m_transChip.localPosition = InitVector;
            if (_ChipState == 1)
            {
                TargetVector.x = -205;
                TargetVector.y = -350;
                m_sprite.spriteName = "c_1k";
            }
            else if (_ChipState == 2)
            {
                TargetVector.x = -70;
                TargetVector.y = -360;
                m_sprite.spriteName = "c_5k";
            }
            else if (_ChipState == 3)
            {
                TargetVector.x = 70;
                TargetVector.y = -360;
                m_sprite.spriteName = "c_10k";
            }
            else if (_ChipState == 4)
            {
                TargetVector.x = 205;
                TargetVector.y = -350;
                m_sprite.spriteName = "c_50k";
            }

            Speed = m_Distance.getDistance(InitVector, TargetVector) / RunTime;
            SetAcitve(true);
            m_AnimState = 2;
            StartMove = true;
        }

        /// <summary>
        /// Pair chips always land at the single-group spot (0,-2) here, whatever the layout.
        /// </summary>
        public void PlayMoveKeepChip(bool is_NormalBet = false, int _ChipState = 0)
        {
            isNormalBet = is_NormalBet;
            if (is_NormalBet)
            {
                TargetVector.x = 0;
                TargetVector.y = -92;
            }
            else
            {
                TargetVector.x = 0;
                TargetVector.y = -2;
            }
            if (_ChipState == 1)
            {
                InitVector.x = -205;
                InitVector.y = -350;
                m_sprite.spriteName = "c_1k";
            }
            else if (_ChipState == 2)
            {
                InitVector.x = -70;
                InitVector.y = -360;
                m_sprite.spriteName = "c_5k";
            }
            else if (_ChipState == 3)
            {
                InitVector.x = 70;
                InitVector.y = -360;
                m_sprite.spriteName = "c_10k";
            }
            else if (_ChipState == 4)
            {
                InitVector.x = 205;
                InitVector.y = -350;
                m_sprite.spriteName = "c_50k";
            }

            m_transChip.localPosition = InitVector;
            Speed = m_Distance.getDistance(InitVector, TargetVector) / RunTime;
            SetAcitve(true);
            m_AnimState = 3;
            StartMove = true;
        }

        /// <summary>
        /// Uses alpha rather than deactivating the GameObject, so Update keeps being called.
        /// </summary>
        public void SetAcitve(bool _isShow)
        {

            if (_isShow)
            {
                m_sprite.alpha = 1;
            }
            else
            {
                m_sprite.alpha = 0;
            }
        }

        //動畫結束執行
        void finished()
        {

            // State is cleared before the callback, so the parent finds this unit idle and can
            // launch it again at once.
            TimeCount = 0;
            SetAcitve(false);
            StartMove = false;
            if (m_AnimState == 1)
            {
                m_Parent.ChipMoveOver(isNormalBet, BetTotalMoney, NowGroupNum);
            }
            else if (m_AnimState == 2)
            {
                m_Parent.ChipMoveBackOver();
            }else if(m_AnimState == 3)
            {
                m_Parent.KeepChipMoveOver();
            }
        }
    }
}
