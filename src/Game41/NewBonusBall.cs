/*
 * Builds a row of six bonus balls and switches their sprites between blue, red and question-mark
 * looks. SetBallStatus changes one ball's look, except SETAWARD, which starts a fade that Update
 * applies to the blue sprite of every ball. When the fade settles at half alpha, m_bCheckResult
 * goes true so a poller can read the outcome. SetGetAward then colours one ball and stops the fade
 * by moving the status to AWARD.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game41
{
    public class NewBonusBall : MonoBehaviour
    {
        public GameObject m_BallPrefab = null;

        public enum enuStatus
        {
            START,
            RESET,
            OVER,
            RESULT,
            SETAWARD,
            AWARD,
        }
        private enuStatus m_enuStatus = enuStatus.START;
        public bool m_bCheckResult = false;
        private float m_fAlpha = 0;

        /// <summary>
        /// Wraps one ball instance. It finds the child sprites named RedBall, BlueBall and
        /// Question, which the prefab must provide, and hides all three at construction.
        /// </summary>
        private sealed class BonusBall
        {
            private UISprite m_BlueBall = null;
            private UISprite m_RedBall = null;
            private UISprite m_Question = null;

            public BonusBall(GameObject obj)
            {
                m_RedBall = obj.transform.Find("RedBall").GetComponent<UISprite>();
                m_BlueBall = obj.transform.Find("BlueBall").GetComponent<UISprite>();
                m_Question = obj.transform.Find("Question").GetComponent<UISprite>();

                m_RedBall.gameObject.SetActive(false);
                m_BlueBall.gameObject.SetActive(false);
                m_Question.gameObject.SetActive(false);
            }

            /// <summary>
            /// Start and Reset both show the blue ball with its question mark and hide red.
            /// </summary>
            public void Start()
            {
                m_RedBall.gameObject.SetActive(false);
                m_BlueBall.gameObject.SetActive(true);
                m_Question.gameObject.SetActive(true);
            }
            public void Reset()
            {
                m_RedBall.gameObject.SetActive(false);
                m_BlueBall.gameObject.SetActive(true);
                m_Question.gameObject.SetActive(true);
            }
            public void Over()
            {
                m_RedBall.gameObject.SetActive(false);
                m_BlueBall.gameObject.SetActive(false);
                m_Question.gameObject.SetActive(false);
            }

            /// <summary>
            /// Only hides the question mark and leaves the ball colour as it was.
            /// </summary>
            public void Result()
            {
                m_Question.gameObject.SetActive(false);
            }

            /// <summary>
            /// true shows red in place of blue, and false shows blue in place of red.
            /// </summary>
            public void GetAward(bool e_bIsGetAward)
            {
                if (e_bIsGetAward)
                {
                    m_BlueBall.gameObject.SetActive(false);
                    m_RedBall.gameObject.SetActive(true);
                }
                else
                {
                    m_BlueBall.gameObject.SetActive(true);
                    m_RedBall.gameObject.SetActive(false);
                }
            }

            /// <summary>
            /// 0 sets blue, 1 sets red and 2 sets the question mark. Any other type is ignored.
            /// </summary>
            public void SetAlpha(int type, float alpha)
            {
                if(type == 0)
                {
                    m_BlueBall.alpha = alpha;
                }
                else if(type == 1)
                {
                    m_RedBall.alpha = alpha;
                }
                else if(type == 2)
                {
                    m_Question.alpha = alpha;
                }
            }
        }
        private List<BonusBall> m_BonusBallList = new List<BonusBall>();
        
        void Awake()
        {
            // Six balls are placed 144 units apart starting at x = 180, so they sit at 180, 324,
            // ..., 900.
            for (int i = 0; i < 6; i++)
            {
                GameObject ball = Instantiate(m_BallPrefab);
                ball.transform.parent = this.transform;
                ball.transform.localPosition = new Vector3(180 + i * 144, 0, 0);
                ball.transform.localScale = Vector3.one;
                m_BonusBallList.Add(new BonusBall(ball));
            }

            BallColorInit();
        }

        /// <summary>
        /// Only SETAWARD animates. Blue alpha drops 0.025 per frame from 1, so it reaches the 0.5
        /// clamp after about twenty frames. The clamp then sets m_bCheckResult and keeps holding
        /// the value at 0.5.
        /// </summary>
        void Update()
        {
            if (m_enuStatus == enuStatus.SETAWARD)
            {
                if (m_fAlpha > 0.5f)
                    m_fAlpha-=0.025f;
                else
                {
                    m_fAlpha = 0.5f;
                    m_bCheckResult = true;
                }

                for (int i = 0; i < m_BonusBallList.Count; i++)
                {
                    m_BonusBallList[i].SetAlpha(0, m_fAlpha);
                }
            }
        }

        public void BallColorInit()
        {
            m_fAlpha = 1;
            for (int i = 0; i < m_BonusBallList.Count; i++)
            {
                m_BonusBallList[i].SetAlpha(0, m_fAlpha);
            }
        }
        /// <summary>
        /// The status is stored for every call, but index is used only for START, RESET, OVER and
        /// RESULT. RESET and OVER also restore full blue alpha on all balls.
        /// </summary>
        public void SetBallStatus(int index,enuStatus e_enuStatus)
        {
            m_enuStatus = e_enuStatus;
            switch (e_enuStatus)
            {
                case enuStatus.START:
                    m_BonusBallList[index].Start();
                    break;
                case enuStatus.RESET:
                    m_BonusBallList[index].Reset();
                    BallColorInit();
                    break;
                case enuStatus.OVER:
                    m_BonusBallList[index].Over();
                    BallColorInit();
                    break;
                case enuStatus.RESULT:
                    m_bCheckResult = false;
                    m_BonusBallList[index].Result();
                    break;
                // SETAWARD ignores index and only restarts the fade from 1, which Update then
                // runs.
                case enuStatus.SETAWARD:
                    m_fAlpha = 1;
                    break;
            }
        }

        /// <summary>
        /// Switching to AWARD stops Update's fade, so blue alpha stays at whatever value it had
        /// reached.
        /// </summary>
        public void SetGetAward(int index, bool e_IsGetAward)
        {
            m_BonusBallList[index].GetAward(e_IsGetAward);
            m_enuStatus = enuStatus.AWARD;
        }
    }
}
