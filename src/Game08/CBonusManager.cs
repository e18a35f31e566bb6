/*
 * Runs the bonus-round animation with three animators, a smoke object and sound effects. Start
 * listens for animation events from the Buddha and bergamot animators and then hides the whole
 * object. init shows it and resets the idle states. attack starts the Buddha's attack. An "Attack"
 * animation event then makes the bergamot attack and WuKong hold, and an "Idle" event returns the
 * Buddha to idle. counter and end trigger the later steps. close moves WuKong back in depth and
 * hides everything again.
 */
using System;
using UnityEngine;

namespace Game08
{
    public class CBonusManager : MonoBehaviour
    {
        public Animator m_aniWuKong;
        public Animator m_aniBuddha;
        public Animator m_aniBergamot;
        public GameObject m_goSmoke;

        public CAniManager m_AniManager;

        void Start()
        {
            var x = m_aniBuddha.GetComponent<CAniEventListener>();
            x.m_funAniEvent += onCallBackEvnet;

            x = m_aniBergamot.GetComponent<CAniEventListener>();
            x.m_funAniEvent += onCallBackEvnet;

            gameObject.SetActive(false);
        }

        public void init()
        {
            gameObject.SetActive(true);

            // init sets WuKong's z to 1013 and close sets it to -100.
            Vector3 v3 = m_aniWuKong.transform.localPosition;
            v3.z = 1013;
            m_aniWuKong.transform.localPosition = v3;

            m_aniWuKong.gameObject.SetActive(true);
            m_aniWuKong.Play("wukong@BonusIdle");
            m_aniBergamot.Play("bergamot_Idle");
            m_goSmoke.SetActive(false);
        }

        public void close()
        {
            Vector3 v3 = m_aniWuKong.transform.localPosition;
            v3.z = -100;
            m_aniWuKong.transform.localPosition = v3;
            gameObject.SetActive(false);
        }

        public void attack()
        {
            m_aniBuddha.SetTrigger("tAttack");
            CSoundPlayer._instance.PlayOnce(5);
        }

        public void counter()
        {
            m_aniBergamot.SetTrigger("tCounter");

            // The int overload of Random.Range excludes its max, so i is 1 or 2. That picks
            // trigger "tCounter01" or "tCounter02" and effect index 0 or 1.
            int i = UnityEngine.Random.Range(1, 3);
            m_aniWuKong.SetTrigger("tCounter0" + i.ToString());
            m_AniManager.m_objWuKongBonusEffect[i - 1].SetActive(true);

        }

        public void end()
        {
            m_aniBergamot.SetTrigger("tEnd");
            // WuKong stays hidden until the next init turns it on again.
            m_aniWuKong.gameObject.SetActive(false);
            m_goSmoke.SetActive(true);
            CSoundPlayer._instance.PlayOnce(8);
        }

        /// <summary>
        /// Shared by both listeners, so an "Attack" or "Idle" event from either animator has the
        /// same effect. Any other string is ignored.
        /// </summary>
        private void onCallBackEvnet(string str)
        {
            switch (str)
            {
                case "Attack":
                    {
                        m_aniBergamot.SetTrigger("tAttack");
                        m_aniWuKong.SetTrigger("tHold");
                        CSoundPlayer._instance.PlayOnce(6);

                    }
                    break;

                case "Idle":
                    m_aniBuddha.SetTrigger("tIdle");
                    break;
            }
        }
    }

}
