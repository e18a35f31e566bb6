/*
 * Maps a vertical drag to a launch force from 0 to 1. After press, each frame until the mouse
 * button is released, the pointer's world Y becomes a fraction of the span from the barrel's
 * starting Y (0) to world Y 0 (1). movePosition then passes that fraction both to
 * BallControlCenter.setForce and to the barrel as its target.
 */
using UnityEngine;

namespace Game16
{
public class ForceMachina : MonoBehaviour
{
    public ForceMachinaBallru boru;
    public BallControlCenter ballControlCenter;

    float minPosY, maxPosY, rangePosY;

    Vector3 mouseWorldPos;

    public bool trackMouse;

    public GameSamurai gameSamurai;
    public AudioSource powBarSound;

    void Start()
    {
        Vector3 oriPos = boru.transform.position;
        
        // The ratio always divides the long side by the short side, so portrait and landscape give
        // the same value; it stays 1 if either dimension is zero.
        float wXh = 1;
        if (Screen.width != 0)
        {
            if (Screen.height != 0)
            {
                if (Screen.width > Screen.height)
                {
                    wXh = Screen.width / (float)Screen.height;
                }
                else
                {
                    wXh = Screen.height / (float)Screen.width;
                }
            }
        }
        // On screens with an aspect ratio between 1.8 and 2, the bottom is scaled by 720 over the
        // screen height, computed as a floating-point ratio.
        if (wXh > 1.8f&& wXh < 2)
        {
            // For example, at 1920 by 1000 the ratio is 1.92, so the starting Y is multiplied by
            // 0.72.
            oriPos.y = oriPos.y * (720f / Screen.height);
        }
        maxPosY = 0;
        minPosY = oriPos.y;
           
        // rangePosY is positive only when the starting Y is below zero, and it is the divisor used
        // in Update.
        rangePosY = maxPosY - minPosY;
    }
    public void Init()
    {
        movePosition(0.5f);
    }
    public void Reset()
    {
        boru.Reset();
        movePosition(0);
    }

    void Update()
    {
        if (trackMouse)
        {
            if (Input.GetMouseButtonUp(0))
            {
                trackMouse = false;
                return;
            }

            mouseWorldPos = NGUITools.FindCameraForLayer(this.gameObject.layer).ScreenToWorldPoint(Input.mousePosition);
            // Positions above or below the span clamp to full or zero force; only positions inside
            // it get a proportional value.
            if (mouseWorldPos.y > maxPosY)
            {
                movePosition(1);
            }
            else if (mouseWorldPos.y < minPosY)
            {
                movePosition(0);
            }
            else
            {
                    float percentage = (mouseWorldPos.y - minPosY) / rangePosY;
                    movePosition(percentage);
            }
        }
    }

    public void movePosition(float percentage)
    {
        ballControlCenter.setForce(percentage);
        boru.destinationDegree = percentage;
    }

    public void press()
    {
        trackMouse = true;
    }
}
}
