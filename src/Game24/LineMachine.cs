/*
 * Shows or hides five line sprites found as children "lin0" to "lin4" of this object. Each child
 * is wrapped in a LineData that turns its UISprite fully on or off through alpha. Callers set the
 * public effectState flags and then call AniPlay, which plays a linking sound if any flag is set
 * and applies the flags. Awake ends with Reset, so every line starts hidden.
 */
using UnityEngine;

namespace Game24
{
    public class LineMachine : MonoBehaviour
    {
        private static int Max_Line_Num;
        private GameObject lineEffect;
        private GameObject[] lines = new GameObject[5];
        private LineData[] lineData = new LineData[5];

        /// <summary>
        /// Index i controls child "lin" + i. AniPlay reads these flags and does not clear them
        /// afterwards.
        /// </summary>
        public bool[] effectState = new bool[5] { false, false, false, false, false };
        private void Awake()
        {
            lineEffect = gameObject;

            for (int i = 0; i < 5; i++)
            {
                lines[i] = lineEffect.transform.Find("lin" + i).gameObject;
                lineData[i] = new LineData(lines[i]);
            }
            Reset();
        }
        /// <summary>
        /// Hides all five lines first, so only the true arguments stay visible and lines lit by an
        /// earlier call are turned off.
        /// </summary>
        public void setLine(bool _index0, bool _index1, bool _index2, bool _index3, bool _index4)
        {
            for (int i = 0; i < 5; i++)
            {
                lineData[i].SetAniPlay(false);
            }
            if (_index0)
            {
                lineData[0].SetAniPlay(_index0);
            }
            if (_index1)
            {
                lineData[1].SetAniPlay(_index1);
            }
            if (_index2)
            {
                lineData[2].SetAniPlay(_index2);
            }
            if (_index3)
            {
                lineData[3].SetAniPlay(_index3);
            }
            if (_index4)
            {
                lineData[4].SetAniPlay(_index4);
            }
        }
        public void AniPlay()
        {
            // Plays the sound once per call, only when at least one line will be shown.
            if (effectState[0] == true || effectState[1] == true || effectState[2] == true || effectState[3] == true || effectState[4] == true)
            {
                var lineAudio =SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound(AllSounds.LIANXIAN), false);
            }
            setLine(effectState[0], effectState[1], effectState[2], effectState[3], effectState[4]);
        }

        public void Reset()
        {
            setLine(false, false, false, false, false);
        }
    }

    /// <summary>
    /// Holds one line object and its UISprite. The object must have a UISprite, or SetAniPlay
    /// fails.
    /// </summary>
    public class LineData
    {
        private UISprite lineSprite;
        private GameObject line;
        public LineData(GameObject obj)
        {
            line = obj;
            lineSprite = line.GetComponent<UISprite>();
        }
        public void SetAniPlay(bool _isPlay)
        {
            lineSprite.alpha = (_isPlay == true) ? 1 : 0;
        }
    }
}
