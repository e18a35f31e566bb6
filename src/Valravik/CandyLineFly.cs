/*
 * Moves one candy's target transform around a circle centred on the Center position captured in
 * Start. Each frame, the angle advances by a random per-candy speed. The radius grows from 2 to a
 * maximum, or shrinks to 0 during recovery, and the candy reports the end of each phase to
 * CandyAnimCtrl.GetFlyOver. CandyAnimCtrl drives it through SetStartFly, SetRecoverCandy and
 * SetLineIconActive.
 */
using UnityEngine;

namespace Valravik
{
    public class CandyLineFly : MonoBehaviour
    {
        /// <summary>
        /// 0 keeps orbiting at a fixed radius, 1 grows the radius, and 2 shrinks it and then stops.
        /// </summary>
        private int i_AnimState = 0;
        public float i_Speed = 0;
        private float i_Radius = 0;
        private float i_MaxRadius = 0;
        private float m_Nowdeg = 0;

        private bool CanFly = false;
        private bool bRot = true;

        private Vector3 Basepos = Vector3.zero;
        private Vector3 Targetpos = Vector3.zero;
        private Vector3 ForSetValue = Vector3.zero;

        public CandyAnimCtrl AnimCtrl = null;
        public Transform Center = null;
        public Transform m_Target = null;
        public UISprite m_IconSprite = null;
        public UISprite m_BgSprite = null;

        void Start()
        {
            Basepos = Center.localPosition;
            m_Target.localPosition = Basepos;
            // Degrees added per frame, chosen once per candy, so candies orbit at different rates.
            i_Speed = Random.Range(1.1f, 3.4f);
            i_Radius = 2;
            // Random.Range(0, 2) returns 0 or 1, giving each candy a random direction.
            bRot = System.Convert.ToBoolean(Random.Range(0, 2));
        }

        void Update()
        {
            if (CanFly == false)
                return;

            m_Nowdeg += i_Speed;
            // Subtracting 360 rather than resetting to 0 keeps the leftover angle; for example,
            // 359 + 2.5 becomes 1.5.
            if (m_Nowdeg >= 360) //轉昏
                m_Nowdeg = m_Nowdeg - 360;


            if (i_AnimState == 1) //放大
            {
                // Growing by 1 per frame from 2 to a maximum of 5 takes three steps: 3, 4, 5.
                if (i_Radius < i_MaxRadius)
                {
                    i_Radius += 1;
                }
                else
                {
                    // Snapping to exactly i_MaxRadius is what lets SetRecoverCandy's equality test
                    // pass, even when the maximum is not whole. For 5.5, the radius goes 5, 6 and
                    // is then set to 5.5.
                    i_Radius = i_MaxRadius;
                    AnimCtrl.GetFlyOver();
                    i_AnimState = 0;
                }
            }
            else if (i_AnimState == 2) //縮小
            {
                if (i_Radius > 0)
                {
                    // Shrinks by 5 per frame, so it can dip below zero for one frame; from 7 it
                    // goes 2, -3 and is then set to 0. Once stopped, this frame's position still
                    // lands on the centre.
                    i_Radius -= 5;
                }
                else
                {
                    i_Radius = 0;
                    AnimCtrl.GetFlyOver();
                    CanFly = false;
                    i_AnimState = 0;
                }
            }

            // A true bRot negates the angle, so it turns the opposite way from the false branch.
            if (bRot == true) //正轉
            {
                Targetpos = Basepos;
                Targetpos.x += i_Radius * Mathf.Cos(-m_Nowdeg * Mathf.Deg2Rad);
                Targetpos.y += i_Radius * Mathf.Sin(-m_Nowdeg * Mathf.Deg2Rad);
                m_Target.localPosition = Targetpos;
            }
            else //反轉
            {
                Targetpos = Basepos;
                Targetpos.x += i_Radius * Mathf.Cos(m_Nowdeg * Mathf.Deg2Rad);
                Targetpos.y += i_Radius * Mathf.Sin(m_Nowdeg * Mathf.Deg2Rad);
                m_Target.localPosition = Targetpos;
            }
        }

        /// <summary>
        /// Passing false only stops the orbit, leaving radius and angle as they were. Passing true
        /// restarts growth from radius 2 with the starting angle taken from the table below. A
        /// _CandyNum outside that table keeps the previous angle.
        /// </summary>
        public void SetStartFly(bool _CanFly, string _SpriteName = " ", float _MaxRadius = 0, int _CandyNum = 1, int _MaxCandyCount = 1)
        {
            if (_CanFly == true)
            {
                CanFly = true;

                // "JP" hides the icon and keeps only the background; any other name is shown as
                // the icon sprite.
                if (_SpriteName == "JP")
                {
                    m_IconSprite.gameObject.SetActive(false);

                    ForSetValue.x = 1;
                    ForSetValue.y = 1;
                    ForSetValue.z = 1;
                    m_BgSprite.transform.localScale = ForSetValue;
                }
                else
                {
                    m_IconSprite.gameObject.SetActive(true);
                    m_IconSprite.spriteName = _SpriteName;
                    ForSetValue.x = 1;
                    ForSetValue.y = 1;
                    ForSetValue.z = 1;
                    m_BgSprite.transform.localScale = ForSetValue;
                }


                i_MaxRadius = _MaxRadius;
                i_Radius = 2;
                i_AnimState = 1;

                // 位置  | 1 | 2 | 3 |
                // = = = | = | = | = |
                // 水果1 | 0|  0| 0 |
                // 水果2 | - | 180|120|
                // 水果3 | - | - | 240|

                if (_MaxCandyCount == 1)
                {
                    m_Nowdeg = 0;
                }
                else if (_MaxCandyCount == 2)
                {
                    if (_CandyNum == 1)
                    {
                        m_Nowdeg = 0;
                    }
                    else if (_CandyNum == 2)
                    {
                        m_Nowdeg = 180;
                    }
                }
                else if (_MaxCandyCount == 3)
                {
                    if (_CandyNum == 1)
                    {
                        m_Nowdeg = 0;
                    }
                    else if (_CandyNum == 2)
                    {
                        m_Nowdeg = 120;
                    }
                    else if (_CandyNum == 3)
                    {
                        m_Nowdeg = 240;
                    }
                }
            }
            else
            {
                CanFly = false;
            }
        }

        /// <summary>
        /// Starts the shrink only for a candy that is still flying and has fully spread. A candy
        /// still growing is skipped and is not counted toward the fly-over total.
        /// </summary>
        public void SetRecoverCandy()
        {
            if (i_Radius == i_MaxRadius)
            {
                if (CanFly == true)
                {
                    SetLineIconActive(1, false);
                    i_AnimState = 2;
                }
            }
        }

        //type|1->Line | 2->Light| 3->在次開啟Light | 4->關閉Light 
        public void SetLineIconActive(int _state, bool _active)
        {
            // Indices 1 and 3 do nothing; 2 and 4 both set the background sprite's active state.
            if (_state == 1)
            {
            }
            else if (_state == 2)
            {
                m_BgSprite.gameObject.SetActive(_active);
            }
            else if (_state == 3)
            {
            }
            else if (_state == 4)
            {
                m_BgSprite.gameObject.SetActive(_active);
            }
        }
    }
}
