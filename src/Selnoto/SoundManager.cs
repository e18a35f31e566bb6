/*
 * Plays game sounds by SOUND_TYPE and keeps the latest AudioSource for each type in two static
 * tables, one for looping and one for one-shot playback. Those tables let sounds be stopped later
 * by type or all together. The enum value is passed as the index into CRes._Res.GetSound, so
 * reordering or inserting entries changes which sound each type plays. New entries belong before
 * MAX, which sizes both tables. All state is static; the constructor does nothing.
 */
using UnityEngine;

namespace Selnoto
{
    public class SoundManager
    {
        public enum SOUND_TYPE
        {
            SOUND_BG = 0,
            ROLL_SOUND_START,       //老虎机旋转开始
            ROLL_SOUND_BG,          //老虎机旋转背景 *
            ROLL_SOUND_TURN,        //老虎机单条开始停止
            ROLL_SOUND_STOP,        //老虎机全部停止

            SOUND_LINE,     //显示中奖线与图标显示
            SOUND_WIN,      //中奖数字递增念数音效
            SOUND_NOWIN,    //无中奖时音效
            SOUND_GEM,      //宝石飞行时音效
            SOUND_BONUS_COLLECT,    //集满五个宝石时音效

            // BONUS
            BONUS_SOUND_BOARD_IN,   //小游戏开始时旋转木板出来的声音
            BONUS_SOUND_GATE_OPEN,  //开闸门声音
            BONUS_SOUND_BG,         //小游戏BG声音
            BONUS_SOUND_LIGHTING,    //小游戏BG声音(旋转木板在旋转声音)

            BONUS_SOUND_BOOM,       //爆炸声音
            BONUS_SOUND_FILL,       //盖子火焰圈放大声音(倍数上升声音)
            BONUS_SOUND_ROUND,      //旋木板每次转动声音
            BONUS_SOUND_BARD_OUT,   //当旋转木板结束退出时木板声音
            BONUS_SOUND_GATE_CLOSE, //关闸门声
            BONUS_SOUND_GATE,       //小游戏开始时首宝石飞到木板上出现闸门声
            BONUS_SOUND_GATE_BIG,   //BONUS结束时宝石全部到闸门在闸门上变大的声音
            BONUS_SOUND_FILL_UP,    //火焰圈放大到3倍才有此声音
            BONUS_SOUND_BG_HEAD,    //小游戏BG声音
            BONUS_START_BG,         //BONUS 开始前背景声


            MAX
        }

        public SoundManager()
        {

        }
        /// <summary>
        /// Each slot holds only the most recent source of its type; a new one-shot overwrites the
        /// slot without stopping the previous one.
        /// </summary>
        static AudioSource[] aryPlaySound = new AudioSource[(int)SOUND_TYPE.MAX];
        static AudioSource[] aryLoopPlaySound = new AudioSource[(int)SOUND_TYPE.MAX];
        /// <summary>
        /// Counts playExplodeSound calls.
        /// </summary>
        static int m_iChannel = 0;
        /// <summary>
        /// A new loop of a type first stops and forgets the old loop of that type, so at most one
        /// tracked loop per type exists. The source is also returned to the caller.
        /// </summary>
        public static AudioSource playSound(SOUND_TYPE soindIdx, bool bLoop = false)
        {
            AudioSource audioSourceSetting = null;

            int iSoundIdx = (int)soindIdx;
            if (bLoop)
            {
                if (aryLoopPlaySound[iSoundIdx] != null)
                {
                    aryLoopPlaySound[iSoundIdx].Stop();
                    aryLoopPlaySound[iSoundIdx] = null;
                }
            }
            audioSourceSetting = SoundPlayer.PlaySound(CRes._Res.GetSound(iSoundIdx), bLoop);
            if (bLoop)
            {
                aryLoopPlaySound[iSoundIdx] = audioSourceSetting;
            }
            else
            {
                aryPlaySound[iSoundIdx] = audioSourceSetting;
            }

            return audioSourceSetting;
        }
        /// <summary>
        /// Stops both the looping and the one-shot slot of a type. Sources started by playGateSound
        /// or playExplodeSound are not stored, so this cannot stop them.
        /// </summary>
        public static void stopSound(SOUND_TYPE soindIdx)
        {
            int iSoundIdx = (int)soindIdx;
            if (aryLoopPlaySound[iSoundIdx] != null)
            {
                aryLoopPlaySound[iSoundIdx].Stop();
                aryLoopPlaySound[iSoundIdx] = null;
            }
            if (aryPlaySound[iSoundIdx] != null)
            {
                aryPlaySound[iSoundIdx].Stop();
                aryPlaySound[iSoundIdx] = null;
            }
        }

        public static void playGateSound()
        {
            SoundPlayer.PlaySound(CRes._Res.GetSound((int)SOUND_TYPE.BONUS_SOUND_GATE), false);
        }
        /// <summary>
        /// Plays the boom on odd-numbered calls only: calls 1, 3 and 5 play, while 2 and 4 are
        /// skipped.
        /// </summary>
        public static void playExplodeSound()
        {
            
            m_iChannel++;
            if ( m_iChannel % 2 != 0 )
                SoundPlayer.PlaySound(CRes._Res.GetSound((int)SOUND_TYPE.BONUS_SOUND_BOOM), false);
        }
        /// <summary>
        /// Both tables have length MAX, so one loop clears every slot of each.
        /// </summary>
        public static void stopAll()
        {
            for (int i = 0; i < aryLoopPlaySound.Length; ++i)
            {
                if (aryLoopPlaySound[i] != null)
                {
                    aryLoopPlaySound[i].Stop();
                    aryLoopPlaySound[i] = null;
                }
                if (aryPlaySound[i] != null)
                {
                    aryPlaySound[i].Stop();
                    aryPlaySound[i] = null;
                }
            }
        }
    }
}
