/*
 * Wraps one slot object found by child name. It holds the upper and lower picture sprites and
 * three icon animation sprites with their GSpriteAniCtrl components. SetIconInitSprite sets the
 * resting picture according to Game05Main's current slot state. IconAniPlay hides the upper
 * picture and plays the icon animation chosen by index, storing the index so IsAnimationEnd polls
 * the same animation and IconAniEnd hides it and shows the picture again.
 */
using UnityEngine;

namespace Game05
{
    /// <summary>
    /// Slot内容设定
    /// </summary>
    public class Game05SlotManager
    {
        private GameObject slotObj;
        private GameObject uppic;
        private UISprite uppicSprite;
        private GameObject downpic;
        private UISprite icon0AniSprite;
        private UISprite icon1AniSprite;
        private UISprite icon2AniSprite;
        private GSpriteAniCtrl icon0AniAniCtrl;
        private GSpriteAniCtrl icon1AniAniCtrl;
        private GSpriteAniCtrl icon2AniAniCtrl;
        private int currentIndex = 0;

        /// <summary>
        /// Needs children named uppic, downpic, IconAni0, IconAni1 and IconAni2; if one is missing,
        /// Find returns null and the next member access throws.
        /// </summary>
        public Game05SlotManager(GameObject obj, int id)
        {
            slotObj = obj;
            uppic = slotObj.transform.Find("uppic").gameObject;
            downpic = slotObj.transform.Find("downpic").gameObject;
            icon0AniSprite = obj.transform.Find("IconAni0").GetComponent<UISprite>();
            icon1AniSprite = obj.transform.Find("IconAni1").GetComponent<UISprite>();
            icon2AniSprite = obj.transform.Find("IconAni2").GetComponent<UISprite>();
            uppicSprite = uppic.GetComponent<UISprite>();
            icon0AniAniCtrl = icon0AniSprite.GetComponent<GSpriteAniCtrl>();
            icon1AniAniCtrl = icon1AniSprite.GetComponent<GSpriteAniCtrl>();
            icon2AniAniCtrl = icon2AniSprite.GetComponent<GSpriteAniCtrl>();
        }

        /// <summary>
        /// 設定Slot上/下方圖片
        /// </summary>
        /// <param name="initSprite">圖片</param>
        public void SetIconInitSprite(string initSprite)
        {

            // The children are looked up again on every call, replacing the references taken in
            // the constructor.
            uppic = slotObj.transform.Find("uppic").gameObject;
            downpic = slotObj.transform.Find("downpic").gameObject;

            if (Game05Main.GetInstance.currentSlotState == Game05Main.SlotState.downpic)
            {
                downpic.GetComponent<UISprite>().spriteName = initSprite;
            }
            else if (Game05Main.GetInstance.currentSlotState == Game05Main.SlotState.uppic)
            {
                uppic.GetComponent<UISprite>().spriteName = initSprite;
            }
            else if (Game05Main.GetInstance.currentSlotState == Game05Main.SlotState.both)
            {
                uppic.GetComponent<UISprite>().spriteName = initSprite;
                downpic.GetComponent<UISprite>().spriteName = initSprite;
            }
        }

        /// <summary>
        /// 播放归位动画
        /// </summary>
        /// <param name="index">Slot编号</param>
        public void IconAniPlay(int index, string sprite)
        {
            currentIndex = index;
            uppicSprite.alpha = 0;

            // Indices 0 to 3 play on IconAni0, 4 to 7 on IconAni1 and 8 to 11 on IconAni2; index
            // 6, for example, uses IconAni1. Any other index still hides the upper picture but
            // starts no animation.
            if (index == 0 || index == 1 || index == 2 || index == 3)
            {
                icon0AniSprite.spriteName = sprite;
                icon0AniSprite.alpha = 1;
                icon0AniAniCtrl.mPrefix = sprite;
                icon0AniAniCtrl.enabled = true;
                icon0AniAniCtrl.bPlayOnce = true;
              }
            else if (index == 4 || index == 5 || index == 6 || index == 7)
            {
                icon1AniSprite.spriteName = sprite;
                icon1AniSprite.alpha = 1;
                icon1AniAniCtrl.mPrefix = sprite;
                icon1AniAniCtrl.enabled = true;
                icon1AniAniCtrl.bPlayOnce = true;
               }
            else if (index == 8 || index == 9 || index == 10 || index == 11)
            {
                icon2AniSprite.spriteName = sprite;
                icon2AniSprite.alpha = 1;
                icon2AniAniCtrl.mPrefix = sprite;
                icon2AniAniCtrl.enabled = true;
                icon2AniAniCtrl.bPlayOnce = true;
            }
        }

        /// <summary>
        /// 关闭归位动画
        /// </summary>
        public void IconAniEnd()
        {
            // Uses the index stored by IconAniPlay, then shows the upper picture again and sets
            // the index back to 0.
            if (currentIndex == 0 || currentIndex == 1 || currentIndex == 2 || currentIndex == 3)
            {
                icon0AniSprite.alpha = 0;
            }
            else if (currentIndex == 4 || currentIndex == 5 || currentIndex == 6 || currentIndex == 7)
            {
                icon1AniSprite.alpha = 0;
            }
            else if (currentIndex == 8 || currentIndex == 9 || currentIndex == 10 || currentIndex == 11)
            {
                icon2AniSprite.alpha = 0;
            }
            uppicSprite.alpha = 1;
            // Because 0 is also a valid index, IsAnimationEnd reports the IconAni0 controller
            // after this call.
            currentIndex = 0;
        }

        /// <summary>
        /// 检查归位动画是否播放完
        /// </summary>
        /// <returns>播放结束</returns>
        public bool IsAnimationEnd()
        {
            if (currentIndex == 0 || currentIndex == 1 || currentIndex == 2 || currentIndex == 3)
            {
                return icon0AniAniCtrl.bIsPlayEnd;
            }
            else if (currentIndex == 4 || currentIndex == 5 || currentIndex == 6 || currentIndex == 7)
            {
                return icon1AniAniCtrl.bIsPlayEnd;
            }
            else if (currentIndex == 8 || currentIndex == 9 || currentIndex == 10 || currentIndex == 11)
            {
                return icon2AniAniCtrl.bIsPlayEnd;
            }
            // Reached only when the stored index is outside 0 to 11.
            return false;
        }
    }
}
