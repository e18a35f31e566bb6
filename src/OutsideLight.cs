/*
 * Sets up a group of UISprites assigned in the inspector. When maxColor is 2 or more, each sprite
 * gets a colour-indexed name that cycles through maxColor values; otherwise the sprites get
 * alternating close and open names. With isPlay set, Update counts frames, and each time the count
 * passes aniSpeed it flips every sprite between the open and close names.
 */
using UnityEngine;

public class OutsideLight : MonoBehaviour
{
    public  bool isPlay     = false;
    public  bool isAnticlockwise = false;
    public  int  maxColor;
    public  string  spriteName;
    public  float   aniSpeed;
    public  float   imgAngles;             //  图片之间的角度
    private bool isPlayAni = false;
    private bool isShowColor = false;
    private string lightOpenName    = "l_a2";
    private string lightCloseName   = "l_a1";
    private float lastChangeTime = 0; 
    public UISprite[] lightItemUISprite;

    private void Awake()
    {
        // Below 2 colours there is nothing to cycle, so the alternating pattern is used instead.
        if (maxColor < 2)
        {
            isShowColor = false;
        }
        else
        {
            isShowColor = true;
        }

        this.BuildLightItem();
    }

    private void Update()
    {
        if (isPlayAni)
        {
            // Counts frames, not seconds, so the blink rate follows the frame rate.
            lastChangeTime++;

            //  切换开关灯效果 
            SetAlternateColorAni();
            
        }
    }

    //  自动生成灯饰效果
    private void BuildLightItem()
    {
        GameObject lightClone = null;
        for (int i = 0; i < lightItemUISprite.Length; i++)
        {
            if (isShowColor)
            {
                lightClone = lightItemUISprite[i].gameObject;
                SetColor(i, lightClone);
            }

            if (isPlay)
            {
                // Set inside the loop, so an empty sprite array never starts the animation.
                isPlayAni = true;
            }
        }

        if (!isShowColor)
        {
            this.CloseLight();
        }
    }

    //  切换开关灯效果
    private void SetAlternateColorAni()
    {
        // With aniSpeed 10 the flip happens when the count reaches 11, so once every 11 frames.
        if (lastChangeTime > aniSpeed)
        {
            for (int i = 0; i < lightItemUISprite.Length; i++)
            {
                if (lightItemUISprite[i].spriteName == lightOpenName)
                {
                    lightItemUISprite[i].spriteName = lightCloseName;
                }
                else
                {
                    // Any name other than the open one, including a colour name, becomes the open
                    // name.
                    lightItemUISprite[i].spriteName = lightOpenName;
                }
            }

            lastChangeTime = 0;
        }
    }

    //  关闭开关灯效果
    private void CloseLight()
    {

        for (int i = 0; i < lightItemUISprite.Length; i++)
        {
           if(!isAnticlockwise)
            {
                //  开关开关的顺序为顺时针
                lightItemUISprite[i].spriteName = (i % 2 == 0) ? lightCloseName : lightOpenName;
            }
           else
            {
                // Even indices get the close name and odd indices the open name, so the first flip
                // swaps the pattern.
                lightItemUISprite[i].spriteName = (i % 2 == 0) ? lightCloseName : lightOpenName;
            }

        }
    }

    //  设置指定灯饰图片
    private void SetColor(int Index, GameObject lightClone)
    {
        // For maxColor 3 the suffixes run 0, 1, 2, 0, 1, and so on.
        int ColorIndex = Index % maxColor;
        lightClone.GetComponent<UISprite>().spriteName = string.Format("" + spriteName + "{0}", ColorIndex);
    }

    //  绕点旋转运算 
    private Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot; // get point direction relative to pivot
        // Rotates the offset from the pivot by the Euler angles and then adds the pivot back.
        dir = Quaternion.Euler(angles) * dir; // rotate it
        point = dir + pivot; // calculate rotated point

        return point;
    }
}
