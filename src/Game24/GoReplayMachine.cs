/*
 * Controls the Replay and GoGOChance panels. Each panel has a background animation and two star
 * animations, which are always started and stopped together through ResetSetTimeShowState.
 * startGogoLight and stopGogoLight switch the GoGo effect and isGoGOChanceLight on and off.
 * ReplayLightActive does the same for Replay and plays a sound when showing. Sound choices read
 * bountyRound and bountyTimes from game24Main, which must be assigned before those calls. Reset
 * stops both effects.
 */
using UnityEngine;

namespace Game24
{
    public class GoReplayMachine : MonoBehaviour
    {
        Transform Replay;
        Transform GoGOChance;
        GameObject replay;
        GSpriteAniCtrl replay_Anim;
        GSpriteAniCtrl star0R;
        GSpriteAniCtrl star1R;

        /// <summary>
        /// Set by startGogoLight and cleared by stopGogoLight, so other code can tell whether the
        /// GoGo effect is showing.
        /// </summary>
        public bool isGoGOChanceLight;
        public Game24Main game24Main;

        GameObject GoGOChanceShine;
        GSpriteAniCtrl GoGOChanceShine_Anim;
        GSpriteAniCtrl star0G;
        GSpriteAniCtrl star1G;

        void Awake()
        {
            this.Replay = this.gameObject.transform.Find("SecondPanel/Replay");
            this.GoGOChance = this.gameObject.transform.Find("SecondPanel/GoGOChance");

            replay = this.Replay.transform.Find("ReplayBG").gameObject;
            replay_Anim = replay.transform.GetComponent<GSpriteAniCtrl>();

            star0R = this.Replay.transform.Find("star0").GetComponent<GSpriteAniCtrl>();
            star1R = this.Replay.transform.Find("star1").GetComponent<GSpriteAniCtrl>();

            GoGOChanceShine = this.GoGOChance.transform.Find("GoGOChanceShine").gameObject;
            GoGOChanceShine_Anim = GoGOChanceShine.transform.GetComponent<GSpriteAniCtrl>();

            star0G = this.GoGOChance.transform.Find("star0").GetComponent<GSpriteAniCtrl>();
            star1G = this.GoGOChance.transform.Find("star1").GetComponent<GSpriteAniCtrl>();
        }

        public void SetIntoGOGOShine()
        {
            // The same five settings go to the shine and both stars so that they run in step.
            GoGOChanceShine_Anim.ResetSetTimeShowState(2, 2, 10, 4, 1);
            star0G.ResetSetTimeShowState(2, 2, 10, 4, 1);
            star1G.ResetSetTimeShowState(2, 2, 10, 4, 1);
        }

        public void startGogoLight()
        {
            isGoGOChanceLight = true;
            // The GoGo loop sound starts only outside a bounty round, that is, when bountyRound is
            // 0.
            if (game24Main.bountyRound == 0)
            {
                SoundManager.GetInstance.LoopSoundPlay(SoundManager.AllLoopSoundName.gogoChanceSound, 5);
            }
            // With false this call does nothing, since GoGoIconEffectActive acts only when given
            // true.
            GoGoIconEffectActive(false);
            GoGOChanceShine_Anim.enabled = true;
            GoGOChanceShine_Anim.ResetSetTimeShowState(4, 1, 0, 0, 0);
            star0G.ResetSetTimeShowState(4, 1, 0, 0, 0);
            star1G.ResetSetTimeShowState(4, 1, 0, 0, 0);
        }

        public void stopGogoLight()
        {
            isGoGOChanceLight = false;
            // Stopping mirrors starting in reverse: start enables and then configures, stop zeroes
            // the settings and then disables.
            GoGOChanceShine_Anim.ResetSetTimeShowState(0, 0, 0, 0, 0);
            star0G.ResetSetTimeShowState(0, 0, 0, 0, 0);
            star1G.ResetSetTimeShowState(0, 0, 0, 0, 0);
            GoGOChanceShine_Anim.enabled = false;
        }

        public void GoGoIconEffectActive(bool _show)
        {
            if (_show)
            {
                // 這邊去除Go聲音
                SoundManager.GetInstance.LoopSoundStop(SoundManager.AllLoopSoundName.gogoChanceSound);
                // The bounty loop is chosen by bountyTimes: 9 or more plays bigChance and stops
                // bonusChance, while 8 or less does the opposite. With bountyRound 0 neither loop
                // is touched.
                if (game24Main.bountyRound > 0 && game24Main.bountyTimes > 8)
                {
                    SoundManager.GetInstance.LoopSoundPlay(SoundManager.AllLoopSoundName.bigChance, 7);
                    SoundManager.GetInstance.LoopSoundStop(SoundManager.AllLoopSoundName.bonusChance);
                }
                else if (game24Main.bountyRound > 0 && game24Main.bountyTimes < 9)
                {
                    SoundManager.GetInstance.LoopSoundPlay(SoundManager.AllLoopSoundName.bonusChance, 8);
                    SoundManager.GetInstance.LoopSoundStop(SoundManager.AllLoopSoundName.bigChance);
                }
            }
        }

        public void ReplayLightActive(bool _show)
        {
            if (_show)
            {
                AudioSource pop = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(1), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                replay_Anim.enabled = true;
                // The stars get the same settings as the background so the Replay panel animates
                // as one.
                replay_Anim.ResetSetTimeShowState(3, 1, 0, 0, 0);
                star0R.ResetSetTimeShowState(3, 1, 0, 0, 0);
                star1R.ResetSetTimeShowState(3, 1, 0, 0, 0);
            }
            else if (!_show)
            {
                replay_Anim.ResetSetTimeShowState(0, 0, 0, 0, 0);
                star0R.ResetSetTimeShowState(0, 0, 0, 0, 0);
                star1R.ResetSetTimeShowState(0, 0, 0, 0, 0);
                replay_Anim.enabled = false;
            }
        }

        public void Reset()
        {
            // Stops both panels so the next round starts with both effects dark.
            stopGogoLight();
            ReplayLightActive(false);
        }
    }

}
