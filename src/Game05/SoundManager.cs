/*
 * Holds the game's sound clips as a scene singleton and plays one by index through SoundPlayer.
 */
using UnityEngine;

namespace Game05
{
    public class SoundManager : MonoBehaviour
    {

        // 聲音檔案
        public AudioClip[] AllSounds;

        /// <summary>Indexes into AllSounds that the code names.</summary>
        public enum SoundDefine
        {
            desktop_bg = 0,
            game_bg2 = 1,
            basic_frequency = 3,
            horse_eat_sugar = 9,
        }

        //全域變數的實體
        private static SoundManager _instance = null;

        void Awake()
        {
            // The most recently awakened instance becomes the shared one; OnDestroy clears it so
            // GetInstance does not hand out a destroyed object.
            _instance = this;
        }

        //取得實體
        public static SoundManager GetInstance
        {
            get
            {
                //1、檢查實體，如果實體為空的話，表示場景中沒有實體存在
                if (null == _instance)
                {
                    //2、如果場景中沒有實體存在的化，我們就取得該實體物件
                    _instance = new SoundManager();
                }

                return _instance;
            }
        }

        // 取的聲音片段
        public AudioClip GetSound(int soundIndex)
        {
            if (_instance != null)
            {
                // Reads from the shared instance's array, not this object's, and returns null for
                // an index outside the array or when no instance is registered.
                if (soundIndex >= 0 && soundIndex < _instance.AllSounds.Length)
                {
                    return _instance.AllSounds[soundIndex];
                }
            }

            return null;
        }

        public void PlayOnce(int index)
        {
            // Plays the clip once as a plain sound with no fade.
            SoundPlayer.PlaySound(GetSound(index), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        void OnDestroy()
        {
            _instance = null;
        }
    }
}
