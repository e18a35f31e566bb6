/*
 * Maps clip names to indices in AllSounds and plays clips by name through SoundPlayer. With
 * avoidRepeat, the played source is tracked and the same clip is refused until that source stops.
 * UpdateAvoidRepeatSound polls every 0.1 s to drop finished sources, and Clear empties the list
 * and cancels the polling.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Public
{
    [ExecuteInEditMode]
    public class SoundsLoader : MonoBehaviour
    {
        public bool AutoFindAll = false;
        public AudioClip[] AllSounds = null;
        public Dictionary<string, int> Name2Index = new Dictionary<string, int>();

        List<AudioSource> avoidRepeatSound = new List<AudioSource>();

        private void Awake()
        {
            if (AllSounds == null) return;
            for (int i = 0; i < AllSounds.Length; ++i)
            {
                if (AllSounds[i] == null) continue;
                // Dictionary.Add throws on a duplicate name, so clip names in AllSounds must be
                // unique. Null slots are skipped.
                Name2Index.Add(AllSounds[i].name, i);
            }
        }

        private void UpdateAvoidRepeatSound()
        {
            if (avoidRepeatSound.Count <= 0) return;

            // Removes at most one finished source per call and then reschedules itself. The
            // polling stops only once the list is empty.
            for (int i = 0; i < avoidRepeatSound.Count;++i )
            {
                AudioSource nReplay = avoidRepeatSound[i];
                if (nReplay != null)
                {
                    if (!nReplay.isPlaying)
                    {
                        bool isSuccess = avoidRepeatSound.Remove(nReplay);
                        break;
                    }
                }
            }

            Invoke("UpdateAvoidRepeatSound", 0.1f);
        }

        public void Play(string filename, bool avoidRepeat = false)
        {
            if (!Name2Index.ContainsKey(filename))
            {
                return;
            }

            int FileIndex = Name2Index[filename];
            // Guards against a mapped index beyond the current AllSounds array.
            if (FileIndex >= AllSounds.Length)
            {
                return;
            }

            if (avoidRepeat)
            {
                foreach (var s in avoidRepeatSound)
                {
                    if (s.clip == AllSounds[FileIndex])
                    {
                        return;
                    }
                }
            }

            AudioSource source = SoundPlayer.PlaySound(AllSounds[FileIndex], false);
            if (source != null && avoidRepeat)
            {
                avoidRepeatSound.Add(source);
                Invoke("UpdateAvoidRepeatSound", 0.1f);
            }
        }

        public void Clear()
        {
            avoidRepeatSound.Clear();
            CancelInvoke("UpdateAvoidRepeatSound");
        }
    }
}
