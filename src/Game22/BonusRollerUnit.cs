/*
 * Spins a roller transform about its local z axis through a frame-counted state machine and
 * reports phase changes to a BonusRollerMgr. SetRoleState(true, icon) starts it. State 1 backs the
 * angle off 20 degrees over ten frames, then state 2 spins at m_Speed each frame and reports 1 to
 * the parent. SetRoleState(false) sets a per-frame speed that lands the roller on the chosen
 * icon's angle after 50 frames. State 3 then reports 2 and wobbles the roller around that angle on
 * a sine before going idle. m_Anguler is the single tracked angle, and every state writes it back
 * through SetAnguler.
 */
using UnityEngine;

namespace Game22
{
    public class BonusRollerUnit : MonoBehaviour
    {
        public BonusRollerMgr m_parent;
        private Transform m_Roller;                     //自己
        public float m_Speed;                        //目標旋轉速度
        public float m_AnimSpeed;                   //現在旋轉的速度
        public bool m_isStop;                       //停止動畫

        public int m_StopIcon;                       //停在應該停止的icon

        private Vector3 SetAnguler = Vector3.zero;
        public float m_Anguler = 360f;                      //當前角度
        /// <summary>
        /// Stop angles for icons 1 to 6, spaced 60 degrees apart. SetRoleState indexes this with
        /// m_StopIcon - 1, so only icon values 1 to 6 stay inside the array.
        /// </summary>
        private float[] m_AngArray = new float[] { 20, 80, 140, 200, 260, 320 };
        private int m_State;            // 0:idle, 1:啟動歸0, 2:持續轉, 3:結束搖晃
        private int m_Timer;            // 計時器


        public float m_fShakeSpeed;
        public float i_Radius;
        private float m_Nowdeg;

        // Use this for initialization
        void Start()
        {
            // Reads the z rotation set in the scene, so the roller starts from its placed pose
            // rather than from the field default of 360.
            m_Roller = transform;
            SetAnguler = m_Roller.localEulerAngles;
            m_Anguler = SetAnguler.z;
        }

        // Update is called once per frame
        void Update()
        {
            if (m_State == 0) return;

            if (m_State == 1)          //歸0，下緩衝
            {
                if (m_Timer < 10)
                {
                    // Ten frames of -2 each make 20 degrees back. Adding 360 on underflow keeps
                    // m_Anguler within 0 to 360.
                    m_Anguler -= 2;
                    if (m_Anguler < 0)
                        m_Anguler += 360f;

                    SetAnguler.z = m_Anguler;
                    m_Roller.localEulerAngles = SetAnguler;
                }
                else
                {
                    // Speed jumps straight to m_Speed here; SetRoleState(true) had set m_AnimSpeed
                    // to 0.
                    m_AnimSpeed = m_Speed;
                    
                    m_State = 2;
                    m_Timer = 0;

                    if (m_parent != null) m_parent.recieveReport(1);                //回傳可以轉回去了
                    return;
                }
                m_Timer++;
            }
            else if (m_State == 2)              //持續轉動
            {
                if (m_isStop == false)
                {
                    m_Anguler += m_AnimSpeed;
                    if (m_Anguler > 360f)
                        m_Anguler -= 360f;

                    SetAnguler.z = m_Anguler; 
                    m_Roller.localEulerAngles = SetAnguler; 
                }
                else
                {
                    // SetRoleState(false) resets m_Timer to 0, so exactly 50 frames run at the
                    // computed speed before the shake starts.
                    if (m_Timer < 50)
                    {
                        m_Anguler += m_AnimSpeed;
                        if (m_Anguler > 360f)
                            m_Anguler -= 360f;

                        SetAnguler.z = m_Anguler;
                        m_Roller.localEulerAngles = SetAnguler;
                    }
                    else
                    {
                        m_State = 3;
                        m_Timer = 0;

                        if (m_parent != null) m_parent.recieveReport(2);                //回傳可以轉回去了
                        return;
                    }

                    m_Timer++;
                }
            }

            else if (m_State == 3)              
            {
                // m_Nowdeg keeps its phase between runs, because nothing here resets it. From a
                // phase of 0 with a speed of 30, twelve frames make one sine cycle of amplitude
                // i_Radius degrees. The phase then wraps to exactly 0, the roller snaps back to
                // m_Anguler, and the state returns to idle.
                m_Nowdeg += m_fShakeSpeed;
                if (m_Nowdeg >= 360f) m_Nowdeg -= 360f;

                SetAnguler.z = m_Anguler + i_Radius * Mathf.Sin(m_Nowdeg * Mathf.Deg2Rad);
                m_Roller.localEulerAngles = SetAnguler;

                if (m_Nowdeg == 0)
                {
                    SetAnguler.z = m_Anguler;
                    m_Roller.localEulerAngles = SetAnguler;
                    m_State = 0;
                }
            }
        }

        /// <summary>
        /// 應該停在哪個位置
        /// </summary>
        /// <param name="_Active">是否啟動</param>
        /// <param name="_TargetIcon">停在哪個圖案</param>
        public void SetRoleState(bool _Active, int _TargetIcon = 999)
        {
            if ( _Active == true )
            {
                // The stop icon is only recorded here; it is used later, when SetRoleState(false)
                // computes the stopping speed.
                m_StopIcon = _TargetIcon;
                m_State = 1;        //減速歸0並下緩衝
                m_AnimSpeed = 0;
                m_isStop = false;
            }
            else
            {
                // Adding 720 keeps the speed positive and adds at least one full turn. Example:
                // icon 1 with the current angle at 100 gives (20 - 100 + 720) / 50 = 12.8 degrees
                // per frame. Over 50 frames that is 640 degrees, which ends at 740, wrapped to 20.
                m_AnimSpeed = (m_AngArray[m_StopIcon - 1] - m_Anguler + 720) / 50;
                m_Timer = 0;
                m_isStop = true;
            }
        }


    }
}
