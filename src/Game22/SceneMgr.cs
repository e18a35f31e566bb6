/*
 * Runs the scene animation sequences for game start, entering bonus, ending bonus and returning to
 * normal play, and reports when each one finishes. Every Start* method raises a pending flag and
 * plays its clips. Update waits until the panel, camera and scene-effect animations have all
 * stopped, then clears each raised flag and reports it. The opening goes to
 * Game22Center.InitAnimOver, and the others go through m_CallBack with a state string. Lights, the
 * light panel, fog and the game-over fade are set directly, with no completion report.
 */
using UnityEngine;

namespace Game22
{
    public class SceneMgr : MonoBehaviour
    {
        public Game22Center m_GameRoot;             //遊戲本體

        public SceneShake m_SceneShake;             //晃動

        public Animation m_Anim_Panel;              // 表演燈光

        public Animation m_Anim_Cam;                // 鏡頭

        public Animation m_Anim_Light;              // 吊燈們(底燈、中間燈、兩側燈)

        public Animation m_Anim_SceneEffect;        // 光環、噴霧、雲(Game 3D)

        public Animation m_Anim_Pillars;            // 柱子(開Bonus)

        public ObjectAlpha GameOverDark_Anim;        //Game over轉場

        public GameObject m_LightPanel;             //光打下來

        public GameObject m_Fog;            //霧
        private bool isInitAnim;
        private bool isNormalAnim;
        private bool isBonusAnim;
        private bool isBonusOverAnim;
        public delegate void m_delegate(string _State);
        public m_delegate m_CallBack;
        private void Start()
        {


            // Clears every pending flag. A Start* call made before this component's Start has run
            // therefore loses its report.
            ResetValue();
        }

        private void Update()
        {
            // m_Anim_Light is not checked, so light clips may still be playing when a report
            // fires. If several flags are pending, all of them are reported in the same frame, in
            // the order below.
            if (m_Anim_Panel.isPlaying) return;
            if (m_Anim_Cam.isPlaying) return;
            if (m_Anim_SceneEffect.isPlaying) return;

            if (isInitAnim)
            {
                isInitAnim = false;
                m_GameRoot.InitAnimOver();
            }
            if (isNormalAnim)
            {
                isNormalAnim = false;
                // With no callback set, the flag is still cleared and that report is dropped.
                if (m_CallBack != null) m_CallBack("IntoNormalAnimOver");
            }

            if (isBonusAnim)
            {
                isBonusAnim = false;
                if (m_CallBack != null) m_CallBack("IntoBonusAnimOver");
            }

            if (isBonusOverAnim)
            {
                isBonusOverAnim = false;
                if (m_CallBack != null) m_CallBack("BonusGameOverAnimOver");
            }

        }

        public void SetLight(int _State = 1)
        {
            // Only states 1, 11, 2 and 3 pick a clip; any other value plays nothing. Play returns
            // false when the clip cannot be played, but that result is not used.
            bool _TorF = false;
            if (_State == 1)
            {
                _TorF = m_Anim_Light.Play("NG_Light");
            }
            else if (_State == 11)
            {
                _TorF = m_Anim_Light.Play("NGGetBG_Light");
            }
            else if (_State == 2)
            {
                _TorF = m_Anim_Light.Play("NGtoBG_Light");
            }
            else if (_State == 3)
            {
                _TorF = m_Anim_Light.Play("BGtoNG_Light");
            }
        }

        public void SetLightPanelState(bool _TorF)
        {
            m_LightPanel.SetActive(_TorF);
        }

        public void SetFogState(bool _TorF)
        {
            m_Fog.SetActive(_TorF);
        }

        // 開局動畫
        public void StartGameInit()
        {
            isInitAnim = true;
            SetLight();
            m_Anim_Panel.Play("NormalPanel");
            m_Anim_Cam.Play("NormalCam");
            
        }

        // 開bonus
        public void StartBonusAnim()
        {
            isBonusAnim = true;
            bool _TorF = m_Anim_Panel.Play("IntoBonus");
            m_Anim_Cam.Play("IntoBonusCam");
            _TorF = m_Anim_SceneEffect.Play("SceneEffect_IntoBonus");

        }

        // 結束bonus
        public void StartBonusOverAnim()
        {
            // Only the panel clip is started here. The report still waits for the camera and scene
            // effects if those are playing from an earlier sequence.
            isBonusOverAnim = true;
            m_Anim_Panel.Play("BonusToGameover");
        }

        //回到一般模式
        public void StartIntoNormalAnim()
        {
            isNormalAnim = true;
            bool _TorF = m_Anim_Panel.Play("IntoNormal");
            _TorF = m_Anim_Cam.Play("IntoNormalCam");
            _TorF = m_Anim_SceneEffect.Play("SceneEffect_IntoNormal");
        }

        public void StartGameOverDark(bool _isStart)
        {
            // true darkens the view through ObjectAlpha, and false clears it.
            if (_isStart)
            {
                GameOverDark_Anim.StartViewDark();
            }
            else
            {
                GameOverDark_Anim.CloseViewDark();
            }
        }

        public void StartSceneShake(int _SetState = 0)
        {

        }

        public void StopSceneShake(bool _isWaitShake,bool _MustStop = false)
        {

        }

        /// <summary>
        /// Clears the pending flags without stopping any animation, so clips that are running
        /// finish with no report.
        /// </summary>
        public void ResetValue()
        {
            isInitAnim = false;
            isNormalAnim = false;
            isBonusAnim = false; 
            isBonusOverAnim = false;
        }



    }
}
