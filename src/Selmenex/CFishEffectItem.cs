/*
 * Drives one pop-up effect that flies from a start point to an end point when a fish is killed.
 * setEndPos must run before PlayTween, which shows the object and starts a one-shot NGUI position
 * tween whose length depends on the slot index. While the tween runs, Update grows the scale
 * toward full size. When the tween finishes, OnTweenFinish reports the id through onMoveEnd and
 * starts a two-frame countdown that hides the object and puts it back at its start. The scale
 * phase and the hide countdown share m_iTick and are switched by m_bStart and m_bOpen.
 */
using System;
using UnityEngine;

namespace Selmenex
{
    //打死魚 特效飄出來管理
    //V 等級特效專用
    public class CFishEffectItem : MonoBehaviour
    {
        /// <summary>
        /// Default start point. setEndPos overwrites it, and Reset moves the object back here.
        /// </summary>
        private Vector3 originalVec = new Vector2(-450f, -24f);
        private Vector3 EndVec;
        public VoidDelegate onMoveEnd;
        private Vector2 m_movePos = new Vector2();
        private Vector2[] m_aryPos;
        private bool m_bStart = false;
        private bool m_bOpen = false;
        private int Index = 0;
        private int m_id = 0;
        private int m_iTick = 0;
        private TweenPosition tween = null;
        /// <summary>
        /// Target scale for the grow phase in Update. OnTweenFinish also snaps the scale to this
        /// size.
        /// </summary>
        private Vector2 vecScale = new Vector2(1.0f, 1.0f);
        public delegate void VoidDelegate(int index);
        // Use this for initialization
        void Start()
        {
            // The TweenPosition must already be on this object. The tween is held disabled and the
            // object hidden until PlayTween.
            tween = gameObject.GetComponent<TweenPosition>();
            tween.enabled = false;
            tween.SetOnFinished(OnTweenFinish);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// StartVec becomes the tween origin and the Reset position. no picks the duration band,
        /// and id is passed to onMoveEnd when the flight ends.
        /// </summary>
        public void setEndPos(Vector3 StartVec, Vector3 vec, int no, int id)
        {
            originalVec = StartVec;
            EndVec = vec;
            Index = no;
            m_id = id;
        }

        public void PlayTween()
        {
            gameObject.SetActive(true);
            m_bStart = true;
            tween.from = originalVec;
            tween.to = EndVec;
            // Higher slot indexes fly longer. Each band is 0.2 s wide and starts 0.1 s later:
            // index 2 gets 0.4 to 0.6 s, and 4 or higher gets 0.6 to 0.8 s.
            if (Index == 0)
            {
                tween.duration = UnityEngine.Random.Range(0.2f, 0.4f);
            }
            else if (Index == 1)
            {
                tween.duration = UnityEngine.Random.Range(0.3f, 0.5f);
            }
            else if (Index == 2)
            {
                tween.duration = UnityEngine.Random.Range(0.4f, 0.6f);
            }
            else if (Index == 3)
            {
                tween.duration = UnityEngine.Random.Range(0.5f, 0.7f);
            }

            else
            {
                tween.duration = UnityEngine.Random.Range(0.6f, 0.8f);
            }

            tween.enabled = false;
            tween.style = UITweener.Style.Once;
            tween.method = UITweener.Method.EaseIn;
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        void OnTweenFinish()
        {
            // Setting both ends to the current position lets ResetToBeginning leave the object
            // where it landed instead of jumping back to the origin.
            tween.SetStartToCurrentValue();
            tween.SetEndToCurrentValue();
            tween.ResetToBeginning();
            this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_bStart = false;
            if (onMoveEnd != null)
            {
                onMoveEnd(m_id);
            }

            PlayAlpha();
        }

        void PlayAlpha()
        {
            m_iTick = 0;
            m_bOpen = true;
        }

        public void Reset()
        {
            // Shrinks back to 40% so the next flight can grow again from small.
            transform.localScale = new Vector3(0.4f, 0.4f, 0.0f);
            transform.localPosition = originalVec;
        }

        // Update is called once per frame
        void Update()
        {
            if (m_bStart)
            {
                m_iTick++;
                // Lerps from the current scale rather than a fixed start, so each frame closes a
                // growing share of the gap. At tick 1 it closes 5%, and from tick 20 on t is 1 and
                // the scale is exactly full size.
                m_movePos.x = Mathf.Lerp(gameObject.transform.localScale.x, vecScale.x, m_iTick / 20f);
                m_movePos.y = Mathf.Lerp(gameObject.transform.localScale.y, vecScale.y, m_iTick / 20f);
                transform.localScale = new Vector3(m_movePos.x, m_movePos.y, 0);

                // Ends the grow phase after 25 frames even if the tween is still running.
                if (m_iTick >= 25)
                {
                    m_iTick = 0;
                    m_bStart = false;
                }
            }

            if (m_bOpen)
            {

                m_iTick++;
                // The object is hidden two frames after the tween ends. Reset runs after
                // SetActive(false), so it is already back at the start when PlayTween next shows
                // it.
                if (m_iTick == 2)
                {
                    m_bOpen = false;
                    gameObject.SetActive(false);
                    Reset();
                }

            }

        }
    }
}
