/*
 * Controls one cell of the marry ring through two overlays, a light sprite and a darkening back.
 * tick fades or flashes them according to the animation chosen by the last call. Each call resets
 * animateCount, so a new touch cuts short the one running. Cells with id 9, 14, 24 and 29, the
 * ring's corners, never switch to the flash and keep their light almost invisible.
 */
using UnityEngine;
using Game35;

namespace Game35
{
public class CMarryField : MonoBehaviour {
    public int id;

    /// <summary>
    /// Alpha of the back overlay when the cell is at rest; the fades never darken it past this.
    /// </summary>
    public float darken = 0.8f;

    private int animateType, animateCount;

    public CBaseWidget sprLight;
    public CBaseWidget back;

    public CBaseWidget m_base;

    // Use this for initialization

    public void initCMarryField(int iid)
    {
        id = iid;
        reset();
    }


    public void tick() {
        if(animateType != 0)
		{
            animateCount++;
            if (animateType == 1)
            {
                // touch, slowTouch and verySlowTouch differ only in rate and length: 0.1 for 10
                // frames, 0.04 for 25 and 0.028 for 35. Each ends with the light at 0.
                sprLight._alpha -= 0.1f;
                back._alpha += 0.1f;

                if (back._alpha > darken)
                {
                    back._alpha = darken;
                }

                if (animateCount == 10)
                {
                    sprLight._alpha = 0;
                    animateType = 0;
                }
            }
            else if(animateType == 2)
			{
                sprLight._alpha -= 0.04f;
                back._alpha += 0.04f;

                if (back._alpha > darken)
                {
                    back._alpha = darken;
                }

                if (animateCount == 25)
                {
                    sprLight._alpha = 0;
                    animateType = 0;
                }
            }

            else if (animateType == 3)
            {
                // The flash cycles bs_01–bs_08 and swaps light and back visibility every frame for
                // 80 frames, then returns the cell to rest.
                sprLight.setSprite("bs_"+( (animateCount % 8) + 1).ToString("00"));
                if(animateCount % 2 == 0)
				{
                    sprLight._alpha = 0.01f;
                    back._alpha = darken;
                }
                else
				{
                    sprLight._alpha = 1;
                    back._alpha = 0.01f;
                }

                if(animateCount == 80)
				{
                    back._alpha = darken;
                    sprLight._alpha = 0;
                    animateType = 0;
				}
            }
            else if (animateType == 4)
            {
                // After fixThenFlash, non-corner cells switch to the flash at frame 30. Corner
                // cells stay in this state, cycling an almost invisible light, until another call
                // changes it.
                sprLight.setSprite("bs_" + ((animateCount % 8) + 1).ToString("00"));
                if (animateCount == 30)
                {
                    if (id != 9 && id != 14 && id != 24 && id != 29)
                    {
                        flash();
                    }
                }
            }
            else if (animateType == 5)
            {
                sprLight._alpha -= 0.028f;
                back._alpha += 0.028f;

                if (back._alpha > darken)
                {
                    back._alpha = darken;
                }

                if (animateCount == 35)
                {
                    sprLight._alpha = 0;
                    animateType = 0;
                }
            }

        }
	}


    public void touch() {

        back._alpha = 0;
        sprLight._alpha = 0;
        animateCount = 0;
        animateType = 1;
    }

    public void flash()
    {
        back._alpha = 0.01f;
        sprLight._alpha = 1;
        animateCount = 0;
        animateType = 3;
    }

    public void slowTouch()
    {
        // Unlike touch, the light keeps its current alpha and fades from there.
        back._alpha = 0;
        animateCount = 0;
        animateType = 2;
    }

    public void verySlowTouch()
    {
        back._alpha = 0;
        animateCount = 0;
        animateType = 5;
    }


    public void reset()
    {

        back._alpha = darken;
        sprLight._alpha = 0;
        animateCount = 0;
        animateType = 0;
    }

    public void fixThenFlash()
    {
        if(id == 9 || id == 14 || id == 24 || id == 29)
        {
            sprLight._alpha = 0.01f;
        }
        else
        {
            sprLight._alpha = 1;
        }
        
        back._alpha = 0.01f;
        animateCount = 0;
        animateType = 4;
    }

}
}
