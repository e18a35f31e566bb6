/*
 * Makes a sprite frame blink. FrameShine shows the object, and Update then switches the sprite
 * between blank and "bga_002" every ShineSpeed frames. FrameReset hides the object, stops the
 * blinking and restores the sprite. Awake caches the GameObject and its UISprite, and every later
 * call depends on both.
 */
using UnityEngine;

namespace Game06
{
    public class Game06FrameUnit : MonoBehaviour
    {
        private enum Anim_State
        {
            IDLE,
            ShineFrame
        }

        private GameObject Myself;
        private UISprite Mysprite;
        private int timeCount;
        public int ShineSpeed;
        private Anim_State m_State = Anim_State.IDLE;

        // Use this for initialization
        void Awake()
        {
            this.Myself = this.gameObject;
            this.Mysprite = this.Myself.GetComponent<UISprite>();
        }

        // Update is called once per frame
        void Update()
        {
            switch (this.m_State)
            {
                case Anim_State.ShineFrame:
                    this.timeCount++;
                    // Example: with ShineSpeed 5 the frame goes blank at count 5 and returns at
                    // 10. It goes blank again at 15 and returns at 20, where the counter restarts,
                    // so one cycle takes 4 × ShineSpeed frames. With ShineSpeed at 0 or below, no
                    // branch ever matches and the sprite never changes.
                    if (this.timeCount == this.ShineSpeed)
                    {
                        this.Mysprite.spriteName = string.Empty;
                    }
                    else if (this.timeCount == this.ShineSpeed * 2)
                    {
                        this.Mysprite.spriteName = "bga_002";
                    }
                    else if (this.timeCount == this.ShineSpeed * 3)
                    {
                        this.Mysprite.spriteName = string.Empty;
                    }
                    else if (this.timeCount == this.ShineSpeed * 4)
                    {
                        this.Mysprite.spriteName = "bga_002";
                        this.timeCount = 0;
                    }
                    break;
            }
        }

        public void FrameShine()
        {
            this.Myself.SetActive(true);
            this.m_State = Anim_State.ShineFrame;
            // Starting from zero puts the first blank exactly ShineSpeed frames after this call.
            this.timeCount = 0;
        }

        public void FrameReset()
        {
            this.Myself.SetActive(false);
            this.m_State = Anim_State.IDLE;
            // FrameReset may interrupt the loop while the sprite is blank, so the visible sprite
            // is set back here for the next shine.
            this.Mysprite.spriteName = "bga_002";
            this.timeCount = 0;
        }

        public void SetActive(bool isOpen)
        {
            this.Myself.SetActive(isOpen);
        }
    }
}
