/*
 * Animates a flame sprite. onFire fades the light frame in over about 20 frames while looping
 * sprite names flame_0000 to flame_0019, and offFire fades it out over 20 frames, then hides it
 * and stops the loop.
 */
using UnityEngine;

namespace Game16
{
public class Flame : MonoBehaviour {

    public UISprite lightFrame;

    int animateType, animateCount, frameCounter;
    bool fire;

    Color cc = new Color();


	void Start ()
    {
        lightFrame.gameObject.SetActive(false);
    }
	
	void Update ()
    {
        if (animateType == 1)
        {
            if (animateCount == 0)
            {
                cc.r = 0; cc.g = 0; cc.b = 0; cc.a = 0;
                lightFrame.alpha = 0;
                lightFrame.gameObject.SetActive(true);
            }
            else if (animateCount < 20)
            {
                // All four channels, alpha included, rise by 0.05 per frame starting from 0. After
                // counts 1 to 19 they reach 0.95.
                cc.r += 0.05f; cc.g += 0.05f; cc.b += 0.05f; cc.a += 0.05f;
                lightFrame.color = cc;
            }
            else
            {
                animateType = 0;
                return;
            }
            animateCount++;
        }
        else if (animateType == 2)
        {
            if (animateCount < 20)
            {
                // The fade-out starts from whatever value the fade-in reached and subtracts 0.05
                // per frame for 20 frames.
                cc.r -= 0.05f; cc.g -= 0.05f; cc.b -= 0.05f; cc.a -= 0.05f;
                lightFrame.color = cc;
            }
            else
            {
                lightFrame.gameObject.SetActive(false);
                animateType = 0;
                fire = false;
                return;
            }
            animateCount++;
        }
        // fire stays true during the fade-out, so the frames keep cycling until the sprite is
        // hidden.
        if(fire)
        {
            // Pads to four digits, so frame 5 gives "flame_0005" and frame 12 gives "flame_0012".
            if (frameCounter < 10)
                lightFrame.spriteName = "flame_000" + frameCounter;
            else
                lightFrame.spriteName = "flame_00" + frameCounter;
            frameCounter++;
            if (frameCounter == 20)
                frameCounter = 0;
        }
    }

    public void onFire()
    {
        frameCounter = 0;
        fire = true;
        animateCount = 0;
        animateType = 1;
    }
    public void offFire()
    {
        animateCount = 0;
        animateType = 2;
    }	
}
}
