/*
 * Shows a score at a table slot and, on Move, plays a short effect sequence before reporting back
 * through onMoveEnd. SetScore comes first to set the number and the start point. Move then runs
 * three steps in Update: effect frames, a 15-frame glide of the transform to a fixed target, and
 * the effect frames again. When the second effect ends, the effect is hidden, the move stops and
 * onMoveEnd receives the stored score, which Bonus2 uses to advance its round.
 */
using UnityEngine;

namespace Galrimex
{
    //着せ替えのスコア表示　場所は生成される位置にあわせる
    public class GirlScoreMgr : MonoBehaviour {
        public UISprite m_Effect;
        public NumberMgr m_Score;
        public Transform m_Trans;
        public delegate void VoidDelegate(int score);
        public VoidDelegate onMoveEnd;

        private bool m_bIsMove = false;
        private int m_iTimer = 0;
        private int m_iStep = 0;
        private int m_iIndex = 0;
        private int m_iScore = 0;

        private Vector2 m_Pos = Vector2.zero;
        private Vector2 m_Start = Vector2.zero;
        /// <summary>
        /// Fixed local point that the transform glides to during step 1.
        /// </summary>
        private readonly Vector2 m_Target = new Vector2(409, -100);
        /// <summary>
        /// Per-girl x shift added to the slot position. It is indexed by the girl value, so that
        /// value must be 0-2.
        /// </summary>
        private readonly int[] offset = { 10, 10, 10 };

        private void Update()
        {
            if(m_bIsMove)
            {
                //エフェクト搭乗 → スコア浮き上がり → エフェクト再生 → スコア消去
                if (m_iStep == 0)
                {
                    m_iTimer++;
                    // Shows a new effect frame every 2 updates, from effect_01_01 to effect_01_04.
                    // At index 4 the sprite switches to effect_02 in the same update, and the
                    // glide begins.
                    if(m_iTimer == 2)
                    {
                        m_iIndex++;
                        m_Effect.spriteName = "effect_01_" + m_iIndex.ToString("00");
                        m_iTimer = 0;
                        if(m_iIndex>=4)
                        {
                            m_iStep = 1;
                            m_iIndex = 0;
                            m_iTimer = 0;
                            m_Effect.spriteName = "effect_02";
                        }
                    }
                }
                //スコア浮き上がる
                else if(m_iStep == 1)
                {
                    m_iTimer++;
                    // t = timer / 15 reaches 1 at frame 15. For example, frame 5 is one third of
                    // the way from m_Start to m_Target.
                    m_Pos = Vector2.Lerp(m_Start, m_Target, m_iTimer / 15f);
                    m_Trans.localPosition = m_Pos;

                    
                    if (m_iTimer == 15)
                    {
                        m_iTimer = 0;
                        m_iStep = 2;
                    }
                }
                //エフェクト再生
                else if(m_iStep == 2)
                {
                    m_iTimer++;
                    if (m_iTimer == 2)
                    {
                        m_iIndex++;
                        m_Effect.spriteName = "effect_01_" + m_iIndex.ToString("00");
                        m_iTimer = 0;
                        if (m_iIndex >= 4)
                        {
                            m_iIndex = 0;
                            m_iTimer = 0;
                            // The effect is hidden before the callback and stays invisible until
                            // the next Move.
                            m_Effect.alpha = 0;

                            if (onMoveEnd != null)
                            {
                                onMoveEnd(m_iScore);
                            }
                            m_bIsMove = false;
                        }
                    }
                }

            }
        }

        public void SetScore(int score,int index,int girl)
        {
            // The slot index picks the start point from TableMgr.m_ScorePos, and both the number
            // and this transform begin there.
            m_Score.SetNum(score);
            m_iScore = score;
            m_Start = TableMgr.m_ScorePos[index];
            m_Start.x += offset[girl];
            m_Score.gameObject.transform.localPosition = m_Start;
            m_Trans.localPosition = m_Start;
            m_Effect.alpha = 0;
        }

        public void Move()
        {
            m_bIsMove = true;
            m_iStep = 0;
            m_iTimer = 0;
            m_iIndex = 0;
            m_Effect.alpha = 1;
            // The number is cleared as the effect starts, but onMoveEnd still carries the stored
            // score.
            m_Score.Clear();
            SoundMgr.m_Instance.PlaySound(12, 2);
        }

        //リセット処理
        public void Reset()
        {
            // Hides the effect and the number but leaves a move that is already running untouched.
            m_Effect.alpha = 0;
            m_Score.Clear();
        }
    }
}
