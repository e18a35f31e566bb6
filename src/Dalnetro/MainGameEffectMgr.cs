/*
 * Relays calls to the Game59Main singleton: the "Finished" methods report that a bonus or free
 * game title has finished, and the "End" methods pass false to the matching title-playing flag.
 */
using UnityEngine;

namespace Dalnetro
{
    public class MainGameEffectMgr : MonoBehaviour
    {
        public void SetBonusGameTitleAniFinished()
        {
            Game59Main.instance.SetBonusGameTitleAniFinished();
        }

        public void SetBonusGameTitleAniEnd()
        {
            Game59Main.instance.BonusGameTitleAniIsPlay(false);
        }

        public void SetFreeGameTitleAniFinished()
        {
            Game59Main.instance.SetFreeGameTitleAniFinished();
        }

        public void SetFreeGameTitleAniEnd()
        {
            Game59Main.instance.FreeGameTitleAniIsPlay(false);
        }
    }
}
