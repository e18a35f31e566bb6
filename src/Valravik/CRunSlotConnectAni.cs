/*
 * Unity component whose Start and Stop only toggle the public m_bStart flag; the int and long
 * fields are just held here.
 */
using UnityEngine;


using Spine;

namespace Valravik
{
    //연결 에니메이션 관련 스크립트
    public class CRunSlotConnectAni : MonoBehaviour
    {
        public bool m_bStart = false;

        public int int1 = 0;
        public int int2 = 0;
        public long flag = 0;
        public long flag1 = 0;

        /// <summary>
        /// Unity also runs Start once before the component's first Update, so m_bStart becomes true
        /// without an explicit call.
        /// </summary>
        public void Start()
        {
            
            m_bStart = true;
        }

        public void Stop()
        {
            m_bStart = false;
        }       
            
    }
}
