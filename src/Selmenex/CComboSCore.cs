/*
 * Shows the combo counter and switches the score atlas and scale between two modes. Start finds
 * the child widgets and sets up the number display. It also adds an event to the msg_combo_close
 * clip that calls OnAniEvent with "close". playCombo counts up, positions the label by digit
 * count, triggers the Animator and plays one of three sounds. stopCombo triggers the close, after
 * which the event resets m_Score and clears m_bSmall, which getComboSmall reports.
 */
using UnityEngine;

namespace Selmenex
{
    //=======================================================
    //   * Name      : CComboScore
    //   * Version   : 1.0
    //   * Date      : 2016/12/07
    //   * Content   : コンボスコア出現スクリプト
    //=======================================================

    public class CComboScore : MonoBehaviour
    {
        Animator   m_comboAni;       //コンボアニメーション
        public CRunScore m_Score;            //ランスコア
        public UISprite m_ScoreSprite;
        NumberDisplayer m_ComboNum;
        public UIAtlas m_numAtlas;         //数字アトラス
        public UIAtlas m_LwNumAtlas;       //数字アトラス

        int    m_iCombo;        //コンボ回数
        UIWidget m_combo;
        UISprite m_comboMsg;
        bool m_bSmall;
         
        // Use this for initialization
        void Start()
        {
            m_combo = this.transform.Find("combo").GetComponent<UIWidget>();
            m_comboMsg = this.transform.Find("combo/msg_combo").GetComponent<UISprite>();
            UIWidget m_num = this.transform.Find("combo/num_combo_0").GetComponent<UIWidget>();

            m_ComboNum = this.transform.Find("combo/num_combo_0").GetComponent<NumberDisplayer>();
            m_ComboNum = m_num.transform.GetComponent<NumberDisplayer>();
            m_ComboNum.initNumberDisplayer(m_num.gameObject, m_numAtlas, "Num", "num_combo_", 3, 94, 68);
            m_ComboNum.SetNumber(1);
            m_ComboNum.gameObject.SetActive(true);
            m_comboAni = this.gameObject.GetComponent<Animator>();

            //アニメション終了時間取得
            AnimationClip[] clips = m_comboAni.runtimeAnimatorController.animationClips;
            AnimationClip targetClip = null;

            // The Animator controller must contain a clip named msg_combo_close; otherwise
            // targetClip stays null and the events check below throws.
            for (int i = 0; i < clips.Length; i++)
            {
                if (clips[i].name == "msg_combo_close")
                {
                    targetClip = clips[i];
                    break;
                }
            }

            // Returning when the clip already has any event stops a second close event from being
            // added to it.
            if (targetClip.events.Length > 0)
                return;

            //アニメーションイベント追加
            AnimationEvent animEv = new AnimationEvent();
            animEv.time = 0.1666f;              //SE関数呼び出しタイミング(60fps × 10f)
            animEv.functionName = "OnAniEvent";   //Animator側で行う処理の関数名
            animEv.stringParameter = "close";     //パラメータ
            targetClip.AddEvent(animEv);
        }

        //コンボ前フレームアニメーション再生
        public void playCombo()
        {
            m_bSmall = true;
            ++m_iCombo;
            setComboPosX(m_iCombo.ToString());
            m_ComboNum.SetNumber(m_iCombo);
            m_comboAni.SetTrigger("combo_start");
            // Counts 1 and 2 use the first sound, 3 and 4 the second, 5 and above the third; a
            // count of 0 or less plays none.
            if (m_iCombo > 0 && m_iCombo <= 2)
            {
                //「コンボ」SE再生
                CSoundManager.GetInstance.PlayFxSound((int)SoundData.SE_242_GAME_ui_combo1);
            }
            else if (m_iCombo >= 3 && m_iCombo <= 4)
            {
                //「コンボ２」SE再生
                CSoundManager.GetInstance.PlayFxSound((int)SoundData.SE_243_GAME_ui_combo2);
            }
            else if (m_iCombo >= 5)
            {
                //「コンボ３」SE再生
                CSoundManager.GetInstance.PlayFxSound((int)SoundData.SE_244_GAME_ui_combo3);
            }
        }
        //コンボ回数取得
        public int getComboNo()
        {
            return m_iCombo;
        }

        /// <summary>
        /// コンボ回数設定
        /// </summary>
        /// <param name="no">コンボ回数</param>
        public void setComboNum(int no)
        {
            m_iCombo = no;
            setComboPosX(m_iCombo.ToString());
            m_ComboNum.SetNumber(m_iCombo);
        }

        //コンボ停止
        public void stopCombo()
        {
            m_comboAni.SetTrigger("combo_end");
        }
        //コンボ再生設定
        //再生中はfalse
        public void setComboAni(bool b)
        {
            m_comboAni.enabled = b;
            m_combo.gameObject.SetActive(b);
            if (b)
            {
                SetNorScoreAtlas();
                //縮小してるので倍率戻す
                m_comboAni.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
            }
            else
            {
                SetLwScoreAtlas();
                //倍率を通常に戻す
                m_comboAni.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        /// <summary>
        /// コンボ回数によってコンボ表記文字のポジション調整
        /// </summary>
        /// <param name="comboText">コンボ回数</param>
        void setComboPosX(string comboText)
        {
            // The label moves left for wider counts: "7" puts it at -50, "123" at -100, and "12"
            // or any other length at -84; the number stays at x 165.
            if (comboText.Length == 1)
            {
                m_comboMsg.transform.localPosition = new Vector3(-50, 95, 0);
                m_ComboNum.transform.localPosition = new Vector3(165, 95, 0);
                return;
            }
            if (comboText.Length == 3)
            {
                m_comboMsg.transform.localPosition = new Vector3(-100, 95, 0);
                m_ComboNum.transform.localPosition = new Vector3(165, 95, 0);
                return;
            }
            m_comboMsg.transform.localPosition = new Vector3(-84, 95, 0);
            m_ComboNum.transform.localPosition = new Vector3(165, 95, 0);
        }

        public void setScore(bool b)
        {
            // Hides the score sprite by alpha only, so its GameObject stays active.
            if (b)
                m_ScoreSprite.alpha = 1f;
            else
                m_ScoreSprite.alpha = 0f;
        }

        void OnAniEvent(string name)
        {
            // Reached through the event added in Start, 0.1666 s into the close clip.
            if(name == "close")
            {
                m_Score.Reset();
                m_bSmall = false;
            }
        }

        void SetNorScoreAtlas()
        {
            m_Score.setAtlas(m_numAtlas);
        }
        void SetLwScoreAtlas()
        {
            m_Score.setAtlas(m_LwNumAtlas);
        }

        public void ComboReset()
        {
            // A count of 0 shows as one digit, placing the label at -50, and the score is cleared
            // as the close event would clear it.
            m_iCombo = 0;
            setComboPosX(m_iCombo.ToString());
            m_ComboNum.SetNumber(0);
            m_Score.Reset();
            m_bSmall = false;
        }

        public bool getComboSmall()
        {
            return m_bSmall;
        }
    }
}
