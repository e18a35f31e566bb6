/*
 * Runs the free game as a frame-counted state machine. OnUpdate is called from outside and
 * branches on the outer phase (intro, play, exit); during play it branches on the round sub-state,
 * with m_nTick and m_nStep counting frames and stages. Each round loads the next FreeGameMission
 * and restarts the 3x5 slot with its result. It may also drop a new animal box and moves running
 * animals one reel left until they escape, then pays the win and lets the male figure lock animals
 * or the female figure send them back and unlock them. The public Set... methods report animation
 * ends and flags, which the frame loop polls through shared FGCheckCommand counters. OnStart must
 * run before SetData, because SetAnimals initializes the objects that OnStart creates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game60.FreeGame
{
    /// <summary>
    /// All progress lives in fields rather than locals, so each state handler resumes on the next
    /// frame where the last one stopped; the three EscapeAnimalObj slots and the check counters are
    /// shared between the frame loop and the callbacks.
    /// </summary>
    public class FGGameFlow : MonoBehaviour
    {
        /// <summary>
        /// Outer phase read by OnUpdate. Idle does nothing, and IntoFG and ExitFG only count frames
        /// for timed effects. Moves between phases come from SetIntoFGEnd, CheckGameOver and
        /// SetExitFGEnd.
        /// </summary>
        public enum enumFGState
        {
            Idle,
            IntoFG,
            PlayGame,
            ExitFG
        }

        /// <summary>
        /// Sub-states in play order: ShowRoundAndStartSlot, optionally AppearNewAnimal, then
        /// SetAnimalAndStopSlot and ShowPrize, at most one of the male or female stages, then
        /// CheckGameOver, which either starts the next round or ends the game.
        /// </summary>
        public enum enumGameState
        {
            ShowRoundAndStartSlot,
            AppearNewAnimal,
            SetAnimalAndStopSlot,
            ShowPrize,
            SetAnimalByMale,
            SetAnimalByFemale,
            CheckGameOver
        }

        private enumFGState m_enumFGState = enumFGState.Idle;
        private enumGameState m_enumGameState = enumGameState.ShowRoundAndStartSlot;
        /// <summary>
        /// One-based round number; ShowRoundAndStartSlot raises it before reading
        /// m_allFreeGameMission[m_nRound - 1], so round 1 uses element 0.
        /// </summary>
        int m_nRound = 0;
        int m_nAppearAnimalCount = 0; // 次數超過3隻動物全部出來後，就不會在出現了
        /// <summary>
        /// Rises with m_nAppearAnimalCount and is cleared with it in Reset, so the two stay equal;
        /// the below-3 gate keeps this index at 0, 1 or 2 when it is used.
        /// </summary>
        int m_nAppearNewAnimalIndex = 0; // 每局會依序出新的動物，這毛球是紀錄出到哪一隻動物了

        /// <summary>
        /// Filled by SetData; its count is the number of rounds CheckGameOver lets the game run.
        /// </summary>
        private List<FreeGameMission> m_allFreeGameMission = null;
        private FreeGameMission m_CurrentFreeGameMission = null;
        private FGMediator m_FGMediator;

        /// <summary>
        /// One slot per animal, built in OnStart from the mediator's box and icon arrays; slot i is
        /// initialized at level i+1 by SetAnimals.
        /// </summary>
        private EscapeAnimalObj[] m_EscapeAnimalObjs = new EscapeAnimalObj[3];

        /// <summary>
        /// Durations in ticks passed to MoveX. Forward moves use m_nMoveForwardTickIndex, and
        /// back-to-box moves start at an index from GetMoveBackToBoxTickIndex and are clamped to
        /// the last entry.
        /// </summary>
        int[] m_nMoveTick = new int[] { 1, 2, 3, 4, 5, 6 };
        /// <summary>
        /// Index 3 gives 4 ticks for a one-reel step, and 4 + 7 = 11 ticks for the step off reel 0
        /// to the escape point.
        /// </summary>
        int m_nMoveForwardTickIndex = 3;
        
        /// <summary>
        /// Both values are overwritten from the two-entry arrays below each time a forward move
        /// begins.
        /// </summary>
        int m_nMoveForwardStepTick_FromBoxFirst = 10;
        int m_nMoveForwardStepTick_NotFromBoxFirst = 30;

        /// <summary>
        /// Entry 0 is used at normal speed and entry 1 when GetIsTurbo is true, so the delays 10
        /// and 30 become 5 and 15.
        /// </summary>
        int[] m_nMoveForwardStepTick_FromBoxFirst_TwoType = new int[2] { 10, 5 };
        int[] m_nMoveForwardStepTick_NotFromBoxFirst_TwoType = new int[2] { 30, 15 };


        int[] m_nDepths = { 20, 15, 10 };
        

        /// <summary>
        /// Each counter is Reset before a batch and given one AddTarget per started animation. The
        /// matching public callback feeds it AddComplete, and the flow polls IsTotalComplete.
        /// </summary>
        FGCheckCommand m_CheckAnimalMoveForward = new FGCheckCommand();
        FGCheckCommand m_CheckAppleDropEnd = new FGCheckCommand();
        FGCheckCommand m_CheckAnimalLockEnd = new FGCheckCommand();
        FGCheckCommand m_CheckAnimalShockEnd = new FGCheckCommand();
        FGCheckCommand m_CheckAnimalMoveBackEnd = new FGCheckCommand();
        FGCheckCommand m_CheckAnimalBackToBoxEnd = new FGCheckCommand();
        FGCheckCommand m_CheckAnimalUnlockEnd = new FGCheckCommand();

        /// <summary>
        /// Scratch lists rebuilt for each forward move: running animals still in the box for the
        /// first time, running animals back in the box after an apple, and running animals already
        /// on the reels.
        /// </summary>
        List<EscapeAnimalObj> m_TempMoveForwardAnimals_FromBoxFirst = new List<EscapeAnimalObj>();
        List<EscapeAnimalObj> m_TempMoveForwardAnimals_FromBoxNotFirst = new List<EscapeAnimalObj>();
        List<EscapeAnimalObj> m_TempMoveForwardAnimals_Common = new List<EscapeAnimalObj>();
        /// <summary>
        /// Running animals collected when the female apple stage starts; this list sets the order
        /// of the apple drops and of the return to the box.
        /// </summary>
        List<EscapeAnimalObj> m_TempBackToBoxAnimals = new List<EscapeAnimalObj>();

        int tempMoveBackToBoxTickIndex;

        /// <summary>
        /// ShowPrize sets this to 30 or 45 before it is read, so this starting value is always
        /// replaced.
        /// </summary>
        int m_waitTime = 15;

        int m_nTick = 0; // 第幾tick，全流程依靠tick
        int m_nStep = 0; // 第幾點，全流程依靠tick

        int m_nFemaleStep = 0; // 母女點，轉動物用，控制表演層tick要停幾tick，美術動畫
        int m_nFemaleTick = 0; // 母女tick 轉動物用，控制表演層tick要停幾tick，美術動畫
        int m_nMoveForwardStep = 0; //左移step的tick  
        /// <summary>
        /// Counts ticks inside the current forward-move sub-step and is compared with the two
        /// delays above.
        /// </summary>
        int m_nMoveForwardStepTick = 0;

        int tempDepth;
        public FGGameFlow()
        {
        }

        /// <summary>
        /// Null until the first round starts; after that it keeps the mission of the latest round.
        /// </summary>
        public FreeGameMission GetCurrentFreeGameMission()
        {
            return m_CurrentFreeGameMission;
        }

        /// <summary>
        /// Picks the starting m_nMoveTick index for the first animal in the back-to-box order,
        /// which is the one on the highest reel. Reels 3 and 4 give index 2 (3 ticks) and reels 0
        /// to 2 give index 3 (4 ticks). Any other reel leaves the field unchanged, so the previous
        /// result comes back.
        /// </summary>
        private int GetMoveBackToBoxTickIndex(int fromReel)
        {
            switch (fromReel)
            {
                case 3:
                case 4:
                    tempMoveBackToBoxTickIndex = 2;
                    break;

                case 2:
                case 1:
                case 0:
                    tempMoveBackToBoxTickIndex = 3;
                    break;
            }

            return tempMoveBackToBoxTickIndex;
        }

        /// <summary>
        /// Up maps to 20, Mid to 15 and Down to 10 through m_nDepths; a value outside the enum
        /// yields 0.
        /// </summary>
        public int GetDepth(DepthType depthType)
        {
            tempDepth = 0;
            switch (depthType)
            {
                case DepthType.Up:
                    tempDepth = m_nDepths[0];
                    break;
                case DepthType.Mid:
                    tempDepth = m_nDepths[1];
                    break;
                case DepthType.Down:
                    tempDepth = m_nDepths[2];
                    break;
            }
            return tempDepth;
        }

        float tempPosX;
        /// <summary>
        /// Local x of a reel: reel 5 (set while in the box) and reel 4 (set on leaving it) both sit
        /// at 0. Each reel further left is 129 or 130 lower, down to -518 at reel 0, and -1, the
        /// escape point, is -753. Other values give 0.
        /// </summary>
        private float GetPosX(int reel)
        {
            tempPosX = 0f;
            switch (reel)
            {
                case 5:
                case 4:
                    tempPosX = 0;
                    break;
                case 3:
                    tempPosX = -129;
                    break;
                case 2:
                    tempPosX = -258;
                    break;
                case 1:
                    tempPosX = -388;
                    break;
                case 0:
                    tempPosX = -518;
                    break;
                case -1:
                    tempPosX = -753;
                    break;
            }
            return tempPosX;
        }

        /// <summary>
        /// Fetches the mediator from Game60Main.instance and pairs box and icon animals 0 to 2, so
        /// the mediator's arrays need at least three entries. Every later method indexes these
        /// objects.
        /// </summary>
        public void OnStart()
        {
            m_FGMediator = Game60Main.instance.m_FreeGameMgr.m_FGMediator;

            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
            {
                m_EscapeAnimalObjs[i] = new EscapeAnimalObj(m_FGMediator.m_FGBoxAnimal[i], m_FGMediator.m_FGIconAnimal[i]);
            }
        }
        public TestFreeGame testFreeGame;
        public List<TestFreeGame.RoundData> testRoundDatas;
        /// <summary>
        /// Builds one mission per round from raw round data with the free-game icon mode list and
        /// computes its line scores; the order of roundDatas becomes the round order.
        /// </summary>
        public void SetData(List<int> animals, List<TestFreeGame.RoundData> roundDatas)
        {
            testRoundDatas = roundDatas;

            var listFFGameMission = new List<FreeGameMission>();
            for (int i = 0; i < roundDatas.Count; i++)
            {
                FreeGameMission temp = new FreeGameMission();
                temp.SetFreeGameResultData(roundDatas[i].m_Datas, Game60Main.instance.m_listIconModeFG, 100);
                temp.SetLineScore();
                listFFGameMission.Add(temp);
            }

            m_allFreeGameMission = listFFGameMission;
            SetAnimals(animals);
        }
        /// <summary>
        /// Must be assigned before play, since the slot machine, lines, score, particles and
        /// free-game manager are all reached through it.
        /// </summary>
        public Game60Root m_game60Root;
        
        /// <summary>
        /// Uses the given list directly, so round n reads allFreeGameMission[n - 1]; animals needs
        /// at least three entries.
        /// </summary>
        public void SetData(List<int> animals, List<FreeGameMission> allFreeGameMission)
        {
            m_allFreeGameMission = allFreeGameMission;
            SetAnimals(animals);
        }

        /// <summary>
        /// Cleared when ShowPrize starts the line effects and set from outside through
        /// SetAllLineAniFinish; step 2 of ShowPrize cannot finish until it is true.
        /// </summary>
        bool m_bLineAni3X5Finish = false;
        public void SetAllLineAniFinish()
        {
            m_bLineAni3X5Finish = true;
        }

        public enum DepthType
        {
            Up,
            Mid,
            Down
        }

        /// <summary>
        /// Clears only m_nTick, so m_nStep keeps its value until SetGameState runs.
        /// </summary>
        public void SetFGState(enumFGState state)
        {
            m_enumFGState = state;
            m_nTick = 0;
        }

        /// <summary>
        /// Every sub-state starts at tick 0 and step 0, which lets the handlers that test m_nTick
        /// == 0 run their setup exactly once.
        /// </summary>
        void SetGameState(enumGameState state)
        {
            m_enumGameState = state;
            m_nTick = 0;
            m_nStep = 0;
        }

        // 進盒子動畫
        public void SetIntoFGStart()
        {
            // Only starts the entry effects; the switch to PlayGame waits for SetIntoFGEnd.
            SoundManager.GetInstance.PlayOnce(SoundId.SFX_FREEGAMEINITIAL);
            m_FGMediator.m_Background.Play(Background.enumAniType.IntoFG);
            m_FGMediator.m_Car.Play(Car.enumAniType.IntoFGStartCar);
        }

        // 盤面上方關起來，說FG中不會有瞭望塔
        public void SetSlot3x3Close(bool isClose)
        {
            m_game60Root.m_game60Main.Slot3X3FrameAlphaAniClose(isClose);
        }

        public void SetIntoFGStopCar()
        {
            m_FGMediator.m_Car.Play(Car.enumAniType.IntoFGStopCar);
        }

        // 進fg流程結束
        public void SetIntoFGEnd()
        {
            // SetFGState clears the tick, and SetGameState clears it again along with the step, so
            // the first round begins at tick 0.
            SetFGState(enumFGState.PlayGame);

            SetGameState(enumGameState.ShowRoundAndStartSlot);
        }

        bool m_bIsBoxDrop = false;
        /// <summary>
        /// AppearNewAnimal clears this flag when it drops a box and waits for it in step 1.
        /// </summary>
        public void SetBoxDropOnGround()
        {
            m_bIsBoxDrop = true;
        }
        // 盒子掉下來與Bg產生碰撞
        public void SetBoxDropCollideFlag()
        {
            // Plays only the background reaction; the round waits for SetBoxDropOnGround, not for
            // this call.
            m_FGMediator.m_Background.Play(Background.enumAniType.BoxDropInFG);
        }

        /// <summary>
        /// Shared scratch values for MoveX calls (start x, end x, reel), used both by the forward
        /// move and by the return to the box.
        /// </summary>
        float fromX;
        float toX;
        int reel;

        /// <summary>
        /// Called when an animal leaves its box: it moves to reel 4 and its icon appears running
        /// with the wild effect reset. This adds one completion to the forward batch, which added a
        /// target when the box run was played.
        /// </summary>
        public void SetAnimalRunAwayFromBox(int animalIndex)
        {
            m_EscapeAnimalObjs[animalIndex].m_nReel = 4;
            m_EscapeAnimalObjs[animalIndex].m_IconAnimal.Show();
            m_EscapeAnimalObjs[animalIndex].m_IconAnimal.PlayAnimal(FGIconAnimal.enumAnimalAniType.Run);
            m_EscapeAnimalObjs[animalIndex].m_IconAnimal.PlayWild(FGIconAnimal.enumWildAniType.Init);
            m_CheckAnimalMoveForward.AddComplete();

        }

        /// <summary>
        /// MoveX completion for a one-reel step. An animal stepping to reel -1 was marked
        /// RunAwaySuccess before the move, so its icon is hidden here.
        /// </summary>
        public void SetAnimalMoveForwardEnd(int animalIndex)
        {
            if (m_EscapeAnimalObjs[animalIndex].m_AnimalState == EscapeAnimalObj.AnimalState.RunAwaySuccess)
                m_EscapeAnimalObjs[animalIndex].m_IconAnimal.Hide();

            m_CheckAnimalMoveForward.AddComplete();
        }
        
        // 蘋果落下為終點
        public void SetAppleDropEnd()
        {
            // Every dropped apple counts once and then tries to start the return to the box, which
            // waits until apples and shocks are all done.
            m_CheckAppleDropEnd.AddComplete();
            CheckPlayAnimalMoveBackToBox();
        }

        // 上鎖動畫結束
        public void SetAnimalLockEnd()
        {
            m_CheckAnimalLockEnd.AddComplete();
        }

        // 被蘋果砸到受驚嚇動畫終點
        public void SetAnimalShockEnd()
        {
            // Shock ends also try to start the return, so whichever batch finishes last starts it.
            m_CheckAnimalShockEnd.AddComplete();
            CheckPlayAnimalMoveBackToBox();
        }

        /// <summary>
        /// MoveX completion for the return move: an animal that is still Running and marked reel 5
        /// hides its icon and plays the box's AnimalBack animation.
        /// </summary>
        public void SetAnimalMoveBackEnd(int animalIndex)
        {
            if (m_EscapeAnimalObjs[animalIndex].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
                if (m_EscapeAnimalObjs[animalIndex].m_nReel == 5)
                {
                    m_EscapeAnimalObjs[animalIndex].m_IconAnimal.Hide();
                    m_EscapeAnimalObjs[animalIndex].m_BoxAnimal.Play(FGBoxAnimal.enumAniType.AnimalBack);
                }

            m_CheckAnimalMoveBackEnd.AddComplete();
        }

        // 回到盒子動畫終點
        public void SetAnimalBackToBoxEnd()
        {
            m_CheckAnimalBackToBoxEnd.AddComplete();
        }

        // 解鎖動畫結終
        public void SetAnimalUnlockEnd()
        {
            // SetAnimalByFemale waits until every unlock has reported here.
            m_CheckAnimalUnlockEnd.AddComplete();
        }

        // 播放動物跑步、鑰匙
        public void SetPlayLeaveSound()
        {
            SoundManager.GetInstance.PlayOnce(SoundId.SFX_FREEGAMEUTSIDE);
        }

        public void SetExitFGStart()
        {
            m_FGMediator.m_Background.Play(Background.enumAniType.ExitFG);
        }

        public void SetIntoNGCloseEffect()
        {
            // Turning the mask off also puts all animal icons back at Up depth (20).
            m_FGMediator.m_FGGameOver.PlayFadeOut();
            SetMask(false);
        }

        // 切換為Normal局的，沒FG狀況的盤面
        public void SetChangeNormalIcon()
        {
            // Restores the normal board and hides all three animal icons, whatever their state.
            m_game60Root.m_game60Main.FGChangeNormalSetIcon();

            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
            {
                m_EscapeAnimalObjs[i].m_IconAnimal.Hide();
            }
        }

        public void SetExitFGStopCar()
        {
            m_FGMediator.m_Car.Play(Car.enumAniType.ExitFGStopCar);
        }

        public void SetExitFGEnd()
        {
            // Idle makes OnUpdate do nothing. The main game then finishes the free game, and the
            // FG widget shown by UpdateIntoFG is hidden.
            SetFGState(enumFGState.Idle);
            m_game60Root.m_game60Main.FreeGameEnd();
            m_FGMediator.m_WidgetFGIcon.alpha = 0;
        }

        /// <summary>
        /// Each handler advances m_nTick itself, so one call is one tick of the whole flow.
        /// </summary>
        public void OnUpdate()
        {
            switch (m_enumFGState)
            {
                case enumFGState.Idle:
                    break;
                case enumFGState.IntoFG:
                    UpdateIntoFG();
                    break;
                case enumFGState.PlayGame:
                    UpdatePlayGame();
                    break;
                case enumFGState.ExitFG:
                    UpdateExitFG();
                    break;
            }
        }

        /// <summary>
        /// Scratch fields reused across frames. backToBoxAnimalIndex carries the next apple target
        /// from one tick to the next.
        /// </summary>
        bool bPlayMaleTakeLock_AnimalLock;
        bool bPlayFemaleApple_AnimalBack;
        bool bPlayFemaleKey_AnimalUnlock;
        int checkRunAwayOrLockAnimalCount;
        int backToBoxAnimalIndex;
        int moveTickIndex;
        int preMoveFromReel;
        bool bAppearNewAnimal;
        int runningAnimalCount;
        int readyRunAwayAnimalCount;
        private void UpdateIntoFG()
        {
            // The first IntoFG frame shows the FG widget, clears the counters, hides every animal
            // and starts the title. Later frames only count until SetIntoFGEnd switches to
            // PlayGame.
            if (m_nTick == 0)
            {
                m_FGMediator.m_WidgetFGIcon.alpha = 1;
                Reset();

                SoundManager.GetInstance.PlayOnce(SoundId.SFX_FREEGAMESTART);
                m_FGMediator.m_FGTitle.Play();
            }

            m_nTick++;
        }

        private void UpdatePlayGame()
        {
            switch (m_enumGameState)
            {
                case enumGameState.ShowRoundAndStartSlot:
                    // Tick 0 advances the round, loads its mission, shows the round number and
                    // restarts the slot with that mission's result.
                    if (m_nTick == 0)
                    {
                        m_nRound++;
                        // Needs at least m_nRound missions. CheckGameOver only loops back here
                        // when m_nRound + 1 still fits the list.
                        m_CurrentFreeGameMission = m_allFreeGameMission[m_nRound - 1];

                        SoundManager.GetInstance.PlayOnce(SoundId.SFX_FGCOUNTONE);
                        m_FGMediator.m_FGRound.Play(m_nRound);

                        SoundManager.GetInstance.PlayOnce(SoundId.SFX_ROBEXPLOD);
                        m_game60Root.m_game60Main.m_slotMachine3X5.Reset();
                        m_game60Root.m_game60Main.m_slotMachine3X5.Play();
                        m_game60Root.m_game60Main.m_slotMachine3X5.SetFreeGameResult();
                    }
                    else if (m_nTick == 30)
                    {
                        // 是不是要新動物出現
                        bAppearNewAnimal = false;
                        // At tick 30 a new box drops only while fewer than three have appeared and
                        // no running animal is past the far end. For example, one Running animal
                        // on reel 0 gives 1 running and 1 ready, so a box drops; one on reel 2
                        // gives 1 and 0, so none drops.
                        if (m_nAppearAnimalCount < 3) // 次數超過3隻動物全部出來後，就不會在出現了
                        {
                            runningAnimalCount = 0;
                            readyRunAwayAnimalCount = 0;
                            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
                            {
                                if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
                                {
                                    runningAnimalCount++;
                                    // 出現時，三隻動物會在遠的那一端等待
                                    if (m_EscapeAnimalObjs[i].m_nReel == 0)
                                        readyRunAwayAnimalCount++;
                                }
                            }
                            // 結束奔跑的牠不算，畫面上只會有盤面中與遠端的牠
                            // 等待準備出現的不算
                            if (runningAnimalCount <= 0 || runningAnimalCount == readyRunAwayAnimalCount)
                                bAppearNewAnimal = true;
                        }
                        else
                            bAppearNewAnimal = false;


                        // Both targets start at tick 0, so the break below that skips the
                        // increment changes nothing.
                        if (bAppearNewAnimal)
                            SetGameState(enumGameState.AppearNewAnimal);
                        else
                            SetGameState(enumGameState.SetAnimalAndStopSlot);
                        break;
                    }
                    m_nTick++;
                    break;
                case enumGameState.AppearNewAnimal:
                    if (m_nStep == 0)
                    {
                        if (m_nTick == 0)
                        {
                            // Animals drop in index order. Each is marked Running on reel 5 before
                            // its box shows, so the next forward move treats it as a box animal.
                            m_EscapeAnimalObjs[m_nAppearNewAnimalIndex].m_AnimalState = EscapeAnimalObj.AnimalState.Running;
                            m_EscapeAnimalObjs[m_nAppearNewAnimalIndex].m_nReel = 5;

                            // Cleared before the drop so that step 1 waits for this box's landing.
                            m_bIsBoxDrop = false;

                            SoundManager.GetInstance.PlayOnce(SoundId.SFX_FREEGAMEBOXDROP);
                            m_EscapeAnimalObjs[m_nAppearNewAnimalIndex].m_BoxAnimal.Show();
                            m_EscapeAnimalObjs[m_nAppearNewAnimalIndex].m_BoxAnimal.Play(FGBoxAnimal.enumAniType.BoxDrop);
                            
                            // Once these reach 3, no more boxes drop and CheckGameOver starts
                            // counting finished animals.
                            m_nAppearAnimalCount++;
                            m_nAppearNewAnimalIndex++;
                            
                            m_nStep = 1;
                            m_nTick = 0;
                        }
                        else
                            m_nTick++;
                    }
                    else if (m_nStep == 1)
                    {
                        // Waits here until SetBoxDropOnGround is called.
                        if (m_bIsBoxDrop)
                            SetGameState(enumGameState.SetAnimalAndStopSlot);
                    }
                    break;
                case enumGameState.SetAnimalAndStopSlot:
                    if (m_nStep == 0)
                    {
                        // After the stop request, the forward move begins at sub-step 0 on the
                        // next tick.
                        m_game60Root.m_game60Main.m_slotMachine3X5.PrepareStop();

                        m_nStep = 1;
                        m_nTick = 0;

                        m_nMoveForwardStep = 0;
                    }
                    else if (m_nStep == 1)
                    {
                        if (m_nMoveForwardStep == 0)
                        {
                            m_CheckAnimalMoveForward.Reset();

                            m_TempMoveForwardAnimals_FromBoxFirst.Clear();
                            m_TempMoveForwardAnimals_FromBoxNotFirst.Clear();
                            m_TempMoveForwardAnimals_Common.Clear();

                            // The delays are picked each round, so a turbo change takes effect at
                            // the next forward move.
                            if (m_game60Root.m_game60Main.GetIsTurbo())
                            {
                                m_nMoveForwardStepTick_FromBoxFirst = m_nMoveForwardStepTick_FromBoxFirst_TwoType[1];
                                m_nMoveForwardStepTick_NotFromBoxFirst = m_nMoveForwardStepTick_NotFromBoxFirst_TwoType[1];
                            }
                            else
                            {
                                m_nMoveForwardStepTick_FromBoxFirst = m_nMoveForwardStepTick_FromBoxFirst_TwoType[0];
                                m_nMoveForwardStepTick_NotFromBoxFirst = m_nMoveForwardStepTick_NotFromBoxFirst_TwoType[0];
                            }

                            // Each running animal goes into exactly one list. Reel 5 with
                            // IsAppearFirst goes to the first list and has the flag cleared, so it
                            // is first only once. Reel 5 without the flag is a returned animal,
                            // and any other reel means on the board. Animals that are not Running
                            // are skipped.
                            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
                            {
                                if (m_EscapeAnimalObjs[i].IsAppearFirst)
                                {
                                    if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
                                        if (m_EscapeAnimalObjs[i].m_nReel == 5)
                                        {
                                            m_TempMoveForwardAnimals_FromBoxFirst.Add(m_EscapeAnimalObjs[i]);
                                            m_EscapeAnimalObjs[i].IsAppearFirst = false;
                                            continue;
                                        }
                                }
                                else
                                {
                                    if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
                                        if (m_EscapeAnimalObjs[i].m_nReel == 5)
                                        {
                                            m_TempMoveForwardAnimals_FromBoxNotFirst.Add(m_EscapeAnimalObjs[i]);
                                            continue;
                                        }
                                }

                                if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
                                    m_TempMoveForwardAnimals_Common.Add(m_EscapeAnimalObjs[i]);
                            }

                            // Without a first-time box animal, sub-step 1 is skipped and sub-step
                            // 2 counts from 0.
                            if (m_TempMoveForwardAnimals_FromBoxFirst.Count > 0) // 從盒子出來的要先跑
                            {
                                m_nMoveForwardStep = 1;
                                m_nMoveForwardStepTick = 0;
                            }
                            else if (m_TempMoveForwardAnimals_FromBoxNotFirst.Count > 0 || m_TempMoveForwardAnimals_Common.Count > 0)
                            {
                                m_nMoveForwardStep = 2;
                                m_nMoveForwardStepTick = 0;
                            }
                        }
                        else if (m_nMoveForwardStep == 1)
                        {
                            // Fires when the counter equals the delay, so with delay 10 the box
                            // animals run on the eleventh tick. Each run adds a target, which
                            // SetAnimalRunAwayFromBox later completes.
                            if (m_nMoveForwardStepTick == m_nMoveForwardStepTick_FromBoxFirst)
                            {
                                for (int i = 0; i < m_TempMoveForwardAnimals_FromBoxFirst.Count; i++)
                                {
                                    SoundManager.GetInstance.PlayOnce(SoundId.SFX_FREEGAMEBOXRUN);
                                    m_TempMoveForwardAnimals_FromBoxFirst[i].m_BoxAnimal.Play(FGBoxAnimal.enumAniType.AnimalRun);
                                    m_CheckAnimalMoveForward.AddTarget();
                                }

                                if (m_TempMoveForwardAnimals_FromBoxNotFirst.Count > 0 || m_TempMoveForwardAnimals_Common.Count > 0)
                                {
                                    m_nMoveForwardStep = 2;
                                    // Carrying the count over makes sub-step 2 wait only the
                                    // difference: 30 - 10 = 20 ticks normally, or 15 - 5 = 10 in
                                    // turbo.
                                    m_nMoveForwardStepTick = m_nMoveForwardStepTick_FromBoxFirst;
                                }
                                else
                                {
                                    m_nStep = 2;
                                    m_nMoveForwardStepTick = 0;
                                }
                            }
                            else
                                m_nMoveForwardStepTick++;
                        }
                        else if (m_nMoveForwardStep == 2)
                        {
                            // Second wave: returned box animals run out, and every on-board animal
                            // moves one reel left on the same tick.
                            if (m_nMoveForwardStepTick == m_nMoveForwardStepTick_NotFromBoxFirst)
                            {
                                for (int i = 0; i < m_TempMoveForwardAnimals_FromBoxNotFirst.Count; i++)
                                {
                                    m_TempMoveForwardAnimals_FromBoxNotFirst[i].m_BoxAnimal.Play(FGBoxAnimal.enumAniType.AnimalRun);
                                    m_CheckAnimalMoveForward.AddTarget();
                                }
                                
                                // The run sound plays once per wave, even when no on-board animal
                                // moves.
                                SoundManager.GetInstance.PlayOnce(SoundId.SFX_FREEGAME3X5RUN);
                                for (int i = 0; i < m_TempMoveForwardAnimals_Common.Count; i++)
                                {
                                    // Example: an animal on reel 2 moves from -258 to -388 and is
                                    // stored as reel 1; one on reel 0 goes from -518 to -753 and
                                    // becomes reel -1.
                                    reel = m_TempMoveForwardAnimals_Common[i].m_nReel;
                                    fromX = GetPosX(reel);
                                    reel--;
                                    toX = GetPosX(reel);
                                    m_TempMoveForwardAnimals_Common[i].m_nReel = reel;

                                    // Reel -1 means escaped. The state changes before the move so
                                    // that SetAnimalMoveForwardEnd hides the icon, and this last
                                    // step is 7 ticks longer.
                                    if (m_TempMoveForwardAnimals_Common[i].m_nReel == -1)
                                    {
                                        m_TempMoveForwardAnimals_Common[i].m_IconAnimal.PlaySmoke();
                                        m_TempMoveForwardAnimals_Common[i].m_AnimalState = EscapeAnimalObj.AnimalState.RunAwaySuccess;
                                        m_TempMoveForwardAnimals_Common[i].m_IconAnimal.MoveX(fromX, toX, m_nMoveTick[m_nMoveForwardTickIndex] + 7, SetAnimalMoveForwardEnd);
                                    }
                                    else
                                    {
                                        m_TempMoveForwardAnimals_Common[i].m_IconAnimal.MoveX(fromX, toX, m_nMoveTick[m_nMoveForwardTickIndex], SetAnimalMoveForwardEnd);
                                    }
                                    m_CheckAnimalMoveForward.AddTarget();
                                }

                                m_nStep = 2;
                                m_nMoveForwardStepTick = 0;
                            }
                            else
                                m_nMoveForwardStepTick++;
                        }
                    }
                    else if (m_nStep == 2)
                    {
                        // Waits for every box run and reel step in this batch before paying out.
                        if (m_CheckAnimalMoveForward.IsTotalComplete())
                            SetGameState(enumGameState.ShowPrize);
                    }
                    break;
                case enumGameState.ShowPrize:
                    if (m_nStep == 0)
                    {
                        // A zero or negative win skips the mask, line effects and score, and waits
                        // 20 ticks in step 5 before step 6.
                        if (m_CurrentFreeGameMission.m_lFGWinMoney <= 0)
                        {
                            m_nStep = 5;
                            m_nTick = 0;
                        }
                        else
                        {
                            m_nStep = 1;
                            m_nTick = 0;
                        }
                    }
                    else if (m_nStep == 1)
                    {
                        // After 30 ticks the FG mask goes on, then the line effects start in step
                        // 2.
                        if (m_nTick == 30)
                        {
                            SetMask(true);

                            m_nStep = 2;
                            m_nTick = 0;
                        }
                        else
                            m_nTick++;
                    }
                    else if (m_nStep == 2)
                    {
                        if (m_nTick == 0)
                        {
                            // Cleared first, so only a SetAllLineAniFinish call made for this
                            // round lets step 2 finish.
                            m_bLineAni3X5Finish = false;

                            m_game60Root.m_game60Main.m_LinesMgr3X5.SetLineActive(m_CurrentFreeGameMission.GetAllLineIndex(), true);

                            List<FGLineData> listLineData = m_CurrentFreeGameMission.GetAllLineData();
                            int lineCount = listLineData.Count;
                            FGLineData tempLineData = null;
                            for (int i = 0; i < lineCount; i++)
                            {
                                tempLineData = listLineData[i];

                                m_game60Root.m_game60Main.IconEffectPlay3X5(tempLineData.m_iLineIndex, tempLineData.m_listIconPosIndex.Count, true);
                            }

                            // Fewer than 10 winning lines wait 30 ticks before the score appears;
                            // 10 or more wait 45.
                            if (lineCount < 10)
                                m_waitTime = 30;
                            else
                                m_waitTime = 45;
                        }
                        else if (m_nTick == m_waitTime)
                        {
                            m_game60Root.m_game60Main.m_Score.SetScore(m_CurrentFreeGameMission.GetWinMoney(), 0);
                            m_game60Root.m_game60Main.m_ParticleEffect.PlayParticle(m_CurrentFreeGameMission.GetWinMoney());
                            SoundManager.GetInstance.PlayOnce(SoundId.SFX_SCORE);
                            m_game60Root.m_game60Main.m_Score.StartShow(false);
                        }
                        else if (m_nTick >= m_waitTime + 60 && m_bLineAni3X5Finish && m_game60Root.m_game60Main.m_Score.IsRunOver_Add())
                        {
                            // Leaves step 2 when three things hold: at least 60 ticks have passed
                            // since the score appeared (tick 90 or 105), the line animations have
                            // reported finishing, and the score count-up is over.
                            SoundManager.GetInstance.SetBackMusicVolume(1f);
                            m_game60Root.m_game60Main.m_Score.SetScoreMove();

                            m_nStep = 3;
                            m_nTick = 0;
                            // The break skips the increment below, because the step and tick were
                            // just reset.
                            break;
                        }
                        m_nTick++;
                    }
                    else if (m_nStep == 3)
                    {
                        // The score move gets a 10-tick lead before the particles fly to their
                        // target.
                        if (m_nTick == 10)
                        {
                            m_game60Root.m_game60Main.m_ParticleEffect.MoveToTarget();
                            m_nTick = 0;
                            m_nStep = 4;
                        }
                        else
                            m_nTick++;
                    }
                    else if (m_nStep == 4)
                    {
                        if (m_game60Root.m_game60Main.m_Score.IsRunOver_Move())
                        {
                            // The win is added to the total only after the score move ends; then
                            // the score and particles are cleared.
                            m_game60Root.m_game60Main.AddTotalScore((int)m_CurrentFreeGameMission.m_lFGWinMoney);
                            m_game60Root.m_game60Main.m_ParticleEffect.Reset();
                            m_game60Root.m_game60Main.m_Score.Reset();

                            m_nStep = 6;
                            m_nTick = 0;
                        }
                    }
                    else if (m_nStep == 5)
                    {
                        // No-win path: wait 20 ticks, then join the common 15-tick pause in step
                        // 6.
                        if (m_nTick == 20)
                        {
                            m_nStep = 6;
                            m_nTick = 0;
                        }
                        else
                            m_nTick++;
                    }
                    else if (m_nStep == 6)
                    {
                        // Male is checked first, so a mission flagged male and female runs only
                        // the male stage; with neither flag the round goes to CheckGameOver.
                        if (m_nTick == 15)
                        {
                            // 找出跳轉到哪個Object
                            if (m_CurrentFreeGameMission.m_bIsMale)
                                SetGameState(enumGameState.SetAnimalByMale);
                            else if (m_CurrentFreeGameMission.m_bIsFemale)
                                SetGameState(enumGameState.SetAnimalByFemale);
                            else
                                SetGameState(enumGameState.CheckGameOver);
                        }
                        else
                            m_nTick++;
                    }
                    break;
                case enumGameState.SetAnimalByMale:
                    if (m_nStep == 0)
                    {
                        if (m_nTick == 0)
                        {
                            // With no Running animal the male has nothing to lock, and the round
                            // goes straight to CheckGameOver.
                            bPlayMaleTakeLock_AnimalLock = false;
                            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
                            {
                                // 無論叼走幾隻，都會上鎖
                                if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
                                    bPlayMaleTakeLock_AnimalLock = true;
                            }
                            if (bPlayMaleTakeLock_AnimalLock)
                            {
                                m_nStep = 1;
                                m_nTick = 0;
                            }
                            else
                                SetGameState(enumGameState.CheckGameOver);
                        }
                        else
                            m_nTick++;
                    }
                    else if (m_nStep == 1)
                    {
                        // Runs once: places the male at the level for the mission's row and starts
                        // it, masks the board and clears line effects, then unmasks only the
                        // running animals at Down depth.
                        int row = m_CurrentFreeGameMission.m_nMaleRow;
                        FreeGameMgr.enumLevel level = m_game60Root.m_game60Main.m_FreeGameMgr.ChengeRowToLevel(row);
                        m_game60Root.m_game60Main.m_FreeGameMgr.m_FGMediator.m_FGIconMale.SetPos(level);

                        SoundManager.GetInstance.PlayOnce(SoundId.SFX_FREEGAMEGREENWING);
                        m_FGMediator.m_FGIconMale.Play();
                        SetMask(true);
                        ResetIconAndLineEffect();

                        for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
                        {
                            if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
                            {
                                m_EscapeAnimalObjs[i].m_IconAnimal.SetMask(false);
                                m_EscapeAnimalObjs[i].m_IconAnimal.SetDepth(GetDepth(DepthType.Down));
                            }
                        }

                        m_nStep = 2;
                    }
                    else if (m_nStep == 2)
                    {
                        // When the male raises IsTakeOutLock, every Running animal becomes Locked,
                        // which keeps it out of later forward moves; each lock adds a target for
                        // SetAnimalLockEnd.
                        if (m_FGMediator.m_FGIconMale.IsTakeOutLock)
                        {
                            m_CheckAnimalLockEnd.Reset();

                            SoundManager.GetInstance.PlayOnce(SoundId.SFX_PADLOCKRAP);
                            
                            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
                            {
                                if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
                                {
                                    m_EscapeAnimalObjs[i].m_AnimalState = EscapeAnimalObj.AnimalState.Lock;
                                    m_EscapeAnimalObjs[i].m_IconAnimal.PlayAnimal(FGIconAnimal.enumAnimalAniType.Lock);
                                    m_CheckAnimalLockEnd.AddTarget();
                                }
                            }

                            m_nStep = 3;
                        }
                    }
                    else if (m_nStep == 3)
                    {
                        if (m_CheckAnimalLockEnd.IsTotalComplete())
                            SetGameState(enumGameState.CheckGameOver);
                    }
                    break;
                case enumGameState.SetAnimalByFemale:
                    if (m_nStep == 0)
                    {
                        // Records which female actions apply: Running animals get an apple and go
                        // back to the box, and Locked ones get the key. The list is built before
                        // the unlock, so animals freed by the key this round keep their reel.
                        if (m_nTick == 0)
                        {
                            bPlayFemaleApple_AnimalBack = false;
                            bPlayFemaleKey_AnimalUnlock = false;

                            m_TempBackToBoxAnimals.Clear();

                            int row = m_CurrentFreeGameMission.m_nFemaleRow;
                            FreeGameMgr.enumLevel level = m_game60Root.m_game60Main.m_FreeGameMgr.ChengeRowToLevel(row);
                            m_game60Root.m_game60Main.m_FreeGameMgr.m_FGMediator.m_FGIconFemale.SetPos(level);
                            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
                            {
                                if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
                                {
                                    bPlayFemaleApple_AnimalBack = true;
                                    m_TempBackToBoxAnimals.Add(m_EscapeAnimalObjs[i]);
                                }

                                if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Lock)
                                    bPlayFemaleKey_AnimalUnlock = true;
                            }

                            // The apple stage comes before the key stage; with neither, step 3
                            // follows directly.
                            if (bPlayFemaleApple_AnimalBack)
                            {
                                m_nStep = 1;
                                m_nFemaleStep = 0;
                            }
                            else if (bPlayFemaleKey_AnimalUnlock)
                            {
                                m_nStep = 2;
                                m_nFemaleStep = 0;
                            }
                            else
                                m_nStep = 3;
                        }
                    }
                    else if (m_nStep == 1)
                    {
                        // Female sub-step 0 starts the apple throw, masks the board and unmasks
                        // the animals involved.
                        if (m_nFemaleStep == 0)
                        {
                            SoundManager.GetInstance.PlayOnce(SoundId.SFX_FREEGAMEREDFACE);
                            m_FGMediator.m_FGIconFemale.Play(FGIconFemale.enumAniType.Apple);
                            SetMask(true);
                            ResetIconAndLineEffect();

                            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
                            {
                                if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running || m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Lock)
                                {
                                    m_EscapeAnimalObjs[i].m_IconAnimal.SetMask(false);
                                    m_EscapeAnimalObjs[i].m_IconAnimal.SetDepth(GetDepth(DepthType.Down));
                                }
                            }

                            m_nFemaleStep = 1;
                            m_nFemaleTick = 0;
                        }
                        else if (m_nFemaleStep == 1)
                        {
                            // After IsThrowTheApple, apples fall 4 ticks apart, starting at the
                            // end of the list. With two Running animals A and B, tick 0 drops on
                            // B's box and tick 4 on A's; the index then reaches -1 and sub-step 2
                            // starts. A third animal adds a drop at tick 8.
                            if (m_FGMediator.m_FGIconFemale.IsThrowTheApple)
                            {
                                if (m_nFemaleTick == 0)
                                {
                                    // Both counters are reset before any target is added, so the
                                    // callbacks that call CheckPlayAnimalMoveBackToBox only see
                                    // this throw.
                                    m_CheckAnimalShockEnd.Reset();
                                    m_CheckAppleDropEnd.Reset();

                                    backToBoxAnimalIndex = m_TempBackToBoxAnimals.Count - 1;
                                    
                                    SoundManager.GetInstance.PlayOnce(SoundId.SFX_HIT);
                                    // Every running animal plays its shock at tick 0, together
                                    // with the first apple.
                                    for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
                                    {
                                        if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
                                        {
                                            m_EscapeAnimalObjs[i].m_IconAnimal.PlayAnimal(FGIconAnimal.enumAnimalAniType.Shock);
                                            m_CheckAnimalShockEnd.AddTarget();
                                        }
                                    }

                                    m_TempBackToBoxAnimals[backToBoxAnimalIndex].m_BoxAnimal.Play(FGBoxAnimal.enumAniType.AppleAppear);
                                    m_CheckAppleDropEnd.AddTarget();

                                    backToBoxAnimalIndex--;
                                    if (backToBoxAnimalIndex < 0)
                                    {
                                        m_nFemaleStep = 2;
                                        m_nFemaleTick = 0;
                                        // This break leaves the switch and skips the tick
                                        // increment after the last apple.
                                        break;
                                    }
                                }
                                else if (m_nFemaleTick == 4)
                                {
                                    m_TempBackToBoxAnimals[backToBoxAnimalIndex].m_BoxAnimal.Play(FGBoxAnimal.enumAniType.AppleAppear);
                                    m_CheckAppleDropEnd.AddTarget();

                                    backToBoxAnimalIndex--;
                                    if (backToBoxAnimalIndex < 0)
                                    {
                                        m_nFemaleStep = 2;
                                        m_nFemaleTick = 0;
                                        break;
                                    }
                                }
                                else if (m_nFemaleTick == 8)
                                {
                                    m_TempBackToBoxAnimals[backToBoxAnimalIndex].m_BoxAnimal.Play(FGBoxAnimal.enumAniType.AppleAppear);
                                    m_CheckAppleDropEnd.AddTarget();

                                    backToBoxAnimalIndex--;
                                    if (backToBoxAnimalIndex < 0)
                                    {
                                        m_nFemaleStep = 2;
                                        m_nFemaleTick = 0;
                                        break;
                                    }
                                }
                                
                                // Ticks only advance after the throw signal, so the 4-tick spacing
                                // counts from IsThrowTheApple.
                                m_nFemaleTick++;
                            }
                        }
                        else if (m_nFemaleStep == 2)
                        {
                            // The flow does not wait for apples to land here; step 3 checks the
                            // apple and shock counters.
                            if (bPlayFemaleKey_AnimalUnlock)
                            {
                                m_nStep = 2;
                                m_nFemaleStep = 0;
                            }
                            else
                            {
                                m_nStep = 3;
                                m_nFemaleStep = 0;
                            }
                        }
                    }
                    else if (m_nStep == 2)
                    {
                        // Key sub-step 0 starts the key animation and unmasks the locked and
                        // running animals.
                        if (m_nFemaleStep == 0)
                        {
                            SoundManager.GetInstance.PlayOnce(SoundId.SFX_FREEGAMEKEY);
                            m_FGMediator.m_FGIconFemale.Play(FGIconFemale.enumAniType.Key);
                            SetMask(true);
                            ResetIconAndLineEffect();

                            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
                            {
                                if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Lock
                                    || m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
                                {
                                    m_EscapeAnimalObjs[i].m_IconAnimal.SetMask(false);
                                    m_EscapeAnimalObjs[i].m_IconAnimal.SetDepth(GetDepth(DepthType.Down));
                                }
                            }

                            m_nFemaleStep = 1;
                        }
                        else if (m_nFemaleStep == 1)
                        {
                            // On IsTakeOutTheKey every Locked animal becomes Running again on its
                            // current reel and plays the unlock, with one target each.
                            if (m_FGMediator.m_FGIconFemale.IsTakeOutTheKey)
                            {
                                m_CheckAnimalUnlockEnd.Reset();

                                SoundManager.GetInstance.PlayOnce(SoundId.SFX_FREEGAMEKEYUNLOCK);
                                
                                for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
                                {
                                    if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Lock)
                                    {
                                        m_EscapeAnimalObjs[i].m_AnimalState = EscapeAnimalObj.AnimalState.Running;
                                        m_EscapeAnimalObjs[i].m_IconAnimal.PlayAnimal(FGIconAnimal.enumAnimalAniType.Unlock);
                                        m_CheckAnimalUnlockEnd.AddTarget();
                                    }
                                }
                                m_nFemaleStep = 2;
                            }
                        }
                        else if (m_nFemaleStep == 2)
                            if (m_CheckAnimalUnlockEnd.IsTotalComplete())
                            {
                                m_nStep = 3;
                                m_nFemaleStep = 0;
                            }
                    }
                    else if (m_nStep == 3)
                        if (m_CheckAnimalShockEnd.IsTotalComplete())
                            if (m_CheckAppleDropEnd.IsTotalComplete())
                                SetGameState(enumGameState.CheckGameOver);
                    // Step 3 ends the female stage once the shock and apple counters are complete;
                    // the return-to-box moves continue through their own callbacks.
                    break;
                case enumGameState.CheckGameOver:
                    // After 5 ticks, finished animals are counted, but only once all three have
                    // appeared. Locked or escaped animals count, and three of them end the free
                    // game.
                    if (m_nTick == 5)
                    {
                        checkRunAwayOrLockAnimalCount = 0;
                        if (m_nAppearAnimalCount >= 3)
                        {
                            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
                            {
                                if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Lock || m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.RunAwaySuccess)
                                    checkRunAwayOrLockAnimalCount++;
                            }
                        }

                        if (checkRunAwayOrLockAnimalCount == 3)
                        {
                            // Ending with a round count that differs from the mission count is
                            // logged together with the packet, but the exit still happens.
                            if (m_nRound != m_allFreeGameMission.Count)
                            {
                                Game60Main.instance.PrintLog("FG我的流程結束，與Server給的局數不一樣，我的流程局數:" + m_nRound + "，Server給的局數 : " + m_allFreeGameMission.Count);
                                m_game60Root.m_game60Main.PrintPacket("FG有異常，封包:");
                            }

                            SetFGState(enumFGState.ExitFG);
                        }
                        else
                        {
                            // Another round needs another mission. With 10 missions, round 10
                            // gives 11 > 10, so the mismatch is logged and the game exits.
                            if (m_nRound + 1 > m_allFreeGameMission.Count)
                            {
                                Game60Main.instance.PrintLog("FG我的流程繼續，與Server給的局數不一樣，Server給的局數 : " + m_allFreeGameMission.Count);
                                m_game60Root.m_game60Main.PrintPacket("FG有異常，封包:");
                                SetFGState(enumFGState.ExitFG);
                            }
                            else
                            {
                                // Before the next round the male and female figures stop and the
                                // mask and line effects are cleared.
                                m_FGMediator.m_FGIconMale.Stop();
                                m_FGMediator.m_FGIconFemale.Stop();
                                SetMask(false);
                                ResetIconAndLineEffect();

                                SetGameState(enumGameState.ShowRoundAndStartSlot);
                            }
                        }
                    }
                    else
                        m_nTick++;
                    break;
            }
        }

        private void UpdateExitFG()
        {
            // Tick 15 clears the figures and effects and fades in the game-over panel, and tick 30
            // starts the exit car. The counter keeps rising until SetExitFGEnd sets Idle.
            if (m_nTick == 15)
            {
                m_FGMediator.m_FGIconMale.PlayFadeOut();
                m_FGMediator.m_FGIconFemale.Stop();

                ResetIconAndLineEffect();

                m_FGMediator.m_FGRound.Stop();

                m_FGMediator.m_FGGameOver.PlayFadeIn();
            }
            else if (m_nTick == 30)
            {
                m_FGMediator.m_Car.Play(Car.enumAniType.ExitFGStartCar);
            }

            m_nTick++;
        }

        /// <summary>
        /// Does nothing until both the shock and apple-drop counters report complete; since both
        /// callbacks call it, the last one to finish starts the return.
        /// </summary>
        private void CheckPlayAnimalMoveBackToBox()
        {
            if (m_CheckAnimalShockEnd.IsTotalComplete())
                if (m_CheckAppleDropEnd.IsTotalComplete())
                {
                    m_CheckAnimalMoveBackEnd.Reset();
                    m_CheckAnimalBackToBoxEnd.Reset();

                    // Highest reel first, so the animals nearest the box get the shortest moves.
                    // For reels 3, 3 and 1 the first gets index 2 (3 ticks), the second keeps it
                    // because the reel is the same, and reel 1 steps to index 3 (4 ticks).
                    m_TempBackToBoxAnimals.Sort((x, y) =>
                    {
                        return -x.m_nReel.CompareTo(y.m_nReel);
                    });

                    moveTickIndex = 0;
                    preMoveFromReel = 0;
                    for (int i = 0; i < m_TempBackToBoxAnimals.Count; i++)
                    {
                        if (i == 0)
                        {
                            preMoveFromReel = m_TempBackToBoxAnimals[i].m_nReel;
                            moveTickIndex = GetMoveBackToBoxTickIndex(m_TempBackToBoxAnimals[i].m_nReel);
                        }

                        if (i > 0 && preMoveFromReel != m_TempBackToBoxAnimals[i].m_nReel)
                        {
                            preMoveFromReel = m_TempBackToBoxAnimals[i].m_nReel;
                            moveTickIndex++;

                            // Clamped so that many distinct reels stay at the 6-tick maximum.
                            if (moveTickIndex >= m_nMoveTick.Length)
                                moveTickIndex = m_nMoveTick.Length - 1;
                        }

                        // Each animal moves to the reel-4 position (x 0) but is stored as reel 5.
                        // SetAnimalMoveBackEnd then puts it in the box, and the next forward move
                        // sends it out as a returned box animal.
                        reel = m_TempBackToBoxAnimals[i].m_nReel;
                        fromX = GetPosX(reel);
                        reel = 4;
                        toX = GetPosX(reel);
                        reel = 5;
                        m_TempBackToBoxAnimals[i].m_nReel = reel;
                        m_TempBackToBoxAnimals[i].m_IconAnimal.MoveX(fromX, toX, m_nMoveTick[moveTickIndex], SetAnimalMoveBackEnd);
                        m_CheckAnimalMoveBackEnd.AddTarget();
                        m_CheckAnimalBackToBoxEnd.AddTarget();
                    }
                }
        }

        /// <summary>
        /// Runs at the start of IntoFG; animal states are not changed here.
        /// </summary>
        private void Reset()
        {
            m_nRound = 0;
            m_nTick = 0;

            m_nTick = 0; // 第幾tick，全流程依靠tick
            m_nAppearAnimalCount = 0; // 出現的次數
            m_nAppearNewAnimalIndex = 0;

            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
            {
                m_EscapeAnimalObjs[i].m_IconAnimal.Hide();
                m_EscapeAnimalObjs[i].m_BoxAnimal.Hide();
            }
        }

        /// <summary>
        /// Masks or unmasks the slot icons and all three animal icons together. Masking sets the
        /// animal icons to Down (10) and unmasking to Up (20); callers that want some animals
        /// unmasked change them afterwards.
        /// </summary>
        private void SetMask(bool isShow)
        {
            m_game60Root.m_game60Main.m_slotMachine3X5.SetIconMaskFG(isShow);
            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
            {
                m_EscapeAnimalObjs[i].m_IconAnimal.SetMask(isShow);
                if (isShow)
                    m_EscapeAnimalObjs[i].m_IconAnimal.SetDepth(GetDepth(DepthType.Down));
                else
                    m_EscapeAnimalObjs[i].m_IconAnimal.SetDepth(GetDepth(DepthType.Up));
            }
        }

        /// <summary>
        /// Clears icon effects and line points, then resets the wild effect on each visible animal
        /// icon; hidden icons are skipped.
        /// </summary>
        private void ResetIconAndLineEffect()
        {
            m_game60Root.m_game60Main.IconEffectReset();
            m_game60Root.m_game60Main.m_LinesMgr3X5.LinePointAlphaAni();

            for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
            {
                if (m_EscapeAnimalObjs[i].m_IconAnimal.gameObject.activeSelf)
                    m_EscapeAnimalObjs[i].m_IconAnimal.PlayWild(FGIconAnimal.enumWildAniType.Init);
            }
        }

        // 將動物類型轉換為Level
        private void SetAnimals(List<int> animals)
        {
            // animals needs at least three entries. Entry i is cast to an animal type and paired
            // with level i+1, so the slots map to Level1, Level2 and Level3 in order.
            m_EscapeAnimalObjs[0].Init(FreeGameMgr.enumLevel.Level1, (FreeGameMgr.enumAnimalType)animals[0]);
            m_EscapeAnimalObjs[1].Init(FreeGameMgr.enumLevel.Level2, (FreeGameMgr.enumAnimalType)animals[1]);
            m_EscapeAnimalObjs[2].Init(FreeGameMgr.enumLevel.Level3, (FreeGameMgr.enumAnimalType)animals[2]);
        }
    }
}
