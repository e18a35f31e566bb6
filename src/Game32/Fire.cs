/*
 * Cycles the fire sprite through eight frame names, advancing on every second rendered frame. The
 * speed therefore follows the frame rate, and one full loop takes sixteen frames.
 */
using UnityEngine;

namespace Game32 {

    public class Fire : MonoBehaviour
    {
        public UISprite fire;
        private string[] names = new string[] { "fire_12", "fire_13", "fire_14", "fire_15","fire_16","fire_17","fire_18", "fire_19" };
        private int index = 0;
        private bool slowDown = false;
        void Update()
        {
            slowDown = !slowDown;
            if (slowDown)
            {
                fire.spriteName = names[index];
                index++;
                if (index == names.Length)
                {
                    index = 0;
                }
            }
        }
    }
}
