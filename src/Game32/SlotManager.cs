/*
 * Wraps one slot object that has an upper picture, a lower picture and a green frame effect. The
 * constructor caches their sprites and GSpriteAniCtrl components. Methods set sprite names of the
 * form "icon{n}_1" directly, or stage a new atlas and sprite on a controller by setting NextAtlas,
 * NextSprite and bNeedChange. SetInitSprite reads Game32Main's slot state to choose which pictures
 * to change.
 */
using UnityEngine;

namespace Game32
{
    public class SlotManager {

        private GameObject slotObj;
        private GameObject greenFrameEffect;
        private GameObject uppic, downpic;

        private GSpriteAniCtrl uppicAniCtrl;
        private GSpriteAniCtrl downpicAniCtrl;
        private GSpriteAniCtrl frameAniCtrl;

        private UISprite uppicSprite;
        private UISprite downpicSprite;

        private string explosionEffectSprite = "skull_1";

        /// <summary>
        /// Requires children "greenframeEffect", "uppic" and "downpic"; a missing one throws here.
        /// </summary>
        public SlotManager(GameObject obj, int id)
        {
            slotObj = obj;
            greenFrameEffect = slotObj.transform.Find("greenframeEffect").gameObject;
            uppic = slotObj.transform.Find("uppic").gameObject;
            downpic = slotObj.transform.Find("downpic").gameObject;

            uppicAniCtrl = slotObj.transform.Find("uppic").GetComponent<GSpriteAniCtrl>();
            downpicAniCtrl = slotObj.transform.Find("downpic").GetComponent<GSpriteAniCtrl>();
            frameAniCtrl = greenFrameEffect.GetComponent<GSpriteAniCtrl>();

            uppicSprite = uppic.GetComponent<UISprite>();
            downpicSprite = downpic.GetComponent<UISprite>();

        }

        /// <summary>
        /// The index is shifted down by one: oriField 1 gives "icon0_1". In downpic state only the
        /// lower picture changes, in uppic state both change, and in other states nothing changes.
        /// </summary>
        public void SetInitSprite(int oriField) {
            uppic = slotObj.transform.Find("uppic").gameObject;
            downpic = slotObj.transform.Find("downpic").gameObject;
            if(Game32Main.GetInstance.currentSlotState == Game32Main.SlotState.downpic)
                downpic.GetComponent<UISprite>().spriteName = "icon" + (oriField - 1) + "_1";
            else if(Game32Main.GetInstance.currentSlotState == Game32Main.SlotState.uppic)
            {
                uppic.GetComponent<UISprite>().spriteName = "icon" + (oriField - 1) + "_1";
				downpic.GetComponent<UISprite>().spriteName = "icon" + (oriField - 1) + "_1";
            }
        }

        public void SetGreenFrameEffect(bool isShow)
        {
            greenFrameEffect.SetActive(isShow);
            frameAniCtrl.bPlayOnce = isShow;
        }

        /// <summary>
        /// Upper sprites whose name contains "icon0" get two play passes, others get one; isShow is
        /// passed to bPlayOnce.
        /// </summary>
        public void SetSlotAni(bool isShow)
        {
            if(uppic.GetComponent<UISprite>().spriteName.Contains("icon0"))
                uppicAniCtrl.nPlayTimes = 2;
            else
                uppicAniCtrl.nPlayTimes = 1;

            uppicAniCtrl.enabled = true;
            uppicAniCtrl.bPlayOnce = isShow;
        }
        public void SetSlotAniSpecial(bool isShow)
        {
            downpicAniCtrl.enabled = true;
            downpicAniCtrl.bPlayOnce = isShow;
        }
        /// <summary>
        /// Reflects only the upper controller; the lower and frame controllers are not checked.
        /// </summary>
        public bool IsAnimationEnd()
        {
            return uppicAniCtrl.bIsPlayEnd;
        }

        /// <summary>
        /// Switches the upper picture to the "frame_" prefix and shows "skull_1" from the given
        /// atlas.
        /// </summary>
        public void SetGreenExplosionEffect(UIAtlas atlas)
        {
            uppicAniCtrl.mPrefix = "frame_";
            uppicSprite.atlas= atlas;
            uppicSprite.spriteName = explosionEffectSprite;
        }

        /// <summary>
        /// Result "0" plays at 20 fps and any other at 15. Example: result "3" stages "icon3_1" on
        /// the given atlas at 15 fps.
        /// </summary>
        public void OnRevertResult(string  result ,UIAtlas atlas)
        {
            if (result == "0")
            {
                uppicAniCtrl.mFPS=20;
            }
            else {
                uppicAniCtrl.mFPS=15;
            }
            uppicAniCtrl.mPrefix = "icon";
            uppicAniCtrl.NextAtlas = atlas;
            uppicAniCtrl.NextSprite = "icon" + result + "_1";
            uppicAniCtrl.bNeedChange = true;

        }
        /// <summary>
        /// The lower sprite is renamed at once, and the same name is also staged on its controller.
        /// </summary>
        public void OnMarryResult(string result, UIAtlas atlas)
        {
            downpicSprite.spriteName = "icon" + result + "_1";
            downpicAniCtrl.mPrefix = "icon";
            downpicAniCtrl.NextAtlas = atlas;
            downpicAniCtrl.NextSprite = "icon" + result + "_1";
            downpicAniCtrl.bNeedChange = true;

        }

        public void SetIcon0()
        {
            downpicSprite.spriteName = "icon0_1";
        }

        public void SetSlotActive(bool isShow)
        {
            slotObj.SetActive(isShow);
           
        }
    }
}
