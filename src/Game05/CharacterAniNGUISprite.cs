/*
 * Wraps the GSpriteAniCtrl on a character object. Init must run first to fetch the controller;
 * after that SpriteAniPlay starts it, CheckWitchEnd polls its end flag and Reset rewinds it.
 */
using UnityEngine;

namespace Game05
{
    /// <summary>
    /// 此脚本主要用于控制 Character动画
    /// </summary>
    public class CharacterAniNGUISprite : MonoBehaviour
    {
        private GameObject character;
        private GSpriteAniCtrl spriteAni;

        [HideInInspector]
        public bool IsEnd;

        public void Init(GameObject obj)
        {
            character = obj;
            spriteAni = character.GetComponent<GSpriteAniCtrl>();
        }

        /// 动画播放
        public void SpriteAniPlay(int loopTimes)
        {
            spriteAni.nPlayTimes = loopTimes;
            spriteAni.enabled = true;
            spriteAni.bPlayOnce = true;
            // Only a loop count of exactly 1 sets bStopAtOnce, and Reset clears that flag before
            // calling the controller's own Reset.
            if (loopTimes == 1)
            {
                spriteAni.bStopAtOnce = true;
            }
        }

        /// 检查动画是否播放完
        public bool CheckWitchEnd()
        {
            return spriteAni.bIsPlayEnd;
        }

        /// 重置动画
        public void Reset()
        {
            spriteAni.bStopAtOnce = false;
            spriteAni.Reset();
        }
    }
}
