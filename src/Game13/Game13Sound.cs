/*
 * Serves the game's audio clips by sound type through a singleton set in Awake and cleared in
 * OnDestroy.
 */
using UnityEngine;

namespace Game13
{
    public class Game13Sound : MonoBehaviour
    {
        static Game13Sound m_Instance = null;

        static public Game13Sound GetInstance
        {
            get
            {
                if (null == m_Instance)
                {
                    m_Instance = new Game13Sound();
                }
                return m_Instance;
            }
        }

        void Awake()
        {
            m_Instance = this;
        }

        // define index every sound
        public enum SOUND_TYPE
        {
            BUTTON_BET = 0
            , BUTTON_START = 1
            , BUTTON_EXIT = 2
            , BG = 3
            , START = 4
			, POKE = 5
            , LIGHT = 6
            , WIN = 7
            , NO_WIN = 8
        };

        /// <summary>
        /// Holds ten slots, while the enum uses indices 0 to 8.
        /// </summary>
        public AudioClip[] AllSounds = new AudioClip[10];


        public AudioClip GetSound(SOUND_TYPE soundType)
        {
            // Test mode gets null for every sound; otherwise the enum value indexes AllSounds, so
            // BG (3) returns AllSounds[3].
            if (Game13.bTestMode) return null;
            if(m_Instance != null) return AllSounds[(int)soundType];
            return null;
        }

        void OnDestroy()
        {
            m_Instance = null;
        }

    }
}
