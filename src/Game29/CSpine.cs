/*
 * Plays an angel-versus-demon fight on two Spine skeletons and shows a lock animation on the
 * winning side; index 0 is the angel and index 1 the demon. init starts both entry clips. When
 * both have completed, setSpineResult picks the lose and win clips from the chosen side and the
 * result string. Completion handlers then chain each side into its next clip, raise the lock and
 * call goFreeGame, while Spine events switch particle effects and raise FightEnd and SpineAniEnd
 * for listeners. Handlers are attached in Start and again in SpineReset, which also rebuilds both
 * skeletons and clears the round state.
 */
using System;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace Game29
{
    //CSpine의 주요 내용은 메인테이블 잠금관련 CSpine 이라고 보시면 됩니다.
    //마귀, 천사 탭화면 SkeletonAnimation 클래스 어레이
    //메인테이블[2] 잠금화면 Skeleton_Anim 클래스 어레이
    public class CSpine : MonoBehaviour
    {
        /// <summary>
        /// Raised at most once per round, on the first spark event outside the no-bet win clip; the
        /// m_bEnd flag stops repeats.
        /// </summary>
        public delegate void Delegate();
        public Delegate FightEnd;

          /// <summary>
          /// Called with 1 and then 2 when a win clip starts, and with 2 alone when a no-bet win
          /// clip completes.
          /// </summary>
          public delegate void funDelegate(int index);
        public funDelegate SpineAniEnd;

        //잠금 Anim 스트링
         string[] m_sLockAniName= { "01_start4","02_loop2","03_finish"};

        //대전애니메이션
         string[] m_sDemonAniName = { "ani01_standby4", "ani02_connect3", "ani03_wild5", "ani04_entry_only", "ani05_lose","ani05_win","ani05_win_nobet" };
         /// <summary>
         /// Both name tables share one index layout: 0 standby, 1 connect, 2 wild, 3 entry, 4 lose,
         /// 5 win, 6 no-bet win. Only the standby names differ, and setDemonAni and setAngleAni
         /// index into them.
         /// </summary>
         string[] m_sAngelAniName = { "ani01_standby5", "ani02_connect3", "ani03_wild5", "ani04_entry_only", "ani05_lose","ani05_win", "ani05_win_nobet" };


        //Skeleton Anim Ani
        public SkeletonAnimation[] m_Lock;

        /// <summary>
        /// Index 0 is the angel skeleton and index 1 the demon, as wired in Start; m_Lock uses the
        /// same two slots for each side's lock.
        /// </summary>
        public SkeletonAnimation[] m_Skeleton;

        //Effect
        public GameObject[] m_EffectParticle;

        /// <summary>
        /// Free-game effects toggled by setFreeEffect; SpineReset hides the first two.
        /// </summary>
        public GameObject[] m_EffectFreGame;

        //잠금화면 활성화 유닛 배열번호
        int m_iLockIndex = 0;

        //선택된 유닛
        int m_iChoose=0;


        /// <summary>
        /// Set when FightEnd fires so later spark events in the same round do not fire it again;
        /// cleared by init and SpineReset.
        /// </summary>
        bool m_bEnd = false;

        /// <summary>
        /// Result text from init; the value "nobet" selects the no-bet win clip in setSpineResult.
        /// </summary>
        string sResult = string.Empty;
        /// <summary>
        /// Counts finished entry clips; setSpineResult acts only when it reaches 2, that is once
        /// both sides have finished, then resets it.
        /// </summary>
        private int Icount = 0;
        

        private void Start()
        {
            //완료시 Demon Complete호출
            m_Skeleton[1].state.Complete += DemonComplete;
            // Starts and events from both skeletons go to shared handlers, but completions go to a
            // per-side handler, so each switch on clip name knows which side finished.
            m_Skeleton[0].state.Complete += AngelComplete;

            //두번 반복하여 Ani 라인트래일, 히트 이펙트 제어
            for (int i = 0; i < 2; i++)
            {
                m_Skeleton[i].state.Event += spineEvent;
                m_Skeleton[i].state.Start += AniStart;
                m_Lock[i].state.Complete += LockComplete;
                // Locks stay hidden until a win clip completes and DemonComplete or AngelComplete
                // shows the winner's lock.
                m_Lock[i].gameObject.SetActive(false);
            }

            for(int i=0; i < m_EffectParticle.Length;i ++)
            {
                m_EffectParticle[i].SetActive(false);
            }

            //초기화
            m_iChoose = 0;
            sResult = string.Empty; 

        }

       
        /// <summary>
        /// Starts a round: both sides play their entry clip (index 3), whose completions drive
        /// setSpineResult. Only choose values 1 and 2 produce result clips there.
        /// </summary>
        public void init(int choose, string name)
        {
            setAngleAni(3);
            setDemonAni(3);
            m_iChoose = choose;
            sResult = name;
            m_bEnd = false;
        }

        void SetAnimation(int no,string anim, bool loop)
        {
           
            // Clearing first drops any running clip so the new one starts at once on track 0; the
            // object is activated because lose completions hide it.
            m_Skeleton[no].state.ClearTracks();
            TrackEntry track = m_Skeleton[no].state.SetAnimation(0, anim, loop);
            m_Skeleton[no].gameObject.SetActive(true);
        }

        void spineEvent(TrackEntry track, Spine.Event e)
        {
            string eventString = e.String;
            // Only the text before the first newline of the event's string picks the case, so any
            // further lines are ignored.
            string[] eventStr = eventString.Split('\n');

            switch (eventStr[0])
            {
                case "angel_attack_trail":
                    // The trail events use the event's integer as a switch: 1 shows the trail, any
                    // other value hides it.
                    if(e.Int==1)
                        m_EffectParticle[2].SetActive(true);
                    else
                        m_EffectParticle[2].SetActive(false);

                    break;

                case "devil_attack_trail":
                    if (e.Int == 1)
                        m_EffectParticle[1].SetActive(true);
                    else
                        m_EffectParticle[1].SetActive(false);

                    break;

                case "spark":
                case "sparkB":
                    m_EffectParticle[0].SetActive(true);
                    // Example: a spark during ani05_win fires FightEnd once, while the same event
                    // during ani05_win_nobet only shows the spark effect.
                    if(track.animation.name.ToString() != "ani05_win_nobet" )
                    {
                       if (m_bEnd == false)
                        {
                            m_bEnd = true;
                
                            if (FightEnd != null)
                            {
                                FightEnd();
                            }
                        }
                    }

                    break;

                case "explosiontrail_Particle_angel":
                    m_EffectParticle[3].SetActive(true);
                    break;

                case "explosion_B":
                    m_EffectParticle[4].SetActive(true);
                    break;

                case "explosiontrail_Particle_devil":
                    m_EffectParticle[5].SetActive(true);
                    break;

                case "explosion_P":
                    m_EffectParticle[6].SetActive(true);
                    break;

                case "linelight_trail_angel":
                    m_EffectParticle[7].SetActive(true);
                    break;

                case "linelight_trail_devil":
                    m_EffectParticle[8].SetActive(true);
                    break;

                case "posbonefollower_angel":
                    m_EffectParticle[9].SetActive(true);
                    break;

                case "posbonefollower_devil":
                    m_EffectParticle[10].SetActive(true);
                    break;

                case "pan_devil":
                    // The devil pan passes 3 and the angel pan passes 2 to the free-game
                    // background.
                    GameRoot.instance.m_MainGame.m_FreeGame.setFreeBgMove(3);
                    break;


                case "pan_Angel":
                    GameRoot.instance.m_MainGame.m_FreeGame.setFreeBgMove(2);

                    break;
            }

        }



        void AniStart(TrackEntry track)
        {
            
            // SpineAniEnd is raised with 1 then 2 as soon as a win clip starts, before it
            // completes.
            if(track.animation.name.ToString() == "ani05_win")
            {
                if (SpineAniEnd!=null)
                {
                    SpineAniEnd(1);
                    SpineAniEnd(2);
                }
            }
            else if(track.animation.name.ToString() == "ani05_win_nobet")
            {
                
            }
        }


        //마귀 Ani 완료시 호출
        void DemonComplete(TrackEntry track)
        {
            // Each finished demon clip picks the next step: connect loops standby, entry feeds
            // setSpineResult, lose hides the demon, win moves to wild and raises the demon lock,
            // wild loops standby and hands over to the free game.
            if (track.animation.name.ToString() == "ani02_connect3")
            {
                setDemonAni(0, true);
                // Turns off the demon bone-follower effect, which setLockAni's finish step
                // switches on.
                m_EffectParticle[10].SetActive(false);
            }
            else if (track.animation.name.ToString() == "ani04_entry_only")
            {
                setSpineResult();
            }
            else if (track.animation.name.ToString() == "ani05_lose")
            {
                //패배
                setDemonAni(0);
                m_Skeleton[1].gameObject.SetActive(false);

            }
            else if (track.animation.name.ToString() == "ani05_win_nobet")
            {
                if (SpineAniEnd != null)
                {
                    SpineAniEnd(2);
                }
            }
            else if (track.animation.name.ToString() == "ani05_win")
            {
                // After winning, the demon plays its wild clip (index 2), whose completion leads
                // to goFreeGame.
                setDemonAni(2);

                m_Lock[0].gameObject.SetActive(true);
                //마귀 잠김
                setLockAni(0, 0);

                // Remembered so setLockAni's finish step plays on this lock.
                m_iLockIndex = 0;
            }
            else if(track.animation.name.ToString()== "ani03_wild5")
            {
                setDemonAni(0, true);
                goFreeGame();
            }
         
        }


        void AngelComplete(TrackEntry track)
        {
            // Mirrors DemonComplete for the angel, using skeleton 0, lock 1 and effect 9.
            if (track.animation.name.ToString() == "ani02_connect3")
            {
                setAngleAni(0, true);
                m_EffectParticle[9].SetActive(false);
            }
            else if (track.animation.name.ToString() == "ani04_entry_only")
            {
                setSpineResult();
            }
            else if (track.animation.name.ToString() == "ani05_lose")
            {
                setAngleAni(0);
                m_Skeleton[0].gameObject.SetActive(false);

            }
            else if (track.animation.name.ToString() == "ani05_win_nobet")
            {
                if (SpineAniEnd != null)
                {
                    SpineAniEnd(2);
                }

            }
            else if (track.animation.name.ToString() == "ani05_win")
            {
                setAngleAni(2);

                m_Lock[1].gameObject.SetActive(true);
                //천사 잠김
                setLockAni(1, 0);
                m_iLockIndex = 1;
            }
            else if (track.animation.name.ToString() == "ani03_wild5")
            {
                setAngleAni(0, true);
                goFreeGame();
            }

        }

        void LockComplete(TrackEntry track)
        {

            // Only the end of the start clip acts here, matched by the track's string form. When
            // choose is 1 it loops lock 1 with sound 46, otherwise lock 0 with sound 45; this
            // follows m_iChoose, not m_iLockIndex.
            if (track.ToString() == "01_start4")
            {
                //도박사
                if (m_iChoose == 1)
                {
                    //잠금 수정
                    setLockAni(1, 1, true);
                    SoundManager.GetInstance.PlaySound_Lock(46);

                }
                else
                {
                    //잠금 보너스 일반
                    setLockAni(0, 1, true);
                    SoundManager.GetInstance.PlaySound_Lock(45);
                }

                // Hides the two explosion effects before handing over to the free game.
                m_EffectParticle[4].SetActive(false);
                m_EffectParticle[6].SetActive(false);

                goFreeGame();
            }
        }

        public void setSpineResult()
        {
            
            // Example: the angel entry ends, Icount becomes 1 and nothing plays; the demon entry
            // ends, Icount becomes 2, the result clips play and Icount returns to 0.
            Icount += 1;
            if (Icount == 2)
            {

                //마귀 선택 승리
                if (m_iChoose == 1 && sResult != "nobet")
                {
                    // With choose 1 and a normal result the demon plays lose (4) and the angel
                    // plays win (5); with "nobet" the angel plays the no-bet win (6) instead.
                    // Choose 2 swaps the sides.
                    setDemonAni(4);
                    setAngleAni(5);
                }
                //마귀 무승부
                else if (m_iChoose == 1 && sResult == "nobet")
                {
                    setDemonAni(4);
                    setAngleAni(6);
                }
                //천사
                else if (m_iChoose == 2 && sResult != "nobet")
                {
                    setDemonAni(5);
                    setAngleAni(4);
                }
                else if (m_iChoose == 2 && sResult == "nobet")
                {
                    setDemonAni(6);
                    setAngleAni(4);
                }

                // Reset even when choose matches no branch, so the next round counts from zero.
                Icount = 0;
            } 
        }

        public void setSkeletontActive(int index, bool b)
        {
        }


        //Angle 스파인
        public void setAngleAni(int index, bool loop = false)
        {
            // Slot 0 is the angel skeleton; loop defaults to false so the completion handlers
            // fire.
            SetAnimation(0, m_sAngelAniName[index], loop);
        }


        //Demon 스파인
        public void setDemonAni(int index, bool loop = false)
        {
            
            SetAnimation(1, m_sDemonAniName[index], loop);
        }

        //잠금화면 AnimIndex: 0~2 0 start, 1 loop, 2 finish 
        public void setLockAni(int count, int index, bool loop = false)
        {
            // The finish clip (index 2) ignores count and plays on the lock saved by the last win,
            // m_iLockIndex. It stops the lock sound and shows effect 10 with sound 49 for lock 0,
            // or effect 9 with sound 50 for lock 1. Other indexes play on m_Lock[count].
            if (index == 2)
            {
                SoundManager.GetInstance.StopSound_Lock();
                m_Lock[m_iLockIndex].state.ClearTracks();

                TrackEntry track = m_Lock[m_iLockIndex].state.SetAnimation(0, m_sLockAniName[index], loop);
                if (m_iLockIndex == 0)
                {
                    m_EffectParticle[10].SetActive(true);
                  SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(49));
                }
                else
                {
                    m_EffectParticle[9].SetActive(true);
                    AudioSource audioSource = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(50));

                }
                
            }
            else
            {
                m_Lock[count].state.ClearTracks();
                TrackEntry track = m_Lock[count].state.SetAnimation(0, m_sLockAniName[index], loop);
            }
        }

        //0 : spark,1 : devil_attack_trail,2 : angel_attack_trail,3 : explosiontrail_Particle_angel,4 : explosion_B,
        //5 : explosiontrail_Particle_devil,6 : explosion_P,7 : linelight_trail_angel,8 : linelight_trail_devil,
        //9: posbonefollower_angel,10:posbonefollower_devil
        public void setEffect(int index, bool b)
        {
           
            // index follows the table above; an index outside the array throws
            // IndexOutOfRangeException.
            m_EffectParticle[index].gameObject.SetActive(b);
        }

        public void setFreeEffect(int index, bool b)
        {
            m_EffectFreGame[index].gameObject.SetActive(b);
        }

        public void SpineReset()
        {
            for (int i = 0; i < 2; i++)
            {
                // Initialize(true) rebuilds each skeleton, so the handlers that Start attached are
                // attached again below.
                m_Skeleton[i].Initialize(true);
                m_Lock[i].Initialize(true);
            }

            m_Skeleton[1].state.Complete += DemonComplete;
            m_Skeleton[0].state.Complete += AngelComplete;

            setAngleAni(3);
            setDemonAni(3);

            //주요 이벤트, 완료 이벤트, 애니 변경시 이벤트
            for (int i = 0; i < 2; i++)
            {
                m_Skeleton[i].state.Event += spineEvent;
                m_Skeleton[i].state.Start += AniStart;
                m_Lock[i].state.Complete += LockComplete;

                // Each lock is set to its start clip and hidden, ready for the next win.
                TrackEntry track = m_Lock[i].state.SetAnimation(0, m_sLockAniName[0], false);

                m_Lock[i].gameObject.SetActive(false);
                m_EffectFreGame[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < m_EffectParticle.Length; i++)
            {
                m_EffectParticle[i].SetActive(false);
            }

            //초기화
            m_iChoose = 0;
            sResult = string.Empty;
            // Lets the next round's first spark raise FightEnd again.
            m_bEnd = false;
        }

        void goFreeGame()
        {
            // Reached from the wild clip completions and from LockComplete.
            GameRoot.instance.m_MainGame.FreeGameWaitFinish();
     
        }
    }
}
