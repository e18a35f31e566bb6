/*
 * Lights up to five groups of three animated frames, each group drawn from nine children named
 * Frame0 to Frame8. Callers set effectState and then call AniPlay. AniPlay plays a sound if any
 * flag is set and passes the five flags to setLine. setLine first stops all nine frames, then
 * starts the frames of each set group with the same settings. Reset goes through the same path
 * with every flag cleared, which leaves all frames stopped.
 */
using UnityEngine;

//Frame selector
namespace Game24
{
    public class FrameMachine : MonoBehaviour
    {
        GameObject frameEffect;

        static int Max_Frame_Num;

        /// <summary>
        /// Found once in Awake; every method here indexes all nine, so each child must exist.
        /// </summary>
        GSpriteAniCtrl[] frame_Anim = new GSpriteAniCtrl[9];


        /// <summary>
        /// One flag per group in setLine, read only by AniPlay.
        /// </summary>
        public bool[] effectState = new bool[5];
        void Awake()
        {
            frameEffect = this.gameObject;

            for (int i = 0; i < 9; i++)
            {
                frame_Anim[i] = frameEffect.transform.Find("Frame" + i.ToString()).GetComponent<GSpriteAniCtrl>();
            }
        }

        public void setLine(bool _index0, bool _index1, bool _index2, bool _index3, bool _index4)
        {

            // Clearing every frame first keeps frames from an earlier call from staying lit when
            // their group is now off.
            for (int i = 0; i < 9; i++)
            {
                frame_Anim[i].ResetSetTimeShowState(0, 0, 0, 0, 0);
                frame_Anim[i].enabled = false;
            }
            // Groups overlap, for example frame 4 is in groups 1, 3 and 4. It is enabled if any of
            // them is set, and a shared frame simply receives the same settings more than once.
            if (_index0)
            {
                frame_Anim[0].enabled = true;
                frame_Anim[3].enabled = true;
                frame_Anim[6].enabled = true;

                frame_Anim[0].ResetSetTimeShowState(4, 2, 4, 0, 0);
                frame_Anim[3].ResetSetTimeShowState(4, 2, 4, 0, 0);
                frame_Anim[6].ResetSetTimeShowState(4, 2, 4, 0, 0);
            }

            if (_index1)
            {
                frame_Anim[1].enabled = true;
                frame_Anim[4].enabled = true;
                frame_Anim[7].enabled = true;

                frame_Anim[1].ResetSetTimeShowState(4, 2, 4, 0, 0);
                frame_Anim[4].ResetSetTimeShowState(4, 2, 4, 0, 0);
                frame_Anim[7].ResetSetTimeShowState(4, 2, 4, 0, 0);
            }

            if (_index2)
            {
                frame_Anim[2].enabled = true;
                frame_Anim[5].enabled = true;
                frame_Anim[8].enabled = true;

                frame_Anim[2].ResetSetTimeShowState(4, 2, 4, 0, 0);
                frame_Anim[5].ResetSetTimeShowState(4, 2, 4, 0, 0);
                frame_Anim[8].ResetSetTimeShowState(4, 2, 4, 0, 0);
            }

            // Each group is an evenly spaced triple: stride 3 for groups 0 to 2 (0-3-6, 1-4-7,
            // 2-5-8), stride 4 for this one (0-4-8) and stride 2 for the last (2-4-6).
            if (_index3)
            {
                frame_Anim[0].enabled = true;
                frame_Anim[4].enabled = true;
                frame_Anim[8].enabled = true;

                frame_Anim[0].ResetSetTimeShowState(4, 2, 4, 0, 0);
                frame_Anim[4].ResetSetTimeShowState(4, 2, 4, 0, 0);
                frame_Anim[8].ResetSetTimeShowState(4, 2, 4, 0, 0);
            }

            if (_index4)
            {
                frame_Anim[2].enabled = true;
                frame_Anim[4].enabled = true;
                frame_Anim[6].enabled = true;

                frame_Anim[2].ResetSetTimeShowState(4, 2, 4, 0, 0);
                frame_Anim[4].ResetSetTimeShowState(4, 2, 4, 0, 0);
                frame_Anim[6].ResetSetTimeShowState(4, 2, 4, 0, 0);
            }
        }

        public void AniPlay()
        {
            // The sound plays once per call, however many groups are set.
            if (effectState[0] || effectState[1] || effectState[2] || effectState[3] || effectState[4])
            {
                SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(3), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
            setLine(effectState[0], effectState[1], effectState[2], effectState[3], effectState[4]);
        }


        public void Reset()
        {
            setLine(false, false, false, false, false);
        }
    }

}
