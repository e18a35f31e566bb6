/*
 * Scales its object in steps of 0.25 per frame. Ani1Play grows both axes from the working scale to
 * 1, and Ani2Play shrinks them to 0, then restores the scale captured in Start and clears
 * isAnimationPlay.
 */
using UnityEngine;

namespace Game16
{
public class GetBallsAni : MonoBehaviour {
    [HideInInspector]
    public bool isAnimationPlay;

    int currentAniState;
    bool isUpdate;

    /// <summary>
    /// textSize is both the scale saved in Start and the working scale, so Ani2Play begins from
    /// whatever size Ani1Play left.
    /// </summary>
    Vector3 textSize = new Vector3(0, 0, 0);
    Vector3 resetSize = new Vector3(0, 0, 0);

    float speed = 0.25f;
    float currentSizeX, currentSizeY;
       
	void Start () {
        textSize = this.gameObject.transform.localScale;
        resetSize = textSize;
    }
    
    void Update () {
        if(isAnimationPlay)
        {
            if (currentAniState == 0)
                return;

            if(currentAniState == 1)
            {
                // The end test runs before the step, so growing from 0.5 takes frames to 0.75 and
                // 1 and stops on the frame after that. isUpdate is already false by then, so
                // fixSize skips that frame.
                if (currentSizeX >= 1 && currentSizeY >= 1)
                {
                    isUpdate = false;
                    Ani1Stop();
                }

                if (currentSizeX + speed < 1)
                    currentSizeX += speed;
                else
                    currentSizeX = 1;

                if (currentSizeY + speed < 1)
                    currentSizeY += speed;
                else
                    currentSizeY = 1;

                fixSize();
            }
            else if (currentAniState == 2)
            {
                if (currentSizeX <= 0 && currentSizeY <= 0)
                {
                    isUpdate = false;
                    // Ani2Stop resets every flag and restores the saved scale, so the shrink does
                    // not leave the object at size zero.
                    Ani2Stop();
                }

                if (currentSizeX - speed > 0)
                    currentSizeX -= speed;
                else
                    currentSizeX = 0;

                if (currentSizeY - speed > 0)
                    currentSizeY -= speed;
                else
                    currentSizeY = 0;

                fixSize();

            }
        }
    }

    private void fixSize()
    {
        if(isUpdate)
        {
            textSize.x = currentSizeX;
            textSize.y = currentSizeY;
            this.gameObject.transform.localScale = textSize;
        }
    }

    public void Ani1Play()
    {
        // Update runs only while this flag is true, and Ani2Play does not set it, so a shrink
        // animates only if Ani1Play was called first.
        isAnimationPlay = true;

        currentSizeX = textSize.x;
        currentSizeY = textSize.y;
        currentAniState = 1;
        isUpdate = true;
        
    }
    public void Ani1Stop()
    {
        currentAniState = 0;
    }

    public void Ani2Play()
    {
        isUpdate = true;

        currentSizeX = textSize.x;
        currentSizeY = textSize.y;

        currentAniState = 2;
    }
    public void Ani2Stop()
    {
        currentAniState = 0;
        isUpdate = false;
        isAnimationPlay = false;
        Reset();
    }

    private void Reset()
    {
        textSize = resetSize;
        this.gameObject.transform.localScale = textSize;
    }
}
}
