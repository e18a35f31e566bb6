/*
 * Holds the scene's clip table and the looping sounds currently playing, keyed by loop name. Awake
 * registers this component as the shared instance, and GetSound reads clips from it. GetSound
 * returns null for an index outside AllSounds, when no instance is registered, or when game24Main
 * is in offline mode. LoopSoundPlay starts at most one loop per name, and LoopSoundStop stops and
 * forgets it, so CloseAllSound silences every loop name.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Game24
{
    public class SoundManager : MonoBehaviour
    {

        private static SoundManager _instance = null;
        /// <summary>
        /// Keys are AllLoopSoundName values turned to strings, e.g. "bigChance", so each enum
        /// member owns at most one entry.
        /// </summary>
        private Dictionary<string, AudioSource> AllLoopSound = new Dictionary<string, AudioSource>();
        public Game24Main game24Main;
        public static SoundManager GetInstance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new SoundManager();
                }
                return _instance;
            }
        }

        public AudioClip[] AllSounds;
        /// <summary>Indexes into AllSounds that the code names (GoReplayMachine plays 7 and 8 as the bonus loops).</summary>
        public static class SoundName
        {
            public const int BtnSound = 0;
            public const int NearMiss = 6;
            public const int BigBonusStage1 = 7;
            public const int BonusStage1 = 8;
        }
        public enum AllLoopSoundName
        {
            gogoChanceSound = 0,
            momeySound = 1,

            barRunSound = 2,

            bigChance = 3,
            bonusChance = 4,
        }
        void Awake()
        {
            _instance = this;
        }
         
        public AudioClip GetSound(int soundIndex)
        {
            if (null != _instance)
            {
                if (soundIndex >= 0 && soundIndex < _instance.AllSounds.Length)
                {
                    if (!game24Main.OfflineMode)
                    {
                        return _instance.AllSounds[soundIndex];
                    }
                }
            }
            return null;
        }

        public void LoopSoundPlay(AllLoopSoundName _soundName, int _soundIndex)
        {
            string TempName = _soundName.ToString();
            // A name already in the table is left alone, so repeated calls don't stack copies of
            // the same loop.
            if (!AllLoopSound.ContainsKey(TempName))
            {
                AllLoopSound.Add(TempName, SoundPlayer.PlaySound(GetSound(_soundIndex), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false));
            }
        }

        public void LoopSoundStop(AllLoopSoundName _soundName)
        {
            string TempName = _soundName.ToString();
            if (AllLoopSound.ContainsKey(TempName))
            {
                // The stored source is checked for null before it is stopped.
                if (AllLoopSound[TempName] != null)
                {
                    AllLoopSound[TempName].Stop();
                }
                // Removing the entry lets the next LoopSoundPlay with this name start a fresh
                // loop.
                AllLoopSound.Remove(TempName);
            }
        }

        public void CloseAllSound()
        {
            LoopSoundStop(AllLoopSoundName.bigChance);
            LoopSoundStop(AllLoopSoundName.bonusChance);
            LoopSoundStop(AllLoopSoundName.gogoChanceSound);
            LoopSoundStop(AllLoopSoundName.momeySound);
            LoopSoundStop(AllLoopSoundName.barRunSound);
        }

        void OnDestroy()
        {
            // Clearing the static reference makes GetSound return null until another instance runs
            // Awake.
            _instance = null;
        }
    }
}
