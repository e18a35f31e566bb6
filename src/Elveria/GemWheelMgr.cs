/*
 * Runs the nine-gem wheel of the bonus game: each gem has two hit points kept in GemData, and its
 * GemObj shows the live, damaged or broken stage. PlayDeleteGem and PlayGameOver set a stage and
 * reset the step and tick counters. Update then advances a frame-counted sequence of steps,
 * driving the DeleteTargetAniMgr, the sounds, the shared bonus and tip managers, and finally the
 * matching OnFinished callback. OnStartInit must run once before anything else, since it creates
 * the gems and their data.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

namespace Elveria
{
    public class GemWheelMgr : MonoBehaviour
    {
        public GemWheelMgr.eAniStage m_eAniStage = GemWheelMgr.eAniStage.eIdle;
        public GemWheelMgr.OnFinished m_OnDeleteGemEnd;
        public GemWheelMgr.OnFinished m_OnGameOverEnd;
        /// <summary>
        /// Needs at least nine prefabs, one per gem index, each carrying a GemObj.
        /// </summary>
        public GameObject[] m_goGemObjPrefab;
        /// <summary>
        /// m_nStep selects the current step of the running sequence and m_nTick counts frames
        /// inside it; both restart at 0 whenever the step changes.
        /// </summary>
        private int m_nStep;
        private int m_nTick;
        private bool m_bFinalRotate;
        private int m_nTerget;
        private int i;
        /// <summary>
        /// Indexed by gem index; m_GemShows holds the same objects reordered by display slot.
        /// </summary>
        private GemObj[] m_Gems = new GemObj[9];
        private GemObj[] m_GemShows = new GemObj[9];
        private GemWheelMgr.GemData[] m_GemDatas = new GemWheelMgr.GemData[9];
        /// <summary>
        /// Maps display slot to gem index: slot k shows gem m_nGemLine[k].
        /// </summary>
        private int[] m_nGemLine = new int[9]
        {
            8,
            2,
            4,
            1,
            7,
            0,
            6,
            5,
            3
        };
        /// <summary>
        /// Maps gem index to display slot, the inverse of m_nGemLine: gem 0 is at slot 5, and
        /// m_nGemLine[5] is 0.
        /// </summary>
        private int[] m_nGemPosInLine = new int[9]
        {
            5,
            3,
            1,
            8,
            2,
            7,
            6,
            4,
            0
        };
        private int m_nGemLength = 9;
        /// <summary>
        /// Created with new rather than added to the object, and advanced by the explicit Update
        /// call in this class's Update.
        /// </summary>
        private DeleteTargetAniMgr m_DeleteTargetAniMgr = new DeleteTargetAniMgr();

        public void OnStartInit()
        {
            this.i = 0;
            while (this.i < this.m_nGemLength)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_goGemObjPrefab[this.i]);
                gameObject.transform.parent = this.transform;
                gameObject.transform.localScale = Vector3.one;
                this.m_Gems[this.i] = gameObject.GetComponent<GemObj>();
                this.m_GemDatas[this.i] = new GemWheelMgr.GemData();
                this.m_GemDatas[this.i].Reset();
                ++this.i;
            }
            this.i = 0;
            while (this.i < this.m_nGemLength)
            {
                // m_GemShows is built in slot order because the delete animation is given a slot,
                // not a gem index.
                this.m_GemShows[this.i] = this.m_Gems[this.m_nGemLine[this.i]];
                ++this.i;
            }
            this.m_DeleteTargetAniMgr.OnStartInit(this.m_GemShows);
        }

        private void OnDestroy()
        {
            this.m_OnDeleteGemEnd = null;
            this.m_OnGameOverEnd = null;
        }

        public void Reset()
        {
            // Any running sequence is stopped before the data and the gem visuals return to full
            // health.
            this.DoStageIdle();
            this.i = 0;
            while (this.i < 9)
            {
                this.m_GemDatas[this.i].Reset();
                this.m_Gems[this.i].Reset();
                ++this.i;
            }
        }

        public void PlayDeleteGem(int target, bool finalRotate)
        {
            // This charging music is stopped in Update once the delete animation reaches eStop.
            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.bgCharging, 3, false);
            this.ShowAllGem();
            this.i = 0;
            while (this.i < 9)
            {
                // Only live gems replay their live stage; damaged or broken gems keep what they
                // show.
                if (this.m_GemDatas[this.i].m_Stage == GemObj.eStage.eLive)
                    this.m_Gems[this.i].PlayStage(GemObj.eStage.eLive);
                ++this.i;
            }
            this.m_nStep = 0;
            this.m_nTick = 0;
            this.m_bFinalRotate = finalRotate;
            this.m_nTerget = target;
            this.DoStageDeleteTarget();
            this.m_DeleteTargetAniMgr.Reset();
            // target is a gem index, but the delete animation takes the display slot, so gem 3 is
            // sent as slot 8.
            this.m_DeleteTargetAniMgr.SetTarget(this.m_nGemPosInLine[target]);
            this.m_DeleteTargetAniMgr.Play(finalRotate);
            // The hit reaches the data at once, but the gem shows its new stage only at tick 55 of
            // step 0.
            this.m_GemDatas[target].Hit();
        }

        public void PlayGameOver()
        {
            this.m_nStep = 0;
            this.m_nTick = 0;
            this.DoStageGameOver();
        }

        private void ShowAllGem()
        {
            this.i = 0;
            while (this.i < 9)
            {
                this.m_Gems[this.i].gameObject.SetActive(true);
                ++this.i;
            }
        }

        private void HideAllGem()
        {
            this.i = 0;
            while (this.i < 9)
            {
                this.m_Gems[this.i].gameObject.SetActive(false);
                ++this.i;
            }
        }

        private void Update()
        {
            if (this.m_eAniStage == GemWheelMgr.eAniStage.eIdle)
                return;
            if (this.m_eAniStage == GemWheelMgr.eAniStage.eDeleteTarget)
            {
                // Advanced every frame while in this stage, even after step 4, until Reset or
                // PlayGameOver changes the stage.
                this.m_DeleteTargetAniMgr.Update();
                // Step 0 waits for the delete animation to stop. Tick 0 there is the impact frame,
                // with the hit sound, PlayHit and every gem shaking, and 55 frames later the
                // target's new stage is shown.
                if (this.m_nStep == 0)
                {
                    if (this.m_DeleteTargetAniMgr.m_eStage != DeleteTargetAniMgr.eStage.eStop)
                        return;
                    if (this.m_nTick == 0)
                    {
                        SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.bgCharging, 3, false);
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgHit);
                        GameRoot.instance.m_BonusGameMgr.PlayHit();
                        this.i = 0;
                        while (this.i < 9)
                        {
                            this.m_Gems[this.i].PlayShake();
                            ++this.i;
                        }
                    }
                    if (this.m_nTick == 55)
                    {
                        this.m_Gems[this.m_nTerget].PlayStage(this.m_GemDatas[this.m_nTerget].m_Stage);
                        // A second hit breaks the gem and goes to step 2 with bomb type 2 and
                        // target tick 60; a first hit goes to step 1.
                        if (this.m_GemDatas[this.m_nTerget].m_Stage == GemObj.eStage.eDieEnd)
                        {
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgHitBroken);
                            this.m_Gems[this.m_nTerget].SetDieEndBombAniType(2);
                            this.m_Gems[this.m_nTerget].SetPlayDieEndBombTargetTick(60);
                            this.m_nStep = 2;
                            this.m_nTick = 0;
                            return;
                        }
                        this.m_nStep = 1;
                        this.m_nTick = 0;
                        return;
                    }
                    ++this.m_nTick;
                }
                else if (this.m_nStep == 1)
                {
                    // Step 1 counts only frames in which the delete animation is in eHitOut. On
                    // the 11th such frame the tip manager marks the gem eDeadByHit and drops its
                    // light effect.
                    if (this.m_DeleteTargetAniMgr.m_eStage == DeleteTargetAniMgr.eStage.eHitOut)
                    {
                        if (this.m_nTick == 10)
                        {
                            GameRoot.instance.m_GemTipMgr.SetGemStage(this.m_nTerget, GemTipMgr.eGemStage.eDeadByHit);
                            GameRoot.instance.m_GemTipMgr.RemoveGemLightEffect(this.m_nTerget);
                            this.m_nStep = 3;
                            this.m_nTick = 0;
                            return;
                        }
                        ++this.m_nTick;
                    }
                }
                else if (this.m_nStep == 2)
                {
                    // Step 2 waits 5 frames and then plays the broken sound.
                    if (this.m_GemDatas[this.m_nTerget].m_Stage == GemObj.eStage.eDieEnd)
                    {
                        if (this.m_nTick == 5)
                        {
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgBroken);
                            this.m_nStep = 3;
                            this.m_nTick = 0;
                            return;
                        }
                        ++this.m_nTick;
                    }
                }
                else if (this.m_nStep == 3 && this.m_DeleteTargetAniMgr.m_eStage == DeleteTargetAniMgr.eStage.eEnd)
                {
                    // Step 3 waits for the delete animation to end, and gems stay visible only on
                    // the final rotation. No branch handles step 4, so the sequence rests there.
                    if (!this.m_bFinalRotate)
                        this.HideAllGem();
                    if (this.m_OnDeleteGemEnd != null)
                    {
                        this.m_OnDeleteGemEnd();
                    }
                    this.m_nStep = 4;
                }
            }
            else
            {
                if (this.m_eAniStage != GemWheelMgr.eAniStage.eGameOver)
                    return;
                // Game over runs three steps: every live gem drops to eDieOnce, 10 frames later
                // each eDieOnce gem explodes, and 70 frames after that the callback fires and all
                // gems are hidden.
                if (this.m_nStep == 0)
                {
                    this.i = 0;
                    while (this.i < 9)
                    {
                        if (this.m_GemDatas[this.i].m_Stage == GemObj.eStage.eLive)
                        {
                            // Gems already hit once are also eDieOnce and join the explosion in
                            // step 1; broken gems are skipped.
                            this.m_GemDatas[this.i].m_Stage = GemObj.eStage.eDieOnce;
                            this.m_Gems[this.i].PlayStage(this.m_GemDatas[this.i].m_Stage);
                        }
                        ++this.i;
                    }
                    this.m_nTick = 0;
                    this.m_nStep = 1;
                }
                else if (this.m_nStep == 1)
                {
                    if (this.m_nTick == 10)
                    {
                        this.i = 0;
                        while (this.i < 9)
                        {
                            if (this.m_GemDatas[this.i].m_Stage == GemObj.eStage.eDieOnce)
                            {
                                // Random.Range with int bounds excludes 2, so each gem picks bomb
                                // type 0 or 1 with equal odds.
                                if (Random.Range(0, 2) == 0)
                                {
                                    this.m_Gems[this.i].SetDieEndBombAniType(0);
                                    this.m_Gems[this.i].SetPlayDieEndBombTargetTick(4);
                                    // The second argument grows by 3 per gem index, from 0 up to
                                    // 24.
                                    this.m_Gems[this.i].PlayStage(GemObj.eStage.eDieEnd, this.i * 3);
                                }
                                else
                                {
                                    this.m_Gems[this.i].SetDieEndBombAniType(1);
                                    this.m_Gems[this.i].SetPlayDieEndBombTargetTick(4);
                                    this.m_Gems[this.i].PlayStage(GemObj.eStage.eDieEnd, this.i * 3);
                                }
                            }
                            ++this.i;
                        }
                        // tick is set to 0 and then incremented below, so step 2 starts at 1 and
                        // fires on its 70th frame.
                        this.m_nTick = 0;
                        this.m_nStep = 2;
                    }
                    ++this.m_nTick;
                }
                else
                {
                    if (this.m_nStep != 2)
                        return;
                    if (this.m_nTick == 70)
                    {
                        if (this.m_OnGameOverEnd != null)
                        {
                            this.m_OnGameOverEnd();
                        }
                        this.m_nStep = 3;
                        this.m_nTick = 0;
                        // Gems are hidden only after the callback returns; no branch handles step
                        // 3, so nothing further runs.
                        this.HideAllGem();
                    }
                    ++this.m_nTick;
                }
            }
        }

        private void DoStageIdle()
        {
            this.m_eAniStage = GemWheelMgr.eAniStage.eIdle;
        }

        private void DoStageDeleteTarget()
        {
            this.m_eAniStage = GemWheelMgr.eAniStage.eDeleteTarget;
        }

        private void DoStageGameOver()
        {
            this.m_eAniStage = GemWheelMgr.eAniStage.eGameOver;
        }

        public enum eAniStage
        {
            eIdle,
            eDeleteTarget,
            eGameOver,
        }

        public delegate void OnFinished();

        public class GemData
        {
            /// <summary>
            /// m_nHp is public, and only CheckStage turns it into a stage: 2 is eLive, 1 is
            /// eDieOnce, and 0 or less is eDieEnd.
            /// </summary>
            public int m_nHp = 2;
            private int m_nMaxHp = 2;
            public GemObj.eStage m_Stage;

            public void Hit()
            {
                // Further hits push m_nHp below 0 while the stage stays eDieEnd.
                --this.m_nHp;
                this.CheckStage();
            }

            public void Reset()
            {
                this.m_nHp = this.m_nMaxHp;
                this.CheckStage();
            }

            private void CheckStage()
            {
                if (this.m_nHp == this.m_nMaxHp)
                    this.m_Stage = GemObj.eStage.eLive;
                else if (this.m_nHp == 1)
                    this.m_Stage = GemObj.eStage.eDieOnce;
                else if (this.m_nHp <= 0)
                    this.m_Stage = GemObj.eStage.eDieEnd;
            }
        }
    }
}
