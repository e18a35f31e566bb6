/*
 * Swings the roulette needle by rotating its parent back and forth within a small window around
 * zero degrees. The speeds and the running flag are static, so UpCardPage sets them without a
 * reference and every instance shares them. A trigger collider whose name contains "Trigger"
 * starts the swing, pushing the needle one way on enter and the other way on exit. Once m_isShow
 * is cleared, the parent is returned to zero.
 */
using UnityEngine;
namespace Lobby
{
    public class needleAni : MonoBehaviour
    {

        private enum needleState //增加一個列舉資料
        {
            anticlockwise,//逆時針
            clockwise //順時針

        }

        public static bool m_isShow;//是否執行選轉

        public static float m_clockwiseSpeed = 60;//順時針基本速度

        public static float m_anticlockwiseSpeed = 150;//逆時針基本速度

        public static float m_anglesZ;//外圓角度

        private static float m_angle;//內部指針角度

        /// <summary>
        /// Signed per-frame rate; the parent turns m_speed/25 degrees each frame.
        /// </summary>
        private float m_speed;//轉速

        public static float m_minSpeedStart = 80;//外部最小轉速

        public static float m_maxSpeedStart = 190;//外部最大轉速

        public static float m_minSpeedStop = 60;//內部最小轉速

        public static float m_maxSpeedStop = 150;//內部最大轉速

        private needleState currentNeedleState;//依序為enum列舉內的順序

        void Start()
        {
            currentNeedleState = needleState.clockwise;//預設為順時針


        }


        void Update()
        {
            if (m_isShow)//當m_isShow為true時開始運轉
            {
                // Adding 360 before the modulo keeps the angle between 0 and 360 for the window
                // checks.
                m_anglesZ = (gameObject.transform.parent.eulerAngles.z + 360) % 360;

  
                SetAniSpeed();
                 
                // The allowed window runs from 358 through 0 to 12 degrees. An angle past 12 is
                // clamped to 12 and the swing reverses to anticlockwise. An angle below 358 on the
                // far side is clamped to 358 and reverses to clockwise.
                if (m_anglesZ > 12f && m_anglesZ <= 180)//如果外部角度大於12度並且外部角度小於等於180度時逆時針旋轉
                {
    
                    currentNeedleState = needleState.anticlockwise;
                    gameObject.transform.parent.eulerAngles = new Vector3(0, 0, 12);
                }

                else if (m_anglesZ > 180 && m_anglesZ < 358)//如果外部角度大於180度並且外部角度小於358度時順時針旋轉
                {

                    currentNeedleState = needleState.clockwise;
                    gameObject.transform.parent.eulerAngles = new Vector3(0, 0, 358);

                }
                else if ((m_anglesZ >= 0 && m_anglesZ <= 12) || (m_anglesZ >= 358 && m_anglesZ <= 360))//如果在區域範圍內繼續轉動
                {
                   
                   
                    // With the start speeds UpCardPage sets, clockwise turns 80/25 = 3.2 degrees
                    // per frame and anticlockwise -190/25 = -7.6.
                    gameObject.transform.parent.Rotate(new Vector3(0, 0, m_speed/25));
                }
                // The parent's position is forced back to (-120, 132, 0) every frame.
                gameObject.transform.parent.localPosition = new Vector3(-120, 132, 0);//如果是偵測物件是自己會因為外部旋轉而位移，直接把位子鎖住

            }
            else//當m_isShow為false時轉回0度
            {
                
                // Lerp clamps its factor to 1, and m_anticlockwiseSpeed/25 is at least 6 with the
                // speeds in use, so the parent snaps to 0 in one frame.
                gameObject.transform.parent.eulerAngles = new Vector3(0, 0, Mathf.Lerp(gameObject.transform.parent.eulerAngles.z, 0,  m_anticlockwiseSpeed/25));

            }
        }

        private void OnTriggerEnter(Collider col)
        {

            if(col.gameObject.name.Contains("Trigger"))
            {
                if (!m_isShow)
                {

                    m_isShow = true;
                }

                // Entering always sets clockwise; leaving switches to anticlockwise.
                currentNeedleState = needleState.clockwise;
            }
        }

        

        private void OnTriggerExit(Collider col)
        {
           
               
            if (col.gameObject.name.Contains("Trigger"))
            {

                currentNeedleState = needleState.anticlockwise;


            }
           

           
   
        }


        /// <summary>
        /// Anticlockwise uses the negated speed, so the sign of m_speed alone gives the direction.
        /// </summary>
        void SetAniSpeed()//設定速度的方法
        {

            switch (currentNeedleState)
            {
                case needleState.anticlockwise:

                    m_speed = -m_anticlockwiseSpeed;
                    break;

                case needleState.clockwise:

                    m_speed = m_clockwiseSpeed;
                    break;


             


            }
        }
        
    }
}
