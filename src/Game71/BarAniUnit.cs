/*
 * Plays a looping sprite-frame animation for one bar icon. show starts cycling frames whose names
 * come from the icon index, and Update advances one frame every second call. close, through init,
 * hides the sprite and resets every counter. BarMgr sets the icon through BarIconIndex before
 * showing.
 */
using UnityEngine;

namespace Game71
{
    public class BarAniUnit : MonoBehaviour
    {
        private string SpriteSymbol = "_";
        [SerializeField]
        private UISprite Sprite;
        [SerializeField]
        private int SpriteMaxCount = 16;

        private int IconIndex, SpriteIndex;
        private bool isShow;


        private int tick;

        public int BarIconIndex
        {
            set { this.IconIndex = value; }
            get { return this.IconIndex; }
        }

        public void init()
        {
            this.isShow      = false;
            this.tick        = 0;
            this.IconIndex   = 0;
            this.SpriteIndex = 0;

            this.Sprite.gameObject.SetActive(false);
        }

        public void setAtlas(UIAtlas atlas)
        {
            this.Sprite.atlas = atlas;
        }

        public void show()
        {
            this.Sprite.spriteName = this.getSpriteName(this.SpriteIndex);
            this.Sprite.gameObject.SetActive(true);
            this.isShow = true;
        }

        void Update()
        {
            if (this.isShow == false) 
            {
                return;
            }

            // tick alternates between 0 and 1: an odd tick is only reset to 0, so frames advance
            // on every other Update.
            if ((this.tick & 0x01) == 0x01) 
            {
                this.tick = 0;
                return;
            }

            this.tick++;

            this.Sprite.spriteName = this.getSpriteName(this.SpriteIndex);

            this.SpriteIndex++;
            // After frame SpriteMaxCount−1 (15 by default) the index wraps back to 0.
            if (this.SpriteIndex >= this.SpriteMaxCount)
            {
                this.SpriteIndex = 0;
            }
        }

        public void close()
        {
            this.init();
        }

        private string getSpriteName(int spriteIndex)
        {
            // For frame 7 this gives the icon's base name, then "_", then "07", because
            // ToString("00") pads to two digits.
            string name = GameProperty.ICON_SPRITE_NAMES[this.IconIndex] + this.SpriteSymbol + spriteIndex.ToString("00");
            return name;
        }
    }
}
