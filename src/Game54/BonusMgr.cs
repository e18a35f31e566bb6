/*
 * Runs the bonus round as a chain of callbacks. Child components (grid, background changer, round
 * banner, characters, magic bar, crystal ball, dialogue box) each report the end of an animation
 * with a state string, and the handlers here choose the next animation from data read through
 * GameMain.GetInstance.m_GameData. m_BonusGridNum marks the current grid, and every other counter
 * marks the next scheduled event of its kind, which fires when that event's scheduled grid equals
 * m_BonusGridNum. When a step has to wait for a character animation state or a frame delay, a
 * handler sets m_eBonusStep and Update polls it each frame. Awake must run before any callback,
 * then BonusInit, then StartPlayBonusGame; a failed reverse ends the bonus through m_BonusEnd.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game54 {
    public class BonusMgr : MonoBehaviour {

        void Awake()
        {
            //設定中間物件
            this.m_BonusGrid.AwakeInit(this);
            this.m_BonusChageState.AwakeInit(this);

            // Run-in and run-out ends go to onGridRunEnd, and every other grid effect goes to
            // onGridEffectEnd; both dispatch on the state string the grid passes.
            this.m_BonusGrid.m_GridRunEnd = new BonusGrid.m_delegate(this.onGridRunEnd);
            this.m_BonusGrid.m_GridEffectEnd = new BonusGrid.m_delegate(this.onGridEffectEnd);

            this.m_CharacterMgr.m_CharacterAnimEnd = new CharacterMgr.m_delegate(this.onCharAnimEnd);

            // The background changer shares onGridEffectEnd with the grid, so its end strings
            // (such as "Change") have to stay distinct from the grid's effect strings for the
            // dispatch to tell them apart.
            this.m_BonusChageState.m_ChangeEnd = new BonusChageState.m_delegate(this.onGridEffectEnd);
            this.m_BonusChageState.m_GameReadyEnd = new BonusChageState.m_delegateReady(this.onGameReadyEnd);

            this.m_BonusRoundAnim.m_RoundAnimEnd = new BonusRoundAnim.m_delegate(this.onRoundAnimEnd);

            this.m_MagicBarCtrl.m_MagicBarEnd = new MagicBarCtrl.m_delegate(this.onMagicBarEffectEnd);

            this.m_CrystalBallMgr.m_CrystalBallAnimEnd = new CrystalBallMgr.m_delegate(this.onCrystalBallAnimEnd);

            this.m_BonusCharDialogue.m_CharDialogueEnd = new BonusCharDialogue.m_delegate(this.onCharDialogueEnd);
        }

        //---------------
        //設定用Delegate
        public delegate void m_delegate(string _state);
        //---------------
        //執行Delegate
        public m_delegate m_BonusEnd = null;

        /// <summary>Bonus scenes, as NowBonusState holds them (Scene_Mouse, Scene_Cat, Scene_Lion).</summary>
        public enum enuBonusGameState
        {
            Main = 0,
            Pop = 1,
            Gimmick = 2,
        }

        //遊戲狀態
        public enum enuBonusStep
        {
            /// <summary>
            /// While Idle, Update does nothing. Each other value names what Update polls for, and
            /// each Update case sets the step back to Idle before it continues, so the continuation
            /// runs once.
            /// </summary>
            Idle,
            WaitCharAttackEnd,
            WaitCharSkillAttackEnd,
            WaitCharOnHitEnd,
            WaitCharSpecialAttackEnd,
            WaitLionShowAttackEnd,
            /// <summary>
            /// This step and GameOverDelay are pauses counted in Update calls through Timer; the
            /// handler that enters them zeroes Timer first.
            /// </summary>
            LionMouse_NoScoreDelay,
            GameOverDelay,
        };

        //設定當前點獎流程狀態
        public enuBonusStep m_eBonusStep = enuBonusStep.Idle;
        //設定中間物件
        public BonusGrid m_BonusGrid;
        /// <summary>
        /// This field, m_BonusGrid and the other component fields below are dereferenced in Awake
        /// without null checks, so all of them must be assigned before the object wakes.
        /// </summary>
        public BonusChageState m_BonusChageState;
        public BonusRoundAnim m_BonusRoundAnim;
        public CharacterMgr m_CharacterMgr;
        public MagicBarCtrl m_MagicBarCtrl;
        public CrystalBallMgr m_CrystalBallMgr;
        public BonusCharDialogue m_BonusCharDialogue;

        //場景狀態值
        const int Scene_Mouse = 0;                  //貓鼠場景
        /// <summary>
        /// NowBonusState holds one of these three values, and onPlayCharAnim passes it on so that
        /// the character plays for the current scene.
        /// </summary>
        const int Scene_Cat = 1;                    //貓場景
        const int Scene_Lion = 2;                   //獅子場景

        //設定遊戲狀態
        int m_BonusGameState;                       //紀錄當前場景狀態(貓鼠場景 = 0 、貓場景 = 1、獅子場景 = 2)
        /// <summary>
        /// Set by StartPreAttackAnim_Char, read when the skill animation and its effect start, and
        /// put back to 0 once the skill attack has ended.
        /// </summary>
        int m_SkillAttackLV;                        //紀錄魔法攻擊等級

        //更改狀態Bool
        public int m_BonusRound = 0;            //判斷現在是第幾輪
        /// <summary>
        /// Set on the first StartSkillAttack notice and cleared when SkillAttackEffect ends. A
        /// repeated notice in between starts no second effect and does not advance
        /// m_BonusSkillAttackNum a second time.
        /// </summary>
        bool m_isSkillAttacking = false;        //修正魔法攻擊的Delegate誤差
        /// <summary>
        /// True until the first lion sword. That first time a dialogue plays and its end starts the
        /// sword; every later sword starts at once. m_FirstChangeMouse does the same for mouse
        /// swords.
        /// </summary>
        bool m_FirstChangeLion;                 //轉換成獅子後出現劍動畫前播放一次話語
        bool m_FirstChangeMouse;                //轉換成老鼠後出現劍動畫前播放一次話語

        //N輪點獎勵(共4格)
        public int m_BonusGridNum = 0;                      //目前第幾格
        /// <summary>
        /// Each counter is the index of the next scheduled event of its kind. The Start method for
        /// that event advances it when the event plays, so a check compares m_BonusGridNum with the
        /// scheduled grid read at the current index.
        /// </summary>
        public int m_BonusMedalNum = 0;                     //目前印記順序
        public int m_BonusCrystalBallNum = 0;               //目前水晶順序
        public int m_BonusChangeNum = 0;                    //目前變化順序
        public int m_BonusSwordLionNum = 0;                 //目前轉換成獅子的順序
        public int m_BonusSwordMouseNum = 0;                //目前轉換成老鼠的順序
        public int m_BonusLionSpecialAttackNum = 0;         //目前獅子必大的順序
        public int m_BonusSkillAttackNum = 0;               //目前魔法攻擊的順序
        public int m_BonusReverseNum = 0;                   //目前反敗為勝的順序
        /// <summary>
        /// Indexes the magic values in order of use, not by grid: each magic run that is not a
        /// reverse takes the next entry, whichever scene or grid triggered it.
        /// </summary>
        public int m_BonusMagicNum = 0;                     //目前魔力計量的順序
        
        //紀錄水晶所點到的Grid狀態
        List<List<int>> m_SaveCrystalBallGrid;
        
        /// <summary>
        /// Loop index used only by TransCrystalBallSaveGrid.
        /// </summary>
        int index_x;
        /// <summary>
        /// Counts Update calls, not seconds, so both delays last longer at lower frame rates.
        /// </summary>
        int Timer;

        #region ---初始化---

        /// <summary>
        /// 點獎遊戲初始化
        /// </summary>
        public void BonusInit()
        {
            // Every bonus starts in the cat scene with all counters at zero; the first-sword
            // dialogue flags are armed again.
            NowBonusState = Scene_Cat;

            //初始化輪數參數
            m_BonusRound = 0;

            //獅子轉換動畫判斷(第一次出現劍時會有Show奸狀態)
            m_FirstChangeLion = true;

            //老鼠轉換動畫判斷(第一次出現劍時會有Show奸狀態)
            m_FirstChangeMouse = true;

            //N輪點獎勵(共4格)
            m_BonusGridNum = 0;
            m_BonusMedalNum = 0;
            m_BonusCrystalBallNum = 0;
            m_BonusChangeNum = 0;
            m_BonusSwordLionNum = 0;
            m_BonusSwordMouseNum = 0;
            m_BonusLionSpecialAttackNum = 0;
            m_BonusSkillAttackNum = 0;
            m_BonusReverseNum = 0;
            m_BonusMagicNum = 0;

            //設定背景的Animator狀態(Game Level轉換Level、Level轉換Game Level)
            this.m_BonusChageState.Init();

            //設定grid初始狀態
            this.m_BonusGrid.SetBonusGameState(true);
            this.m_BonusGrid.SetInitGameIcon();

            //設定Round物件的初始狀態
            this.m_BonusRoundAnim.ResetRound();

            //設定魔力值初始狀態
            this.m_MagicBarCtrl.Init();

            //重設水晶球物件
            this.m_CrystalBallMgr.ResetCrystalBall();
        }

        /// <summary>
        /// 重設點獎遊戲
        /// </summary>
        public void ResetBonus()
        {
            //重設Grid物件
            this.m_BonusGrid.ResetGrid_Sword();
            this.m_BonusGrid.ResetGrid_SkillAttack();
            this.m_BonusGrid.GetMaxMagicMgr().ResetMaxMagic();

            //重設角色物件
            this.m_CharacterMgr.ResetChar();

            //重設魔力值物件
            this.m_MagicBarCtrl.ResetMagicBar();

            //重設Round物件
            this.m_BonusRoundAnim.ResetRound();

            //重設背景物件
            this.m_BonusChageState.SetChangeAnim(-1);
            this.m_BonusChageState.ResetBonusBackground();

            //重設水晶球物件
            this.m_CrystalBallMgr.ResetCrystalBall();

            //重設角色對話框物件
            this.m_BonusCharDialogue.ResetCharDialogue();
        }

        #endregion

        /// <summary>
        /// 取得或設定目前遊戲狀態
        /// </summary>
        public int NowBonusState
        {
            // Plain int with no range check. In this class only BonusInit assigns it; the handlers
            // compare it with Scene_Mouse, Scene_Cat and Scene_Lion.
            get { return m_BonusGameState; }
            set { m_BonusGameState = value; }
        }

        #region ---點獎遊戲流程啟動---

        /// <summary>
        /// 角色對話框顯示動畫開啟 
        /// </summary>
        /// <param name="_isFade">是否播放背景漸變遮罩</param>
        /// <param name="_dialogueState">設定角色對話框類型</param>
        /// <param name="_isWaitDelay">是否等待延遲才觸發End區塊</param>
        public void ShowCharDialogue(bool _isFade, string _dialogueState, bool _isWaitDelay)
        {
            this.m_BonusCharDialogue.ShowCharDialogue(_isFade, _dialogueState, _isWaitDelay);
        }

        /// <summary>
        /// 角色對話框關閉動畫開啟
        /// </summary>
        /// <param name="_isFade">是否播放背景漸變遮罩</param>
        /// <param name="_dialogueState">設定角色對話框類型</param>
        public void CloseCharDialogue(bool _isFade, string _dialogueState)
        {
            this.m_BonusCharDialogue.CloseCharDialogue(_isFade);
        }

        /// <summary>
        /// 設定角色對話框關閉動畫開啟及等待延遲
        /// </summary>
        /// <param name="_dialogueState">設定角色對話框類型</param>
        public void WaitDelayCharDialogue(string _dialogueState)
        {
            this.m_BonusCharDialogue.StartWaitDelayCharDialogue(_dialogueState);
        }

        /// <summary>
        /// 遊戲開始流程啟動
        /// </summary>
        public void StartPlayBonusGame()
        {
            // The start dialogue is shown without a wait delay. When the background reports game
            // ready, onGameReadyEnd starts the delayed dialogue for the same name, and its end in
            // onCharDialogueEnd closes it and shows round 1.
            ShowCharDialogue(true, "Wizard_BonusStart", false);
            this.m_BonusChageState.SetGameStart();
        }

        /// <summary>
        /// 比魔力流程啟動
        /// </summary>
        /// <param name="_isReverse">是否啟動反敗為勝(狀態)</param>
        public void StartRunMagicValue(bool _isReverse = false)
        {
            // A normal run reads the magic entry at m_BonusMagicNum and advances the counter only
            // after the read, so the first run reads entry 0. A reverse run reads no data and
            // leaves the counter unchanged.
            if(!_isReverse)
            {
                StartRunMagicValue(GameMain.GetInstance.m_GameData.GetBonusGameData_MagicValue(m_BonusMagicNum));
                m_BonusMagicNum++;
            }
            else
            {
                // Goes to the private int overload, which ignores the 0 when the reverse flag is
                // set.
                StartRunMagicValue(0, true);
            }
        }

        #endregion
        public void onScoraAnimEnd()
        {
            // Feeds the end of the score display into onGridEffectEnd as "RunScore", which
            // continues with CheckMagicValue.
            onGridEffectEnd("RunScore");
        }

        /// <summary>
        /// 啟動角色執行動畫參數
        /// </summary>
        /// <param name="_charAnimState"></param>
        public void onPlayCharAnim(string _charAnimState)
        {
            // Every character animation is requested together with the current scene value.
            m_CharacterMgr.PlayCharAnim(NowBonusState, _charAnimState);
        }

        #region ---動畫結束觸發流程(迴圈方式)---

        /// <summary>
        /// BonusDelegate執行事件
        /// </summary>
        private void Update()
        {
            // Each Wait step checks CharacterMgr.CharAnimState every frame until it reads the
            // awaited end name, then continues the flow in the method that follows.
            switch(m_eBonusStep)
            {
                case enuBonusStep.Idle:

                    break;
                case enuBonusStep.WaitCharAttackEnd:
                    if (this.m_CharacterMgr.CharAnimState == "AttackEnd")
                    {
                        m_eBonusStep = enuBonusStep.Idle;
                        // After the plain attack, CheckSkillAttack decides between a skill attack,
                        // a lion special attack or the plain score.
                        CheckSkillAttack();
                    }
                    break;
                case enuBonusStep.WaitCharSkillAttackEnd:
                    if (this.m_CharacterMgr.CharAnimState == "SkillAttackEnd")
                    {
                        m_eBonusStep = enuBonusStep.Idle;
                        StartShowScore();
                        // The level is cleared only after the score has started, so a later grid
                        // does not inherit it; the next boom sets it again through
                        // StartPreAttackAnim_Char.
                        m_SkillAttackLV = 0;
                    }
                    break;
                case enuBonusStep.WaitCharOnHitEnd:
                    if(this.m_CharacterMgr.CharAnimState == "onHitEnd")
                    {
                        m_eBonusStep = enuBonusStep.Idle;
                        // After the hit from a lion or mouse sword, play resumes at the normal
                        // boom check for the current grid.
                        CheckBonusGridBoom(false);
                    }
                    break;
                case enuBonusStep.WaitCharSpecialAttackEnd:
                    if (this.m_CharacterMgr.CharAnimState == "SpecialAttackEnd")
                    {
                        m_eBonusStep = enuBonusStep.Idle;
                        StartShowScore();
                    }
                    break;
                case enuBonusStep.WaitLionShowAttackEnd:
                    // This step waits on a flag, not an animation name. onGridRunEnd enters it
                    // only when a new grid finished running in while the lion's show attack was
                    // still playing.
                    if (!m_CharacterMgr.isLionShowAttack)
                    {
                        m_eBonusStep = enuBonusStep.Idle;
                        CheckBonusGame();
                    }
                    break;
                case enuBonusStep.LionMouse_NoScoreDelay:
                    // Timer starts at 0 and is raised before the test, so the fade-out starts on
                    // the 30th Update after the change-back dialogue.
                    Timer++;
                    if(Timer >= 30)
                    {
                        Timer = 0;
                        m_eBonusStep = enuBonusStep.Idle;
                        StartChangeState("ChangeFadeOut");
                    }
                    break;
                case enuBonusStep.GameOverDelay:
                    Timer++;
                    // On the 10th Update the spotlight and the max-magic overlay begin to fade.
                    // From the 21st the step ends and reports "Step2"; "Step1" was sent earlier,
                    // when the big attack reached its game-over point.
                    if(Timer == 10)
                    {
                        m_BonusChageState.SetSpotLightFadeOut();
                        m_BonusGrid.GetMaxMagicMgr().FadeOutMaxMagic();
                    }
                    else if (Timer >= 21)
                    {
                        Timer = 0;
                        m_eBonusStep = enuBonusStep.Idle;
                        if (m_BonusEnd != null) m_BonusEnd("Step2");
                    }
                    break;
            }
        }

        #endregion

        #region ---Check流程---

        /// <summary>
        /// 轉動Grid流程
        /// </summary>
        /// <param name="_state">設定執行哪一個部分的轉動</param>
        private void StartGridRun(string _state)
        {
            // The grid counter is advanced before the read, so grid N's data is fetched as
            // m_BonusGridNum becomes N; for example, the first run-in after BonusInit reads grid
            // 1.
            if(_state == "NewRound_RunIn")
            {
                m_BonusGridNum++;
                this.m_BonusGrid.GridRunIn_SetGrid(_state, GameMain.GetInstance.m_GameData.GetBonusGameData_Grid(m_BonusGridNum));
            }
            else if(_state == "Reverse_RunIn")
            {
                // Reverse data has its own counter, also advanced before the read;
                // StartGoldSwordAnim later reads the same index once the run-in ends.
                m_BonusReverseNum++;
                this.m_BonusGrid.GridRunIn_SetGrid(_state, GameMain.GetInstance.m_GameData.GetBonusGameData_Reverse(m_BonusReverseNum));
            }
            else if(_state == "NewRound_RunOut" || _state == "Reverse_RunOut")
            {
                // Run-outs read no data; their end in onGridRunEnd decides what comes next.
                this.m_BonusGrid.GridRunOut(_state);
            }
        }

        /// <summary>
        /// 啟動印記動畫流程
        /// </summary>
        /// <param name="_medalData">取得印記波形Grid的位置</param>
        private void StartMedalAnim(List<int> _medalData)
        {
            // Advancing here leaves the medal that just played at m_BonusMedalNum - 1, which
            // CheckBonusGridBoom reads when a crystal ball falls on the same grid.
            m_BonusMedalNum++;
            this.m_BonusGrid.SetMedalAnim("Medal", _medalData);
        }

        /// <summary>
        /// 啟動劍&獅子或老鼠動畫流程
        /// </summary>
        /// <param name="_state">設定轉換成哪一個角色(獅子或老鼠)</param>
        /// <param name="_swordLionMouseData">取得劍指向Grid的位置</param>
        private void StartSword_LionMouse_Anim(string _state, List<int> _swordLionMouseData)
        {
            if(_state == "Sword_Lion")
            {
                // Only the two known names advance a counter, but the name is passed to the grid
                // either way, and the grid reports it back to onGridEffectEnd as the effect's end.
                m_BonusSwordLionNum++;
            }
            else if(_state == "Sword_Mouse")
            {
                m_BonusSwordMouseNum++;
            }

            this.m_BonusGrid.SetSword_LionMouse(_state, _swordLionMouseData);
        }

        /// <summary>
        /// 啟動水晶球動畫流程
        /// </summary>
        /// <param name="_crystalBallData">取得水晶球指向Grid的位置</param>
        private void StartCrystalBallAnim(List<int> _crystalBallData)
        {
            m_BonusCrystalBallNum++;
            this.m_BonusGrid.SetCrystalBall("CrystalBall", _crystalBallData);
        }

        /// <summary>
        /// 啟動角色執行魔法攻擊等級動畫流程
        /// </summary>
        /// <param name="_skillType">選擇魔法攻擊等級</param>
        private void StartPreAttackAnim_Char(int _skillType)
        {
            // The level is stored for the later skill steps. Values outside 0 to 3 are still
            // stored but play no pre-attack animation.
            m_SkillAttackLV = _skillType;

            if (_skillType == 0)
            {
                onPlayCharAnim("Pre_Attack_LV0");
            }
            else if (_skillType == 1)
            {
                onPlayCharAnim("Pre_Attack_LV1");
            }
            else if(_skillType == 2)
            {
                onPlayCharAnim("Pre_Attack_LV2");
            }
            else if(_skillType == 3)
            {
                onPlayCharAnim("Pre_Attack_LV3");
            }
        }

        /// <summary>
        /// 啟動角色執行獅子必大攻擊流程
        /// </summary>
        private void StartLionSpecialAttackAnim_Char()
        {
            onPlayCharAnim("SpecialAttack");
        }

        /// <summary>
        /// 啟動獅子必大攻擊流程
        /// </summary>
        /// <param name="_lionSpecialAttack"></param>
        private void StartLionSpecialAttack_Effect(List<int> _lionSpecialAttack)
        {
            // The special attack starts the magic run itself; this is why
            // CheckLionSpecialAttack(false) skips the magic run on a special-attack grid, so the
            // bar runs once per grid.
            m_BonusLionSpecialAttackNum++;
            this.m_BonusGrid.SetLionSpecialAttackAnim("LionSpecialAttack", _lionSpecialAttack);
            StartRunMagicValue();
        }

        /// <summary>
        /// 啟動角色執行魔法攻擊動畫流程
        /// </summary>
        /// <param name="_skillType">選擇魔法攻擊等級動畫動畫</param>
        private void StartSkillAttackAnim_Char(int _skillType)
        {
            // Level 0 means no skill attack on this grid, so the score shows at once. Levels 1 to
            // 3 wait for the character to report StartSkillAttack and later SkillAttackEnd.
            if(_skillType == 0)
            {
                StartShowScore();
            }
            else if(_skillType == 1)
            {
                onPlayCharAnim("SkillAttack_LV1");
            }
            else if(_skillType == 2)
            {
                onPlayCharAnim("SkillAttack_LV2");
            }
            else if(_skillType == 3)
            {
                onPlayCharAnim("SkillAttack_LV3");
            }
        }

        /// <summary>
        /// 啟動魔法攻擊效果
        /// </summary>
        /// <param name="_skillAttackData"></param>
        private void StartSkillAttack_Effect(List<int> _skillAttackData)
        {
            // Uses the level stored at the pre-attack and the entry the caller read at the current
            // skill counter, then advances the counter for the next skill attack.
            m_BonusSkillAttackNum++;
            this.m_BonusGrid.SetSkillAttackAnim("SkillAttackEffect", m_SkillAttackLV, _skillAttackData);
        }

        /// <summary>
        /// 啟動黃金劍動畫流程
        /// </summary>
        /// <param name="_goldSwordData"></param>
        private void StartGoldSwordAnim(List<List<int>> _goldSwordData)
        {
            // Reads the result at m_BonusReverseNum, the index the reverse run-in just used.
            // Success or fail selects which onGridEffectEnd branch follows the gold sword.
            if (GameMain.GetInstance.m_GameData.GetBonusGameData_ReverseResult(m_BonusReverseNum))
            {
                this.m_BonusGrid.SetGoldSword("GoldSword_Success", _goldSwordData);
            }
            else
            {
                this.m_BonusGrid.SetGoldSword("GoldSword_Fail", _goldSwordData);
            }
        }

        /// <summary>
        /// 啟動Grid爆炸效果動畫
        /// </summary>
        /// <param name="_state">設定爆炸區塊為普通爆炸或為水晶球引發爆炸</param>
        /// <param name="_isCrystalBall">是否為水晶球觸發</param>
        /// <param name="_gridBoom">Grid爆炸的位置</param>
        private void StartGridBoomEffect(string _state, bool _isCrystalBall, List<List<int>> _gridBoom)
        {
            m_BonusGrid.SetGridBoom(_state, _isCrystalBall, _gridBoom);

            // The cat and lion scenes start a pre-attack together with the boom. The mouse scene
            // starts none, and its GridBoom_Normal end goes straight to CheckSkillAttack.
            if (NowBonusState == Scene_Cat)
            {
                // A skill attack is due only when the current grid equals the grid scheduled for
                // the next skill attack. Otherwise level 0 is stored, and the score later shows
                // with no skill animation.
                if(this.m_BonusGridNum == GameMain.GetInstance.m_GameData.GetBonusGameData_SkillAttackNum(m_BonusSkillAttackNum))
                {
                    StartPreAttackAnim_Char(GameMain.GetInstance.m_GameData.GetBonusGameData_SkillAttackType(m_BonusSkillAttackNum));
                }
                else
                {
                    StartPreAttackAnim_Char(0);
                }
            }
            else if (NowBonusState == Scene_Lion)
            {
                onPlayCharAnim("Pre_Attack");
            }

        }

        /// <summary>
        /// 啟動顯示分數動畫
        /// </summary>
        private void StartShowScore()
        {
            // Shows the win score of the current grid; only the lion scene passes true as the last
            // argument.
            if(NowBonusState != Scene_Lion)
            {
                GameMain.GetInstance.ShowScore(GameMain.GetInstance.m_GameData.GetBonusGameData_WinScore(m_BonusGridNum), false, false);
            }
            else
            {
                GameMain.GetInstance.ShowScore(GameMain.GetInstance.m_GameData.GetBonusGameData_WinScore(m_BonusGridNum), false, true);
            }

            //分數效果音
            GameMain.GetInstance.m_SoundMgr.PlaySound(23);
        }

        /// <summary>
        /// 啟動魔力值動畫參數
        /// </summary>
        /// <param name="_addNum">增加或減少的魔力值</param>
        /// <param name="_isReverse">是否為反敗為勝效果觸發</param>
        private void StartRunMagicValue(int _addNum, bool _isReverse = false)
        {
            // A reverse run ignores _addNum and starts the Reverse effect with a fixed value.
            // Otherwise the sign chooses the effect: a decrease is skipped when the bar already
            // reads 0, and an _addNum of 0 starts no effect and plays no sound.
            if (_isReverse)
            {
                m_MagicBarCtrl.StartFireEffectAnim(-999f, "Reverse");
            }
            else
            {
                if (_addNum < 0)
                {
                    if(m_MagicBarCtrl.GetMagicValue() != 0)
                    {
                        m_MagicBarCtrl.StartFireEffectAnim(_addNum, "RunMagic_Decrease");
                        GameMain.GetInstance.m_SoundMgr.PlaySound(48);
                    }
                }
                else if(_addNum > 0)
                {
                    m_MagicBarCtrl.StartFireEffectAnim(_addNum, "RunMagic_Increase");
                    GameMain.GetInstance.m_SoundMgr.PlaySound(47);
                }
            }
        }

        /// <summary>
        /// 啟動Grid填滿動畫流程
        /// </summary>
        /// <param name="_gridFill"></param>
        private void StartFillGrid(List<List<int>> _gridFill)
        {
            this.m_BonusGrid.SetGridFill("FillGrid", _gridFill);
        }

        /// <summary>
        /// 啟動背景切換狀態動畫流程
        /// </summary>
        /// <param name="_state">設定切換背景的狀態</param>
        /// <param name="_changeState">設定切換背景的參數</param>
        private void StartChangeState(string _state, int _changeState = -1)
        {
            // The fades go through the grid and the background change goes through
            // BonusChageState; only the fade-in gets the saved crystal ball grid to show.
            if(_state == "ChangeFadeOut")
            {
                this.m_BonusGrid.SetChange(_state, null);
            }
            else if(_state == "ChangeBG")
            {
                if(_changeState == Scene_Lion || _changeState == Scene_Mouse)
                {
                    // Only a change to the lion or mouse scene uses up a scheduled change entry,
                    // while the return to the cat scene passes Scene_Cat. For example, if entry 0
                    // is Scene_Lion, then after going to the lion scene and back m_BonusChangeNum
                    // is 1, and the next crystal ball reads entry 1.
                    m_BonusChangeNum++;
                }

                this.m_BonusChageState.SetChangeAnim(_changeState);
            }
            else if(_state == "ChangeFadeIn")
            {
                this.m_BonusGrid.SetChange(_state, m_SaveCrystalBallGrid);
            }
        }

        /// <summary>
        /// 啟動反敗為勝狀態切換流程
        /// </summary>
        /// <param name="_isRunOut"></param>
        private void StartReverse(bool _isRunOut)
        {
            // The run-out clears the grid first. Its end in onGridRunEnd calls back here with
            // false in the cat scene, which shows the gold sword dialogue.
            if(_isRunOut)
            {
                StartGridRun("Reverse_RunOut");
            }
            else
            {
                ShowCharDialogue(false, "Cat_GoldSword", true);
            }            
        }

        #endregion

        #region ------判斷流程---

        /// <summary>
        /// 檢查遊戲是否繼續或是結束
        /// </summary>
        private void CheckBonusGame()
        {
            // Checks each grid in a fixed order: a scheduled medal comes first. After the medal
            // ends, onGridEffectEnd resumes with the same second check as the else branch: a boom
            // check in the cat scene and a sword check elsewhere.
            if (m_BonusGridNum == GameMain.GetInstance.m_GameData.GetBonusGameData_MedalNum(m_BonusMedalNum))
            {
                StartMedalAnim(GameMain.GetInstance.m_GameData.GetBonusGameData_Medal(m_BonusMedalNum));
            }
            else
            {
                if(NowBonusState == Scene_Cat)
                {
                    CheckBonusGridBoom(false);
                }
                else
                {
                    CheckSword_LionAndMouse();
                }
            }
        }
        
        /// <summary>
        /// 檢查轉換成獅子&老鼠.獅子必大的狀態
        /// </summary>
        private void CheckSword_LionAndMouse()
        {
            // Handles the lion and mouse scenes; callers reach this method only when the scene is
            // not the cat scene.
            if (NowBonusState == Scene_Lion)
            {
                if (this.m_BonusGridNum == GameMain.GetInstance.m_GameData.GetBonusGameData_SwordLionNum(m_BonusSwordLionNum))
                {
                    // The first sword of each kind waits for a dialogue. Its end in
                    // onCharDialogueEnd starts the same sword at the same index, because the
                    // counter only advances inside StartSword_LionMouse_Anim.
                    if (m_FirstChangeLion)
                    {
                        m_FirstChangeLion = false;
                        ShowCharDialogue(true, "Cat_L_SwordFirstShow", true);
                    }
                    else
                    {
                        StartSword_LionMouse_Anim("Sword_Lion", GameMain.GetInstance.m_GameData.GetBonusGameData_SwordLion(m_BonusSwordLionNum));
                    }
                }
                else
                {
                    CheckBonusGridBoom(false);
                }
            }
            else if (NowBonusState == Scene_Mouse)
            {
                if (this.m_BonusGridNum == GameMain.GetInstance.m_GameData.GetBonusGameData_SwordMouseNum(m_BonusSwordMouseNum))
                {
                    if (m_FirstChangeMouse)
                    {
                        m_FirstChangeMouse = false;
                        ShowCharDialogue(true, "Cat_M_SwordFirstShow", true);
                    }
                    else
                    {
                        StartSword_LionMouse_Anim("Sword_Mouse", GameMain.GetInstance.m_GameData.GetBonusGameData_SwordMouse(m_BonusSwordMouseNum));
                    }
                }
                else
                {
                    CheckBonusGridBoom(false);
                }
            }
        }

        /// <summary>
        /// 檢查轉換成獅子必大是否存在
        /// </summary>
        /// <param name="_isCheckSpecialAttack">是否啟動獅子必大</param>
        private void CheckLionSpecialAttack(bool _isCheckSpecialAttack)
        {
            // With false, reached from the grid's CheckLionSpecialAttack event, the magic run
            // starts only on grids with no special attack. With true, reached after the lion's
            // attack animation, it chooses between the special attack and the plain score.
            if (!_isCheckSpecialAttack)
            {
                if ((this.m_BonusGridNum != GameMain.GetInstance.m_GameData.GetBonusGameData_LionSpecialAttackNum(m_BonusLionSpecialAttackNum)))
                {
                    //比大小魔力值流程啟動
                    StartRunMagicValue();
                }
            }
            else
            {
                if ((this.m_BonusGridNum == GameMain.GetInstance.m_GameData.GetBonusGameData_LionSpecialAttackNum(m_BonusLionSpecialAttackNum)))
                {
                    //獅子必大點獎遊戲啟動
                    StartLionSpecialAttackAnim_Char();
                }
                else
                {
                    StartShowScore();
                }
            }
        }

        /// <summary>
        /// 檢查魔法攻擊是否存在
        /// </summary>
        private void CheckSkillAttack()
        {
            // Reached after the attack animation in the cat and lion scenes, or straight from the
            // boom in the mouse scene; the mouse scene only shows the score.
            if (NowBonusState == Scene_Cat)
            {
                StartSkillAttackAnim_Char(m_SkillAttackLV);
            }
            else if (NowBonusState == Scene_Lion)
            {
                CheckLionSpecialAttack(true);
            }
            else
            {
                StartShowScore();
            }
        }

        /// <summary>
        /// 檢查(爆炸/水晶球爆炸)是否存在
        /// </summary>
        /// <param name="_isCrystalBall">是否啟動水晶球爆炸</param>
        private void CheckBonusGridBoom(bool _isCrystalBall)
        {
            // The crystal-ball flag goes into the data query, so a grid can have a normal boom and
            // a crystal boom separately; the boom map is read by grid number only.
            if (GameMain.GetInstance.m_GameData.GetBonusGameData_isBoom(m_BonusGridNum, _isCrystalBall))
            {
                if (!_isCrystalBall)
                {
                    StartGridBoomEffect("GridBoom_Normal", _isCrystalBall, GameMain.GetInstance.m_GameData.GetBonusGameData_BoomMap(m_BonusGridNum));
                }
                else
                {
                    StartGridBoomEffect("GridBoom_CrystalBall", _isCrystalBall, GameMain.GetInstance.m_GameData.GetBonusGameData_BoomMap(m_BonusGridNum));
                }
            }
            else
            {
                if (NowBonusState == Scene_Cat)
                {
                    // A cat grid with no boom either plays a scheduled crystal ball, or ends the
                    // round with a run-out whose end shows the next round banner.
                    if (m_BonusGridNum == GameMain.GetInstance.m_GameData.GetBonusGameData_CrystalBallNum(m_BonusCrystalBallNum))
                    {
                        ////轉換前儲存目前grid資訊
                        m_SaveCrystalBallGrid = GameMain.GetInstance.m_GameData.GetBonusGameData_Grid(m_BonusGridNum);
                        // The medal that just played sits at m_BonusMedalNum - 1. If it was on
                        // this grid, its cells are written into the saved grid so the fade-in
                        // after the crystal ball shows them.
                        if (m_BonusGridNum == GameMain.GetInstance.m_GameData.GetBonusGameData_MedalNum(m_BonusMedalNum - 1))
                        {
                            //和印記同時出現時，把印記區域移除
                            TransCrystalBallSaveGrid(GameMain.GetInstance.m_GameData.GetBonusGameData_Medal(m_BonusMedalNum - 1));
                        }

                        StartCrystalBallAnim(GameMain.GetInstance.m_GameData.GetBonusGameData_CrystalBall(m_BonusCrystalBallNum));
                    }
                    else
                    {
                        StartGridRun("NewRound_RunOut");
                    }
                }
                else
                {
                    // In the lion or mouse scene, a grid with no boom ends the visit. After the
                    // change-back dialogue and a 30-frame delay, the scene fades out and returns
                    // to the cat scene.
                    ShowCharDialogue(true, "Wizard_ChangeBack", false);
                    Timer = 0;
                    m_eBonusStep = enuBonusStep.LionMouse_NoScoreDelay;
                }
            }
        }

        /// <summary>
        /// 檢查魔力是否達到100
        /// </summary>
        private void CheckMagicValue()
        {
            // Reached after every score. At 100 or more the reverse phase starts with a grid
            // run-out. Below that, the next grid fills in place, and its FillGrid end runs
            // CheckBonusGame again without a new round.
            if(m_MagicBarCtrl.GetMagicValue() >= 100)
            {
                ShowCharDialogue(true, "Wizard_MagicMax", false);

                //大攻擊流程啟動
                if (NowBonusState == Scene_Cat)
                {
                    onPlayCharAnim("MaxMagic");
                }

                StartReverse(true);
            }
            else
            {
                //繼續遊戲流程(重置Grid)
                m_BonusGridNum++;
                StartFillGrid(GameMain.GetInstance.m_GameData.GetBonusGameData_Grid(m_BonusGridNum));
            }
        }

        /// <summary>
        /// 反敗為勝流程啟動
        /// </summary>
        /// <param name="_isSuccess">流程啟動是否為成功狀態</param>
        private void CheckReverseState(bool _isSuccess)
        {            
            // Success plays the attack that stops the big attack and runs the magic bar in reverse
            // mode. Failure plays the big attack, whose ends report "Step1" and then start the
            // game-over delay.
            if(_isSuccess)
            {
                //角色執行反敗為勝攻擊動畫
                onPlayCharAnim("CloseBigAttack");

                //開啟魔力值比大小
                StartRunMagicValue(true);
            }
            else
            {
                //角色執行大攻擊動畫
                onPlayCharAnim("BigAttack");
            }
        }

        /// <summary>
        /// 把現在的Grid狀態轉換成水晶球儲存的Grid狀態
        /// </summary>
        /// <param name="_medalData">印記的Grid資訊</param>
        private void TransCrystalBallSaveGrid(List<int> _medalData)
        {
            // Entries from index 2 on are cell numbers on a 6-column grid, and entry 1 is the
            // value written into each of those cells; for example, cell 14 goes to row 14 / 6 = 2,
            // column 14 % 6 = 2. Entry 0 is not read here.
            for (index_x = 2; index_x < _medalData.Count; index_x++)
            {
                m_SaveCrystalBallGrid[_medalData[index_x] / 6][_medalData[index_x] % 6] = _medalData[1];
            }
        }

        #endregion

        #region ---三種狀態觸發事件---
        /// <summary>
        /// 遊戲開始上場動畫結束後開啟計算點獎Animator
        /// </summary>
        private void onGameReadyEnd()
        {
            // The background has finished its game-ready animation, so the start dialogue can
            // begin its delayed close.
            WaitDelayCharDialogue("Wizard_BonusStart");
        }

        
        /// <summary>
        /// Grid動畫結束處理事件
        /// </summary>
        /// <param name="_state">執行指定的Grid動畫</param>
        private void onGridRunEnd(string _state)
        {
            // A round run-out raises the round and shows its banner; the banner's end in
            // onRoundAnimEnd runs the next grid in.
            if (_state == "NewRound_RunOut")
            {
                m_BonusRound++;
                this.m_BonusRoundAnim.ShowRound(m_BonusRound);
            }
            else if (_state == "NewRound_RunIn")
            {
                // If the lion's show attack is still playing, the grid checks wait for it in
                // Update instead of starting over the animation.
                if (this.m_CharacterMgr.isLionShowAttack)
                {
                    m_eBonusStep = enuBonusStep.WaitLionShowAttackEnd;
                }
                else
                {
                    CheckBonusGame();
                }
            }
            else if (_state == "Reverse_RunOut")
            {
                // The cat scene goes straight to the gold sword dialogue. Other scenes first show
                // the delayed max-magic dialogue, whose end changes the background to the cat
                // scene, where the "Change" branch sees magic at 100 or more and starts the gold
                // sword.
                if (NowBonusState == Scene_Cat)
                {
                    StartReverse(false);
                }
                else
                {
                    WaitDelayCharDialogue("Wizard_MagicMax");
                }
            }
            else if (_state == "Reverse_RunIn")
            {
                // Uses the reverse data at the index that the reverse run-in just advanced to.
                StartGoldSwordAnim(GameMain.GetInstance.m_GameData.GetBonusGameData_Reverse(m_BonusReverseNum));
            }
        }

        /// <summary>
        /// Grid效果流程處理事件
        /// </summary>
        /// <param name="_state">處理哪一個Grid效果</param>
        private void onGridEffectEnd(string _state)
        {
            // Dispatches on the end name from the grid or the background changer; a name that no
            // branch matches is ignored.
            if (_state == "Medal")
            {
                if (NowBonusState == Scene_Cat)
                {
                    CheckBonusGridBoom(false);
                }
                else
                {
                    CheckSword_LionAndMouse();
                }
            }
            else if (_state == "CrystalBall")
            {
                // After the crystal ball starts, it reports ReadyStop and then FlyOver to
                // onCrystalBallAnimEnd, and FlyOver starts the scene fade-out.
                ShowCharDialogue(true, "Wizard_Crystalball", false);

                m_CrystalBallMgr.StartShowCrystalBall();

                //角色執行動畫
                onPlayCharAnim("Crystalball_Change");
            }
            else if (_state == "ChangeFadeOut")
            {
                // From the cat scene, the target scene comes from the scheduled change entry; from
                // the lion or mouse scene, the target is always the cat scene.
                if (NowBonusState == Scene_Cat)
                {
                    StartChangeState("ChangeBG", GameMain.GetInstance.m_GameData.GetBonusGameData_ChangeState(m_BonusChangeNum));
                }
                else
                {
                    StartChangeState("ChangeBG", Scene_Cat);
                }
            }
            else if (_state == "CloseCrystalBall")
            {
                this.m_CrystalBallMgr.ResetCrystalBall();
            }
            else if (_state == "Change")
            {
                // Branches on the scene value that NowBonusState holds when the background change
                // ends.
                this.m_BonusGrid.SetBonusGameState(true);

                if (NowBonusState == Scene_Cat)
                {
                    // Magic that reached 100 outside the cat scene goes straight to the gold sword
                    // dialogue once the scene is back. Otherwise the saved crystal ball grid fades
                    // back in, and its end runs the crystal boom check.
                    if (this.m_MagicBarCtrl.GetMagicValue() >= 100)
                    {
                        onPlayCharAnim("MaxMagic");
                        StartReverse(false);
                    }
                    else
                    {
                        StartChangeState("ChangeFadeIn");
                    }
                }
                else if (NowBonusState == Scene_Lion)
                {
                    //獅子執行Show啥的動畫
                    onPlayCharAnim("LionShowAttack");
                }
                else if (NowBonusState == Scene_Mouse)
                {
                    // The mouse scene starts its dialogue and the next grid at once. The lion
                    // scene instead waits for its show attack to report LionShowAttackNewRound.
                    WaitDelayCharDialogue("Mouse_ChangeShow");
                    StartGridRun("NewRound_RunIn");
                }
            }
            else if(_state == "ChangeFadeIn")
            {
                // The fade-in of the saved grid goes straight to the crystal-ball boom check for
                // the current grid.
                CheckBonusGridBoom(true);
            }
            else if(_state == "Sword_Lion")
            {
                //角色執行動畫
                //魔法師onHit動畫啟動
                m_eBonusStep = enuBonusStep.WaitCharOnHitEnd;
            }
            else if(_state == "Sword_Mouse")
            {
                //角色執行動畫
                //獅子onHit動畫啟動
                m_eBonusStep = enuBonusStep.WaitCharOnHitEnd;
            }
            else if (_state == "GridBoom_Normal")
            {
                // In the mouse scene no pre-attack was started, so there is no attack end to wait
                // for.
                if(NowBonusState == Scene_Mouse)
                {
                    CheckSkillAttack();
                }
                else
                {
                    //魔法師等待攻擊動畫啟動(角色執行攻擊動畫)
                    m_eBonusStep = enuBonusStep.WaitCharAttackEnd;
                }
            }
            else if (_state == "GridBoom_CrystalBall")
            {
                //等待下一組消除Grid(有水晶球)
                m_BonusGridNum++;
                // After a crystal boom the next grid fills in place; no score or magic run happens
                // for the crystal grid itself.
                StartFillGrid(GameMain.GetInstance.m_GameData.GetBonusGameData_Grid(m_BonusGridNum));
            }
            else if(_state == "CheckLionSpecialAttack")
            {
                // The lion scene routes through CheckLionSpecialAttack(false), so a special-attack
                // grid gets its magic run from the special attack rather than here.
                if(NowBonusState == Scene_Mouse || NowBonusState == Scene_Cat)
                {
                    //比大小方式為魔力值比大小
                    StartRunMagicValue();
                }
                else
                {
                    //比大小方式為獅子必大流程
                    CheckLionSpecialAttack(false);
                }
            }
            else if(_state == "LionSpecialAttack")
            {
                //執行獅子必大效果觸發後動畫流程
                m_eBonusStep = enuBonusStep.WaitCharSpecialAttackEnd;
            }
            else if(_state == "SkillAttackEffect")
            {
                // Clearing the flag here allows StartSkillAttack to start an effect again on a
                // later grid.
                m_isSkillAttacking = false;

                //執行魔法攻擊效果觸發後動畫流程
                m_eBonusStep = enuBonusStep.WaitCharSkillAttackEnd;
            }
            else if(_state == "GoldSword_StopBigAttackEffect_CharOnHit")
            {
                // The first of three gold sword success events closes the max-magic overlay; the
                // next runs the reverse magic, and the last starts a new round with a run-out.
                m_BonusGrid.GetMaxMagicMgr().CloseMaxMagic();

                onPlayCharAnim("StopBigAttack");
            }
            else if(_state == "GoldSword_StopBigAttackEffect_MagicValueRun")
            {
                //反敗為勝施放成功(啟動比大小魔力值參數)
                CheckReverseState(true);
            }
            else if(_state == "GoldSword_StopBigAttackEffect_End")
            {
                //重啟遊戲流程
                StartGridRun("NewRound_RunOut");
            }
            else if (_state == "GoldSword_Fail")
            {
                //反敗為勝失敗(角色執行大攻擊失敗)
                CheckReverseState(false);
            }
            else if(_state == "FillGrid")
            {
                // A refilled grid goes through the same per-grid checks as a grid that ran in.
                CheckBonusGame();
            }
            else if(_state == "RunScore")
            {
                // After the score, the magic bar value decides whether play continues or the
                // reverse phase starts.
                CheckMagicValue();
            }
        }

        /// <summary>
        /// 角色動畫結束觸發事件
        /// </summary>
        /// <param name="_state">執行指定的角色動畫</param>
        private void onCharAnimEnd(string _state)
        {
            if(_state == "onHit_LionMouse")
            {
                // The hit after a lion or mouse sword runs the magic bar with the next scheduled
                // value.
                StartRunMagicValue();
            }
            else if(_state == "LionShowAttackNewRound")
            {
                //啟動描述動畫(魔法變成了老鼠快來追他吧)
                WaitDelayCharDialogue("Lion_ChangeShow");

                StartGridRun("NewRound_RunIn");
            }
            else if(_state == "StartSpecialAttack")
            {
                // The special attack data is read at the current index and the counter advances
                // inside StartLionSpecialAttack_Effect.
                StartLionSpecialAttack_Effect(GameMain.GetInstance.m_GameData.GetBonusGameData_LionSpecialAttack(m_BonusLionSpecialAttackNum));
            }
            else if(_state == "StartSkillAttack")
            {
                // Only the first StartSkillAttack notice before SkillAttackEffect ends starts an
                // effect.
                if (!m_isSkillAttacking)
                {
                    m_isSkillAttacking = true;

                    StartSkillAttack_Effect(GameMain.GetInstance.m_GameData.GetBonusGameData_SkillAttack(m_BonusSkillAttackNum));
                }
            }
            else if(_state == "SkillAttackFail")
            {
                // A skill attack that reports failure goes straight to the score for the grid.
                StartShowScore();
            }
            else if(_state == "BigAttackShowGameover")
            {
                //重設
                if (m_BonusEnd != null) m_BonusEnd("Step1");
            }
            else if(_state == "BigAttackEnd")
            {
                //重設(GameOver)
                Timer = 0;
                // Game over waits on Update's frame delay before reporting "Step2".
                m_eBonusStep = enuBonusStep.GameOverDelay;
            }
        }

        /// <summary>
        /// 魔力條效果播放完畢觸發事件
        /// </summary>
        /// <param name="_state">執行哪個魔力條效果</param>
        private void onMagicBarEffectEnd(string _state)
        {
            // Only the MagicMax end is handled; it shows the max-magic overlay on the grid.
            if (_state == "MagicMax")
            {
                this.m_BonusGrid.GetMaxMagicMgr().OpenMaxMagic();
            }
        }

        /// <summary>
        /// 水晶球效果結束觸發事件
        /// </summary>
        /// <param name="_state">執行指定水晶球效果</param>
        private void onCrystalBallAnimEnd(string _state)
        {
            if(_state == "ReadyStop")
            {
                // The crystal ball stops on the scene at the current change entry; ChangeFadeOut
                // reads the same entry afterwards, and StartChangeState only advances it when the
                // background changes.
                m_CrystalBallMgr.StopAndChooseTarget(GameMain.GetInstance.m_GameData.GetBonusGameData_ChangeState(m_BonusChangeNum));
            }
            else if(_state == "FlyOver")
            {
                //角色動畫
                onPlayCharAnim("Crystalball_Over");

                // The fade-out's end in onGridEffectEnd starts the background change.
                StartChangeState("ChangeFadeOut");
            }
        }

        /// <summary>
        /// 角色對話框動畫執行完成觸發事件
        /// </summary>
        /// <param name="_state">觸發哪個對話框</param>
        private void onCharDialogueEnd(string _state)
        {
            // Each known dialogue end closes its dialogue with a fade; some then continue the flow
            // and the rest only close.
            if(_state == "Wizard_BonusStart")
            {
                CloseCharDialogue(true,"Wizard_BonusStart");

                // Round 1 starts here. Later rounds advance in onGridRunEnd after a round run-out.
                m_BonusRound++;
                m_BonusRoundAnim.ShowRound(m_BonusRound);
            }
            else if(_state == "Lion_ChangeShow")
            {
                CloseCharDialogue(true, "Lion_ChangeShow");
            }
            else if(_state == "Mouse_ChangeShow")
            {
                CloseCharDialogue(true, "Mouse_ChangeShow");
            }
            else if(_state == "Cat_L_SwordFirstShow")
            {
                CloseCharDialogue(true, "Cat_L_SwordFirstShow");

                // Starts the sword that the first-sword check held back, at the unchanged lion
                // sword index.
                StartSword_LionMouse_Anim("Sword_Lion", GameMain.GetInstance.m_GameData.GetBonusGameData_SwordLion(m_BonusSwordLionNum));
            }
            else if(_state == "Cat_M_SwordFirstShow")
            {
                CloseCharDialogue(true, "Cat_M_SwordFirstShow");

                StartSword_LionMouse_Anim("Sword_Mouse", GameMain.GetInstance.m_GameData.GetBonusGameData_SwordMouse(m_BonusSwordMouseNum));
            }
            else if(_state == "Wizard_MagicMax")
            {
                CloseCharDialogue(true, "Wizard_MagicMax");
                // The max-magic dialogue outside the cat scene returns to the cat scene, where the
                // "Change" branch starts the gold sword.
                StartChangeState("ChangeBG", Scene_Cat);
            }
            else if(_state == "Cat_GoldSword")
            {
                CloseCharDialogue(true, "Cat_GoldSword");
                // The gold sword needs the reverse grid to run in first; that run-in advances
                // m_BonusReverseNum.
                StartGridRun("Reverse_RunIn");
            }
        }

        /// <summary>
        /// 回合動畫結束觸發事件
        /// </summary>
        private void onRoundAnimEnd()
        {
            // Every round banner ends by running the next grid in, which advances m_BonusGridNum.
            StartGridRun("NewRound_RunIn");
        }
        #endregion
    }
}
