/*
 * Relays parameterless calls into the Game39 bonus game. Most methods forward to Game39Main's
 * singleton, to its bonusGame or to bonusGame.maryGame, and the sound methods play fixed clip
 * indices through SoundManager's singleton. Every call reaches through Game39Main.GetInstance at
 * the moment it runs, so the component holds no references or state of its own.
 */
using UnityEngine;

namespace Game39
{
    public class BonusEffectMgr : MonoBehaviour
    {
        public void MiniGameWildFinished()
        {
            Game39Main.GetInstance.bonusGame.MiniGameWildFinished();
        }

        public void FreeGameWildFinished()
        {
            Game39Main.GetInstance.bonusGame.FreeGameWildFinished();
        }

        /// <summary>
        /// Goes to Game39Main itself, not to bonusGame like the two relays above.
        /// </summary>
        public void ChangeBonusPage()
        {
            Game39Main.GetInstance.ChangeBonusPage();
        }

        public void PeterInFinished()
        {
            Game39Main.GetInstance.bonusGame.maryGame.PeterInFinished();
        }
        public void PeterSizePlus()
        {
            Game39Main.GetInstance.bonusGame.maryGame.PeterSizePlus();
        }
        public void PeterSizeMinus()
        {
            Game39Main.GetInstance.bonusGame.maryGame.PeterSizeMinus();
        }
        /// <summary>
        /// Plays the same clip index as GeniusOutSound.
        /// </summary>
        public void PeterOutSound()
        {
            SoundManager.GetInstance.PlayOnce(40);
        }
        public void PeterOutFinished()
        {
            Game39Main.GetInstance.bonusGame.maryGame.PeterOutFinished();
        }

        /// <summary>
        /// Despite the Path in its name, this forwards to maryGame.GeniusAniStart.
        /// </summary>
        public void GeniusPathAniStart()
        {
            Game39Main.GetInstance.bonusGame.maryGame.GeniusAniStart();
        }

        public void GeniusSizePlus()
        {
            Game39Main.GetInstance.bonusGame.maryGame.GeniusSizePlus();
        }
        public void GeniusSizeMinus()
        {
            Game39Main.GetInstance.bonusGame.maryGame.GeniusSizeMinus();
        }
        public void GeniusInFinished()
        {
            Game39Main.GetInstance.bonusGame.maryGame.GeniusInFinished();
        }
        public void GeniusOutSound()
        {
            SoundManager.GetInstance.PlayOnce(40);
        }
        public void GeniusOutFinished()
        {
            Game39Main.GetInstance.bonusGame.maryGame.GeniusOutFinished();
        }

        /// <summary>
        /// The returned AudioSource is kept only in a local, so nothing here can stop this clip
        /// later.
        /// </summary>
        public void GeniusEndSound()
        {
            AudioSource audioSrcHandle = SoundManager.GetInstance.PlayOnce(47);
        }

        public void GeniusEndFinished()
        {
            Game39Main.GetInstance.bonusGame.maryGame.GeniusEndFinished();
        }

    }

}
