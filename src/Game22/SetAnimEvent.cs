/*
 * Forwards each public parameterless method to one call on a manager held in a public field,
 * covering sound playback, history panel animations and scene darkening or lightening. The class
 * keeps no state of its own, so its methods can run in any order. Each method needs its field
 * assigned first, or it throws a NullReferenceException.
 */
using UnityEngine;

namespace Game22
{
    public class SetAnimEvent : MonoBehaviour
    {
        /// <summary>
        /// Used by every sound method below; the numbers passed to it are indices chosen by the
        /// caller.
        /// </summary>
        public SoundMgr m_SoundMgr;
        public CubesBonusMgr m_BonusMgr;
        public CubeIntoBonusMgr IntoBonusMgr;
        public HistoryMrg m_HistoryMgr;
        public ObjectAlpha m_TreeMask;

        public SceneMgr m_SceneMgr;

        public SceneMatAnim m_SceneMatAnim;

        #region 声音播放
        /// <summary>
        /// Starts two music entries, passing each index twice with true as the third argument;
        /// PlayBgMusic and PlayBgtoNGMusic follow the same pattern with other indices.
        /// </summary>
        public void PlayNgMusic()
        {
            m_SoundMgr.PlayMusic(0, 0, true);
            m_SoundMgr.PlayMusic(2, 2, true);
        }
        public void PlayBgMusic()
        {
            m_SoundMgr.PlayMusic(3, 3, true);
            m_SoundMgr.PlayMusic(4, 4, true);
        }
        //ng到进入bonus界面的paly
        public void PlayNgtoBGOpneingSound()
        {
            // Plays a single sound by index, unlike the paired PlayMusic calls above.
            m_SoundMgr.PlaySound(26);
        }
        //bg到ng
        public void PlayBgtoNGSound()
        {
            m_SoundMgr.PlaySound(20);
        }
        public void PlayBgtoNGMusic()
        {
            m_SoundMgr.PlayMusic(1, 1, true);
            m_SoundMgr.PlayMusic(5, 5, true); ;
        }
        public void PlayIntobonusSound()
        {
            m_SoundMgr.PlaySound(22);
        }
        public void PlayOpenHistorySound()
        {
            m_SoundMgr.PlaySound(33);
        }
        public void PlayCloseHistorySound()
        {
            m_SoundMgr.PlaySound(34);
        }
        #endregion

        /// <summary>
        /// Makes one call, CloseNormalPanel on IntoBonusMgr.
        /// </summary>
        public void SetBonusPanelActive()
        {
            IntoBonusMgr.CloseNormalPanel();
        }
        public void SetBonusCubeIcon()
        {
            m_BonusMgr.SetBonusCubeIcon();
        }
        public void SetHistoryMgrClosePanel()//历史栏开始关闭      
        {
            m_HistoryMgr.CloseTopPanel();
        }
        public void SetHistoryMgrtoBGanim()//进入BONUS历史栏动画
        {
            m_HistoryMgr.SetIntoBonusAnim();
        }
        public void SetHistoryMgrtoNGAnim()//进入normal历史栏动画
        {
            m_HistoryMgr.SetBackIntoNormalAnim();
        }
        /// <summary>
        /// Both dark mask methods call the same StartGameOverDark, differing only in the flag.
        /// </summary>
        public void SetDarkMaskAnimStart()//黑遮罩开始动画
        {
            m_SceneMgr.StartGameOverDark(true);
        }
        public void SetDarkMaskAnimClose()//黑遮罩开始关闭动画
        {
            m_SceneMgr.StartGameOverDark(false);
        }
        public void SetTreeMaskDark()//设置树的遮罩
        {
            m_TreeMask.StartTreeMaskDark();
        }
        public void SetTreeMaskLight()//去掉遮罩
        {
            m_TreeMask.StartTreeMaskAnim();
        }
      
        /// <summary>
        /// SceneMgr gets true here and false in SetLightPanelClose.
        /// </summary>
        public void SetLightPanelOpen()
        {
            m_SceneMgr.SetLightPanelState(true);
        }
      
        public void SetLightPanelClose()
        {
            m_SceneMgr.SetLightPanelState(false);
        }
        public void SetFogOpen()
        {
            
        }
        public void SetFogClose()
        {
          
        }

        /// <summary>
        /// Paired with SetScenePaneleLight, which starts the opposite material animation.
        /// </summary>
        public void SetScenePanelDark()
        {
            m_SceneMatAnim.StartToDarkAnim();
        }
        public void SetScenePaneleLight()
        {
            m_SceneMatAnim.StartToBrightAnim();
        }
    }
}
