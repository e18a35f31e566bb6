/*
 * Runs a selection animation over four islands: a highlight cycles through the boss-ruled ones,
 * with the boss portrait following it, until it lands on the island named in Stop, which then
 * blinks. AlterValue with the island-state key decodes a four-bit mask into free and boss-ruled
 * lists and paints each island. Play starts cycling over the ruled list, so a state must be
 * applied before Play. Update advances on fixed time steps, and ResetState returns to idle with
 * the default portrait.
 */
using PachiSlot.CutsceneTool;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evdevia
{
    public class IslandChoose : MonoBehaviour, IAlterable
    {
        public string AlteredValueName;
        public AudioClip ChooseSound;
        public SpriteMesh BossPortrait;
        public string DefaultPortrait;
        public SpriteMesh BossInfo;
        public SpriteMesh BossAttackDesc;
        public SpriteMesh BossDefendDesc;

        public IslandInfo RedIsland;
        public IslandInfo GreenIsland;
        public IslandInfo YellowIsland;
        public IslandInfo BlueIsland;

        [Serializable]
        public class IslandInfo
        {
            public string BossPortrait;
            public Island Island;
        }

        enum Status
        {
            IDLE,
            RUN_CHOOSE,
            STOP_CHOOSE,
        }

        private List<IslandInfo> mBossRuledIslands = new List<IslandInfo>();
        private List<IslandInfo> mFreeIslands = new List<IslandInfo>();
        private IslandInfo mTarget;
        private Status mStatus = Status.IDLE;
        private int mCurrentIndex = 0;
        /// <summary>
        /// Set by Stop; cycling ends only on a step where the highlighted island is mTarget.
        /// </summary>
        private bool mShouldStop = false;
        /// <summary>
        /// True from a state being applied until a choice stops; ResetState applies state 0 only
        /// while this is false.
        /// </summary>
        private bool mAlreadySetValue = false;
        /// <summary>
        /// Countdown to the next animation step; leftover time carries across frames instead of
        /// restarting.
        /// </summary>
        private float mNextUpdateTime = 0f;

        //--------------------------------------------------------------
        // Public
        //--------------------------------------------------------------
        public void ResetState()
        {
            if (!mAlreadySetValue)
            {
                // A mask of 0 marks all four islands as boss-ruled.
                this.AlterValue(Constant.StringValue.ISLAND_STATE, 0);
            }
            this.BossPortrait.SpriteName = DefaultPortrait;
            mStatus = Status.IDLE;
        }

        public void Play()
        {
            mCurrentIndex = 0;
            mShouldStop = false;
            mStatus = Status.RUN_CHOOSE;
        }

        public void Stop(string name)
        {
            // An unrecognised or null name leaves any earlier stop request as it was.
            IslandInfo target = GetIsland(name);
            if (target != null)
            {
                mShouldStop = true;
                mTarget = target;
            }
        }

        IslandInfo GetIsland(string name)
        {
            if (name != null)
            {
                switch (name)
                {
                    case "Red":
                        return RedIsland;
                    case "Green":
                        return GreenIsland;
                    case "Yellow":
                        return YellowIsland;
                    case "Blue":
                        return BlueIsland;
                }
            }
            return null;
        }

        /// <summary>
        /// Each call rebuilds the island lists from the given state; they are also cleared once
        /// a choice stops.
        /// </summary>
        public void AlterValue(string name, int value)
        {
            if (Constant.StringValue.ISLAND_STATE.Equals(name))
            {
                this.mAlreadySetValue = true;
                mBossRuledIslands.Clear();
                mFreeIslands.Clear();

                AssignArea(0, this.RedIsland, value);
                AssignArea(1, this.GreenIsland, value);
                AssignArea(2, this.YellowIsland, value);
                AssignArea(3, this.BlueIsland, value);
                for (int i = 0, iLen = mFreeIslands.Count; i < iLen; i++)
                {
                    mFreeIslands[i].Island.Status = Island.IslandStatus.FREE;
                }
                for (int i = 0, iLen = mBossRuledIslands.Count; i < iLen; i++)
                {
                    mBossRuledIslands[i].Island.Status = Island.IslandStatus.BOSS_RULED;
                }
            }
        }

        bool IsFreeIsland(int index, int bitData)
        {
            // Red is bit 3 and Blue bit 0: with value 10 (binary 1010) Red and Yellow are free,
            // Green and Blue boss-ruled.
            int shiftPos = (3 - index);
            return ((bitData >> shiftPos) & 0x01) > 0;
        }

        void AssignArea(int index, IslandInfo island, int bitData)
        {
            if (this.IsFreeIsland(index, bitData))
            {
                this.mFreeIslands.Add(island);
            }
            else
            {
                this.mBossRuledIslands.Add(island);
            }
        }

        //--------------------------------------------------------------
        // Mono
        //--------------------------------------------------------------
        public void Update()
        {
            if (mStatus == Status.IDLE)
            {
                return;
            }
            mNextUpdateTime -= Time.deltaTime;
            // Loops so a long frame performs every step it spans: starting at 0 in RUN_CHOOSE, a
            // 0.25 s frame steps three times and leaves 0.05 s.
            while (mNextUpdateTime <= 0f)
            {
                Island toBeSet = null;
                switch (mStatus)
                {
                    case Status.RUN_CHOOSE:
                        int count = mBossRuledIslands.Count;
                        // With a single ruled island there is nothing to cycle through, so it
                        // blinks between normal and highlighted instead.
                        if (count == 1)
                        {
                            toBeSet = mBossRuledIslands[0].Island;
                            if (toBeSet.Status == Island.IslandStatus.BOSS_RULED)
                            {
                                toBeSet.Status = Island.IslandStatus.BOSS_RULED_HIGHLIGHT;
                            }
                            else if (toBeSet.Status == Island.IslandStatus.BOSS_RULED_HIGHLIGHT)
                            {
                                toBeSet.Status = Island.IslandStatus.BOSS_RULED;
                            }
                            this.BossPortrait.SpriteName = mBossRuledIslands[0].BossPortrait;
                        }
                        else
                        {
                            // Unhighlights the current island before advancing, so the first step
                            // after Play highlights index 1; with three ruled islands the index
                            // runs 0, 1, 2, 0.
                            Island toBeReset = mBossRuledIslands[mCurrentIndex].Island;
                            mCurrentIndex = (mCurrentIndex + 1) % count;
                            toBeReset.Status = Island.IslandStatus.BOSS_RULED;
                            toBeSet = mBossRuledIslands[mCurrentIndex].Island;
                            toBeSet.Status = Island.IslandStatus.BOSS_RULED_HIGHLIGHT;

                            this.BossPortrait.SpriteName = mBossRuledIslands[mCurrentIndex].BossPortrait;
                        }
                        if (mShouldStop)
                        {
                            // Compares by reference, so the target must be one of the same
                            // IslandInfo objects held in the list.
                            if (mBossRuledIslands[mCurrentIndex] == mTarget)
                            {
                                mStatus = Status.STOP_CHOOSE;
                                mAlreadySetValue = false;
                                // With the lists cleared and the flag reset, the next round needs
                                // a fresh AlterValue, otherwise ResetState falls back to state 0.
                                mBossRuledIslands.Clear();
                                mFreeIslands.Clear();
                            }
                        }
                        if (ChooseSound != null)
                        {
                            AudioSource audio = SoundPlayer.PlaySound(ChooseSound);
                        }
                        mNextUpdateTime += 0.1f;
                        break;

                    case Status.STOP_CHOOSE:
                        // After the stop only the target blinks, toggling every 0.0667 s until
                        // ResetState sets IDLE.
                        toBeSet = mTarget.Island;
                        if (toBeSet.Status == Island.IslandStatus.BOSS_RULED)
                        {
                            toBeSet.Status = Island.IslandStatus.BOSS_RULED_HIGHLIGHT;
                        }
                        else if (toBeSet.Status == Island.IslandStatus.BOSS_RULED_HIGHLIGHT)
                        {
                            toBeSet.Status = Island.IslandStatus.BOSS_RULED;
                        }
                        mNextUpdateTime += 0.06666667f;
                        break;

                    default:
                        mNextUpdateTime += 0.033333335f;
                        break;
                }
            }
        }
    }
}
