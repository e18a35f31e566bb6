/*
 * Forwards effect-finished notifications for free spins and respins to the Game39Main singleton,
 * so effect objects can report completion through this MonoBehaviour.
 */
using UnityEngine;

namespace Game39
{
    /// <summary> 特效播畢通知類 </summary>
    public class FreeGameEffectMgr : MonoBehaviour
    {
        public FreeGameEffectMgr()
        {

        }

        /// <summary> 免費遊戲結束 </summary>
        public void FreeSpinsFinished()
        {
            Game39Main.GetInstance.FreeSpinsFinished();
        }

        /// <summary> 重轉結束 </summary>
        public void RespinFinished()
        {
            Game39Main.GetInstance.RespinFinished();
        }
    }
}
