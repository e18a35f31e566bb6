/*
 * Plays scene animations by firing pre-hashed triggers on two Animators: one for the background
 * and one for the title. setNormalToFree switches both to the free-game look, and the win methods
 * play background win animations, two of them with a sound effect. setFreeToNormal arms a call
 * counter that tick advances. On the 30th tick the title gets its normal trigger. On the 60th the
 * counter stops and m_FUNOver fires, so the owner must call tick regularly after setFreeToNormal.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
namespace Game49
{
    public class CSceneAni : MonoBehaviour
    {
        public delegate void FUNDEF_GameOver();
        public event CSceneAni.FUNDEF_GameOver m_FUNOver;
        /// <summary>
        /// Hashing each trigger name once into static ints lets every SetTrigger call pass an int
        /// instead of hashing a string each time.
        /// </summary>
        private static readonly int norgametofreegame = Animator.StringToHash("normalgametofreegame");
        private static readonly int freegame = Animator.StringToHash("freegame");
        private static readonly int normalgame = Animator.StringToHash("normalgame");
        private static readonly int win4 = Animator.StringToHash("win4");
        private static readonly int win8 = Animator.StringToHash("win8");
        private static readonly int win16 = Animator.StringToHash("win16");
        private static readonly int gametitleslot = Animator.StringToHash("gametitle+slot");
        private static readonly int normal = Animator.StringToHash("normal");
        public Animator m_SceneAniBg;
        public Animator m_SceneAniTitle;
        /// <summary>
        /// The tick counter runs only while m_bTick is true, and m_iTime counts tick calls, not
        /// seconds.
        /// </summary>
        private bool m_bTick = false;
        private int m_iTime;

        /// <summary>
        /// Fires the background's freegame trigger, the state that follows the normal-to-free
        /// transition.
        /// </summary>
        private void nolToFreeOver()
        {
            this.m_SceneAniBg.SetTrigger(CSceneAni.freegame);
        }

        public void setNormalToFree()
        {
            this.m_SceneAniBg.SetTrigger(CSceneAni.norgametofreegame);
            this.m_SceneAniTitle.SetTrigger(CSceneAni.gametitleslot);
        }
        public void setFreeToNormal()
        {
            this.m_SceneAniBg.SetTrigger(CSceneAni.normalgame);
            this.m_iTime = 0;
            this.m_bTick = true;
        }
        public void setWin4()
        {
            this.m_SceneAniBg.SetTrigger(CSceneAni.win4);
        }
        public void setWin8()
        {
            this.m_SceneAniBg.SetTrigger(CSceneAni.win8);
            SoundManager.GetInstance.PlayFxSound(14);
        }
        public void setWin16()
        {
            this.m_SceneAniBg.SetTrigger(CSceneAni.win16);
            SoundManager.GetInstance.PlayFxSound(13);
        }
        /// <summary>
        /// Each call adds one while the counter is armed. Call 30 triggers the title and call 60
        /// ends the run. m_bTick is cleared before the event is raised, so a handler that calls
        /// setFreeToNormal starts a fresh 60-call run.
        /// </summary>
        public void tick()
        {
            if (this.m_bTick)
            {
                this.m_iTime++;
                if (this.m_iTime == 30)
                {
                    this.m_SceneAniTitle.SetTrigger(CSceneAni.normal);
                }
                else
                {
                    if (this.m_iTime == 60)
                    {
                        this.m_bTick = false;
                        // A C# event with no subscribers is null, so the check stops the call from
                        // throwing.
                        if (this.m_FUNOver != null)
                        {
                            this.m_FUNOver();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Disarms the counter and zeroes it, so a pending title change or m_FUNOver call no longer
        /// happens.
        /// </summary>
        public void Reset()
        {
            this.m_bTick = false;
            this.m_iTime = 0;
        }
    }
}
