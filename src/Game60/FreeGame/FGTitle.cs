/*
 * Shows and hides the free-game title object and relays its show and end events.
 */
using UnityEngine;

namespace Game60.FreeGame
{
    public class FGTitle : MonoBehaviour
    {
        #region 外部撈取
        public GameObject m_go;
        #endregion
        public void OnStart()
        {
            Stop();
        }

        public void Play()
        {
            m_go.SetActive(true);
        }
        public void Stop()
        {
            m_go.SetActive(false);
        }

        #region 被呼叫
        //當動畫顯示時
        public void WhenTitleShow()
        {
            // Tells the free-game flow on Game60Main.instance that the title is showing; the end
            // event only hides the title.
            Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetIntoFGStart();
        }
        //當動畫結束時
        public void WhenTitleEnd()
        {
            Stop();
        }
        #endregion
    }
}
