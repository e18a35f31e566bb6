/*
 * Sets up and drives the free-game screen. It shows the free-game widget, moves the line and
 * animation widgets into it at 0.8 scale, fills five CFreeBar reels with icon 20, and puts the
 * widgets back on leaving. The choice given to initFreeGame sets where the score target sits and
 * whether tick drives the reels. It also sets the shift that OnTweenFinish applies to the
 * background after setFreeBgMove's tween, which is then reported through FreeBgMoveFinish.
 */
using UnityEngine;

namespace Game29
{
    /// <summary>
    /// ==========FreeGame=============
    /// </summary>
    public class CFreeGame : MonoBehaviour
    {
        public delegate void Delegate(int index);

        public Delegate FreeBgMoveFinish;

        /// <summary>
        /// Five reels; initFreeGame and tick use indexes 0 to 4.
        /// </summary>
        public CFreeBar[] m_Bar = new CFreeBar[5];

        public TweenPosition m_FreeBgTween;

        public UIWidget FreeWidget;

        public UIWidget m_Line;

        public UIWidget m_BarWidge;

        public UIWidget m_Ani;

        int m_iChooseIndex;

        Vector2 m_LineOriginal = new Vector2(0, 0); //原本線的位置
        Vector2 m_AniPos = new Vector2(-275.2f, -49.2f); //放大跳FreeGame動畫位置
        Vector2 m_AniOriginalPos = new Vector2(-344, -20); //FreeGame動畫原本位置

        Vector3 m_Scale = new Vector3(0.8f, 0.8f, 0.8f); //0.8大小    
        Vector3 m_OriginalScale = new Vector3(1f, 1f, 1f); //原本大小

        bool m_bStart;

        /// <summary>
        /// 往上飄積分目標
        /// </summary>
        public GameObject m_ScoreTarget;

        public CParticleEffect ParticleEffect;

        /// <summary>
        /// Hides the widget at startup and hooks the background tween's finish event.
        /// </summary>
        void Start()
        {
            FreeWidget.gameObject.SetActive(false);

            m_FreeBgTween.SetOnFinished(OnTweenFinish);
        }

        /// <summary>
        /// 進入FreeGame
        /// </summary>
        public void initFreeGame(int index)
        {
            FreeWidget.gameObject.SetActive(true);

            m_Line.gameObject.SetActive(true);
            m_Line.transform.localScale = m_Scale;
            m_Line.transform.parent = FreeWidget.transform;

            m_Ani.transform.localScale = m_Scale;
            m_Ani.transform.localPosition = m_AniPos;
            m_Ani.transform.parent = FreeWidget.transform;

            m_iChooseIndex = index;

            // Only choices 2 and 3 set m_bStart, so with choice 1 tick leaves the reels idle.
            if (m_iChooseIndex == 1)
            {
                FreeWidget.transform.localPosition = new Vector3(0, 6, 0);

                m_Line.transform.localPosition = new Vector3(0, -39);

                m_ScoreTarget.transform.localPosition = new Vector3(0, -480, 0);
            }
            else if (m_iChooseIndex == 2)
            {                
                // 積分飄移
                m_Line.transform.localPosition = new Vector3(0, -39);

                m_bStart = true;

                m_ScoreTarget.transform.localPosition = new Vector3(108, -480, 0);
            }
            else if (m_iChooseIndex == 3)
            {
                // 積分飄移
                m_Line.transform.localPosition = new Vector3(0, -39);                

                m_ScoreTarget.transform.localPosition = new Vector3(-108, -480, 0);

                m_bStart = true;
            }

            //開始下金幣特效
            ParticleEffect.m_iStatu = 2;
            ParticleEffect.m_Plane.transform.localPosition = new Vector3(0, -300, 0);

            // Scale and position are set again here because assigning Transform.parent keeps the
            // world transform, which changes the local values set before it.
            m_Ani.transform.localScale = m_Scale;
            m_Ani.transform.localPosition = m_AniPos;
            
            GameRoot.instance.m_MainGame.SetLineBG(true, index);


            // Fills 15 cells, five reels by three rows: i = 7 goes to reel 2, row 1. Each reel's
            // Init runs three times, which only resets icon positions.
            for (int i = 0; i < 15; i++)
            {
                m_Bar[i % 5].Init();

                m_Bar[i % 5].setFreeGameIcon(i % 5, (i - (i % 5)) / 5);
            }
        }

        /// <summary>
        /// 離開FreeGame
        /// </summary>
        public void LeaveFreeGame()
        {
            // 關過渡特效
            ParticleEffect.m_iStatu = 1;
            ParticleEffect.m_Plane.transform.localPosition = new Vector3(0, -270, 0);

            // Stops tick from driving the reels.
            m_bStart = false;

            m_ScoreTarget.transform.localPosition = new Vector3(0, -400, 0);

            GameRoot.instance.m_MainGame.SetLineBG(false, 0);

            // 還原線的大小、位置
            m_Line.transform.localScale = m_OriginalScale;
            m_Line.transform.localPosition = m_LineOriginal;
            // The line goes back under the main game, and its position is set again after the
            // reparent for the same reason as in initFreeGame.
            m_Line.transform.parent = GameRoot.instance.m_MainGame.transform;
            m_Line.transform.localPosition = new Vector3(0, 0, 0);

            m_Ani.transform.localScale = m_OriginalScale;
            m_Ani.transform.parent = GameRoot.instance.m_MainGame.transform;
            m_Ani.transform.localPosition = m_AniOriginalPos;

            FreeWidget.transform.localPosition = new Vector3(0, 6, 0);

            FreeWidget.gameObject.SetActive(false);
        }

        /// <summary>
        /// Copies the tween's current value into both its start and end and rewinds it, so the
        /// tween holds still. It then places the widget at the end position for choices 2 and 3 and
        /// reports the choice.
        /// </summary>
        void OnTweenFinish()
        {
            m_FreeBgTween.SetStartToCurrentValue();

            m_FreeBgTween.SetEndToCurrentValue();

            m_FreeBgTween.ResetToBeginning();

            if (m_iChooseIndex == 2)
            {
                FreeWidget.transform.localPosition = new Vector3(-108, 6, 0);


                if (FreeBgMoveFinish != null)
                {
                    FreeBgMoveFinish(2);
                }
            }
            else if (m_iChooseIndex == 3)
            {
                FreeWidget.transform.localPosition = new Vector3(108, 6, 0);
                if (FreeBgMoveFinish != null)
                {
                    FreeBgMoveFinish(3);
                }
            }
        }

        /// <summary>
        /// Builds a one-second linear tween from x 0 to -108 for index 2, and to 108 for any other
        /// value; OnTweenFinish acts on m_iChooseIndex, not on this argument.
        /// </summary>
        public void setFreeBgMove(int index)
        {
            if (index == 2)
            {
                m_FreeBgTween.from = new Vector3(0, 6, 1);

                m_FreeBgTween.to = new Vector3(-108, 6, 1);

                m_FreeBgTween.duration = 1f;

                m_FreeBgTween.enabled = false;

                m_FreeBgTween.style = UITweener.Style.Once;

                m_FreeBgTween.method = UITweener.Method.Linear;

                m_FreeBgTween.ResetToBeginning();

                m_FreeBgTween.PlayForward();
            }
            else
            {
                m_FreeBgTween.from = new Vector3(0, 6, 1);

                m_FreeBgTween.to = new Vector3(108, 6, 1);

                m_FreeBgTween.duration = 1f;

                m_FreeBgTween.enabled = false;

                m_FreeBgTween.style = UITweener.Style.Once;

                m_FreeBgTween.method = UITweener.Method.Linear;

                m_FreeBgTween.ResetToBeginning();

                m_FreeBgTween.PlayForward();
            }
        }


        /// <summary>
        /// Ticks every reel in order, but only while m_bStart is set.
        /// </summary>
        public void tick()
        {
            if (!m_bStart)
            {
                return;
            }
            
            for (int i = 0; i < m_Bar.Length;i++)
            {
                m_Bar[i].tick();
            }
        }
    }
}
