/*
 * Drives the free-spin round counter shown on two panels, a plain one and one that shows spins
 * being added, and keeps the running total in m_FreeGameTotalNum. ShowFreeSpinRound opens a panel
 * and starts its clip. The clip's events come back through FreeGameRundEffectEvent as string tags
 * to onRoundAnimEnd, which adds pending spins, counts one round off, refreshes the digits, pushes
 * the total to the transition manager, plays a sound and fades the panel out. Start must run
 * before any clip reaches an event, because it wires both panels and the add effect to this class.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Game54
{
    public class FreeSpinRoundMgr : MonoBehaviour
    {
        public delegate void m_delegate(string _state);
        /// <summary>
        /// Receives Round_Rolling after the total has already been counted down by one; it may be
        /// left unassigned.
        /// </summary>
        public m_delegate m_FreeSpinRoundEnd;

        public FreeGameRundEffectEvent m_FreeGameRound;
        public UISprite[] m_FreeGameRound_Normal_Nums;
        public UISprite[] m_FreeGameRound_Normal_AddNums;
        public FreeGameRundEffectEvent m_FreeGameRound_Add;
        public UISprite[] m_FreeGameRound_Add_Nums_Old;
        public UISprite[] m_FreeGameRound_Add_Nums_AddOld;
        public UISprite[] m_FreeGameRound_Add_Nums_New;
        public UISprite[] m_FreeGameRound_Add_Nums_NewAdd;

        /// <summary>
        /// Frame effect played during the add sequence; its end callback stops it after one pass.
        /// </summary>
        public FrameAnim m_RoundAddFX;

        /// <summary>
        /// Spins waiting to be added, stored by ShowFreeSpinRound and applied when Round_Add_Adding
        /// arrives.
        /// </summary>
        int m_FreeGameAddNum;
        public int m_FreeGameTotalNum;
        string m_FreeNum_Str = string.Empty;
        Vector3 SetPos = new Vector3(0, 0, 0);


        void Start()
        {
            m_FreeGameRound.m_FreeGameRundEffectEnd = onRoundAnimEnd;
            m_FreeGameRound_Add.m_FreeGameRundEffectEnd = onRoundAnimEnd;
            m_RoundAddFX.m_FrameAnimEnd = OnRoundAddFxEnd;
        }


        public void ResetFreeSpinRound()
        {
            // Hides both panels and the add effect but keeps the total, so a later
            // ShowFreeSpinRound(false, -1) shows the old count.
            m_FreeGameRound.gameObject.SetActive(false);
            m_FreeGameRound_Add.gameObject.SetActive(false);
            m_RoundAddFX.Stop();
        }

        public int GetFreeGameTotalNum()
        {
            return m_FreeGameTotalNum;
        }



        public void ShowFreeSpinRound(bool _AddAnim, int _Num)
        {
            if (!_AddAnim)
            {
                // Passing -1 keeps the current total for the plain panel; any other value replaces
                // it.
                if (_Num != -1)
                {
                    m_FreeGameTotalNum = _Num;
                }
            }

            m_FreeNum_Str = m_FreeGameTotalNum.ToString();

            // In add mode the total does not change yet: the panel first shows the old count, and
            // _Num is held until the Adding event.
            if (_AddAnim)
            {
                m_FreeGameAddNum = _Num;
                SetNum_Add(m_FreeNum_Str);
                m_FreeGameRound_Add.gameObject.SetActive(true);
                m_FreeGameRound_Add.StartFadeIn_Add();
            }
            else
            {
                SetNum_Normal(m_FreeNum_Str);
                m_FreeGameRound.gameObject.SetActive(true);
                m_FreeGameRound.StartFadeIn_Normal();
            }
        }


        void AddFreeSpinRound(bool _AddAnim, int _Num)
        {
            // _Num is either the pending add or -1, so this one method both adds spins and counts
            // off one played round. For example, a total of 10 with 5 pending becomes 15 at Adding
            // and 14 at Rolling.
            m_FreeGameTotalNum += _Num;
            m_FreeNum_Str = m_FreeGameTotalNum.ToString();

            // Only the digits and visibility change here; the running clip is not restarted.
            if (_AddAnim)
            {
                SetNum_Add(m_FreeNum_Str);
                m_FreeGameRound_Add.gameObject.SetActive(true);
            }
            else
            {
                SetNum_Normal(m_FreeNum_Str);
                m_FreeGameRound.gameObject.SetActive(true);
            }
        }

        void SetNum_Normal(string _RoundNum)
        {
            // Handles only one- or two-character strings; any other length, such as a three-digit
            // total, leaves the sprites as they were.
            if (_RoundNum.Length == 1)
            {
                m_FreeGameRound_Normal_Nums[0].alpha = 0;
                m_FreeGameRound_Normal_Nums[1].alpha = 1;
                m_FreeGameRound_Normal_Nums[1].spriteName = "score_number_" + _RoundNum;

                m_FreeGameRound_Normal_AddNums[0].alpha = 0;
                m_FreeGameRound_Normal_AddNums[1].alpha = 1;
                m_FreeGameRound_Normal_AddNums[1].spriteName = "score_number_" + _RoundNum;

                // A single digit sits centred at x 0 with slot 0 hidden.
                SetPos.x = 0;
                SetPos.y = 0;
                m_FreeGameRound_Normal_Nums[1].transform.localPosition = SetPos;
                m_FreeGameRound_Normal_AddNums[1].transform.localPosition = SetPos;
            }
            else if (_RoundNum.Length == 2)
            {
                m_FreeGameRound_Normal_Nums[0].alpha = 1;
                m_FreeGameRound_Normal_Nums[1].alpha = 1;
                // Indexing the string yields chars, so 12 gives sprite names ending in 1 and 2,
                // placed at x -35 and 35.
                m_FreeGameRound_Normal_Nums[0].spriteName = "score_number_" + _RoundNum[0];
                m_FreeGameRound_Normal_Nums[1].spriteName = "score_number_" + _RoundNum[1];

                m_FreeGameRound_Normal_AddNums[0].alpha = 1;
                m_FreeGameRound_Normal_AddNums[1].alpha = 1;
                m_FreeGameRound_Normal_AddNums[0].spriteName = "score_number_" + _RoundNum[0];
                m_FreeGameRound_Normal_AddNums[1].spriteName = "score_number_" + _RoundNum[1];

                SetPos.y = 0;
                SetPos.x = -35;
                m_FreeGameRound_Normal_Nums[0].transform.localPosition = SetPos;
                m_FreeGameRound_Normal_AddNums[0].transform.localPosition = SetPos;

                SetPos.x = 35;
                m_FreeGameRound_Normal_Nums[1].transform.localPosition = SetPos;
                m_FreeGameRound_Normal_AddNums[1].transform.localPosition = SetPos;
            }
        }


        void SetNum_Add(string _RoundNum)
        {
            // Uses the same layout rules as SetNum_Normal but applies them to all four digit sets
            // of the add panel at once, so every layer shows the same number.
            if (_RoundNum.Length == 1)
            {
                m_FreeGameRound_Add_Nums_Old[0].alpha = 0;
                m_FreeGameRound_Add_Nums_Old[1].alpha = 1;
                m_FreeGameRound_Add_Nums_Old[1].spriteName = "score_number_" + _RoundNum;
                m_FreeGameRound_Add_Nums_AddOld[0].alpha = 0;
                m_FreeGameRound_Add_Nums_AddOld[1].alpha = 1;
                m_FreeGameRound_Add_Nums_AddOld[1].spriteName = "score_number_" + _RoundNum;
                m_FreeGameRound_Add_Nums_New[0].alpha = 0;
                m_FreeGameRound_Add_Nums_New[1].alpha = 1;
                m_FreeGameRound_Add_Nums_New[1].spriteName = "score_number_" + _RoundNum;
                m_FreeGameRound_Add_Nums_NewAdd[0].alpha = 0;
                m_FreeGameRound_Add_Nums_NewAdd[1].alpha = 1;
                m_FreeGameRound_Add_Nums_NewAdd[1].spriteName = "score_number_" + _RoundNum;

                SetPos.x = 0;
                SetPos.y = 0;
                m_FreeGameRound_Add_Nums_Old[1].transform.localPosition = SetPos;
                m_FreeGameRound_Add_Nums_AddOld[1].transform.localPosition = SetPos;
                m_FreeGameRound_Add_Nums_New[1].transform.localPosition = SetPos;
                m_FreeGameRound_Add_Nums_NewAdd[1].transform.localPosition = SetPos;
            }
            else if (_RoundNum.Length == 2)
            {
                m_FreeGameRound_Add_Nums_Old[0].alpha = 1;
                m_FreeGameRound_Add_Nums_Old[1].alpha = 1;
                m_FreeGameRound_Add_Nums_Old[0].spriteName = "score_number_" + _RoundNum[0];
                m_FreeGameRound_Add_Nums_Old[1].spriteName = "score_number_" + _RoundNum[1];
                m_FreeGameRound_Add_Nums_AddOld[0].alpha = 1;
                m_FreeGameRound_Add_Nums_AddOld[1].alpha = 1;
                m_FreeGameRound_Add_Nums_AddOld[0].spriteName = "score_number_" + _RoundNum[0];
                m_FreeGameRound_Add_Nums_AddOld[1].spriteName = "score_number_" + _RoundNum[1];
                m_FreeGameRound_Add_Nums_New[0].alpha = 1;
                m_FreeGameRound_Add_Nums_New[1].alpha = 1;
                m_FreeGameRound_Add_Nums_New[0].spriteName = "score_number_" + _RoundNum[0];
                m_FreeGameRound_Add_Nums_New[1].spriteName = "score_number_" + _RoundNum[1];
                m_FreeGameRound_Add_Nums_NewAdd[0].alpha = 1;
                m_FreeGameRound_Add_Nums_NewAdd[1].alpha = 1;
                m_FreeGameRound_Add_Nums_NewAdd[0].spriteName = "score_number_" + _RoundNum[0];
                m_FreeGameRound_Add_Nums_NewAdd[1].spriteName = "score_number_" + _RoundNum[1];

                SetPos.y = 0;
                SetPos.x = -35;
                m_FreeGameRound_Add_Nums_Old[0].transform.localPosition = SetPos;
                m_FreeGameRound_Add_Nums_AddOld[0].transform.localPosition = SetPos;
                m_FreeGameRound_Add_Nums_New[0].transform.localPosition = SetPos;
                m_FreeGameRound_Add_Nums_NewAdd[0].transform.localPosition = SetPos;

                SetPos.x = 35;
                m_FreeGameRound_Add_Nums_Old[1].transform.localPosition = SetPos;
                m_FreeGameRound_Add_Nums_AddOld[1].transform.localPosition = SetPos;
                m_FreeGameRound_Add_Nums_New[1].transform.localPosition = SetPos;
                m_FreeGameRound_Add_Nums_NewAdd[1].transform.localPosition = SetPos;
            }
        }



        void onRoundAnimEnd(string _state)
        {
            // Plain round: counts one spin off, refreshes the showing number, then notifies
            // listeners with the new total already in place.
            if (_state == "Round_Normal_Rolling")
            {
                AddFreeSpinRound(false, -1);
                // The transition manager's count display gets the same total that the panel now
                // shows.
                GameMain.GetInstance.m_TransSceneAnimMgr.SetFG_ShowingRoundNum(m_FreeGameTotalNum);
                GameMain.GetInstance.m_SoundMgr.PlaySound(18);
                if(m_FreeSpinRoundEnd != null)
                {
                    m_FreeSpinRoundEnd("Round_Rolling");
                }
            }
            else if (_state == "Round_Normal_End_FadeIn")
            {
                // The end of the fade-in clip starts the fade-out clip; the panel is hidden only
                // when the fade-out clip ends.
                m_FreeGameRound.StartFadeOut_Normal();
            }
            else if (_state == "Round_Normal_End_FadeOut")
            {
                m_FreeGameRound.gameObject.SetActive(false);

            }
            else if (_state == "Round_Add_AddingFX")
            {
                // Plays the add effect without sound; OnRoundAddFxEnd stops it at the end of its
                // first pass.
                m_RoundAddFX.Play();
            }
            else if (_state == "Round_Add_Adding")
            {
                // Applies the pending spins stored by ShowFreeSpinRound.
                AddFreeSpinRound(true, m_FreeGameAddNum);
                GameMain.GetInstance.m_TransSceneAnimMgr.SetFG_ShowingRoundNum(m_FreeGameTotalNum);
                GameMain.GetInstance.m_SoundMgr.PlaySound(17);
            }
            else if (_state == "Round_Add_Rolling")
            {
                // Counts one spin off the total, which already holds the added spins if
                // Round_Add_Adding has run.
                AddFreeSpinRound(true, -1);
                GameMain.GetInstance.m_TransSceneAnimMgr.SetFG_ShowingRoundNum(m_FreeGameTotalNum);
                GameMain.GetInstance.m_SoundMgr.PlaySound(18);
                if (m_FreeSpinRoundEnd != null)
                {
                    m_FreeSpinRoundEnd("Round_Rolling");
                }
            }
            else if (_state == "Round_Add_End_FadeIn")
            {
                m_FreeGameRound_Add.StartFadeOut_Add();
            }
            else if (_state == "Round_Add_End_FadeOut")
            {
                m_FreeGameRound_Add.gameObject.SetActive(false);
            }
        }




        /// <summary>
        /// Called by m_RoundAddFX each time its sequence runs out; Stop also zeroes the sprite's
        /// alpha.
        /// </summary>
        void OnRoundAddFxEnd()
        {
            m_RoundAddFX.Stop();
        }
    }
}
