using System;
using UnityEngine;
namespace Game07
{
public class ASTheFrame : MonoBehaviour
{   
    /// <summary>
    /// Counted in Update calls while in phase 1. When the counter reaches this value, the frame
    /// plays the end sound and moves on to stopping.
    /// </summary>
    public int autoStopTick = 120; // how long will the frame roll automatically?
    
    public float topSpeed = 80;   // the most speed of rolling
    public float ace = 1.2f;    // ace of animation
    public float amp = 1.5f;     // exectution times of cos function while stopping
    public float dec = 0.8f;      // multiply this param to decrease the speed of roll

    /// <summary>
    /// Multiplied by ace on each phase 1 update and capped at topSpeed. StartRoll does not reset
    /// it, so a later roll begins at the speed the last one ended with. Example: from 1 with ace
    /// 1.2 it reaches 79.5 after 24 updates, and the 25th update caps it at 80.
    /// </summary>
    private float currentSpeed = 1;

    public UISprite upPic;
    public UISprite downPic;
    public UISprite theLight;

    private Vector3 uplocation = new Vector3(0, 0, 0);
    private Vector3 downlocation = new Vector3(0, 0, 0);
    private int singleTextureHeight;

    private int animateType; 
    // 0: no animation
    // 1: go through a random sprite name list
    // 2: roll on to the destination sprite
    // 3: check the destination and stop rolling
    // 4: stop to destination + some cute animation
    private int counter;
    private float stopDegree;
    private int destination; // destination sprite index
    
    /// <summary>
    /// Local y of upPic. downPic is always placed one texture height below it, so together the two
    /// pictures form a strip that scrolls downward as this value falls.
    /// </summary>
    private float currentHead;
    private int upIndex;
    private int downIndex;

    private string[] textureNames;
    [HideInInspector]
    public string frameName; // A unique name appointed to this object

    [HideInInspector]
    public string Tag = string.Empty;
    
    public event Action<string> Finish;

    /// <summary>
    /// An out-of-range start index falls back to 0. The down sprite is the next name, wrapping
    /// around. Example: with 5 names and setUpFrame 4, the up sprite is name 4 and the down sprite
    /// is name 0.
    /// </summary>
    public void construct(ASTheFrameMgr imother, UIAtlas atlas, string[] stextureNames, int isingleTextureHeight, int isingleTextureWidth, string frameName, int setUpFrame)
    {
        this.frameName = frameName;
        upPic.atlas = atlas;
        downPic.atlas = atlas;
        singleTextureHeight = isingleTextureHeight;
        textureNames = stextureNames;
        // Clips the panel to one cell, so only a single sprite's area shows.
        GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, isingleTextureWidth, isingleTextureHeight);
        theLight.enabled = false;
        currentHead = singleTextureHeight;
        if (setUpFrame >= textureNames.Length) setUpFrame = 0;
        int tempDown = setUpFrame + 1;
        if (tempDown >= textureNames.Length) tempDown = 0;
        upPic.spriteName = textureNames[setUpFrame];
        setDownSprite(textureNames[tempDown]);
    }
    public void setDownSprite(string spriteName)
    {
        downPic.spriteName = spriteName;
    }
    public void setUpSprite(string spriteName)
    {
        upPic.spriteName = spriteName;
    }
    void Update()
    {
        if (animateType == 0)
        {
            return;
        }
        else if (animateType == 1)
        {
            currentSpeed *= ace;
            if (currentSpeed > topSpeed) currentSpeed = topSpeed; 
            currentHead -= currentSpeed;
            // The up picture has moved a full cell. It becomes the down picture, a random sprite
            // takes its place, and the head moves back by one height. Example: height 86, head 10,
            // speed 30 gives -20 and then 66.
            if (currentHead <= 0)
            {
                currentHead += singleTextureHeight;
                downIndex = upIndex;
                upIndex = UnityEngine.Random.Range(0, textureNames.Length);
                upPic.spriteName = textureNames[upIndex];
                setDownSprite(textureNames[downIndex]);
            }
            fixPositioning();
            counter++;
            if (counter == autoStopTick)
            {
                SoundMgr._instance.PlayOnce(ASRef.instance.ngWinAniEnd, 0);
                StopRoll();
            }
        }
        else if (animateType == 2)
        {
            // Phase 2 keeps the speed constant. At the next wrap it puts the destination sprite in
            // the up slot and moves to phase 3.
            currentHead -= currentSpeed;
            if (currentHead <= 0)
            {
                currentHead += singleTextureHeight;
                downIndex = upIndex;
                upIndex = destination;
                upPic.spriteName = textureNames[upIndex];
                setDownSprite(textureNames[downIndex]);
                animateType = 3;
            }
            fixPositioning();
        }
        else if (animateType == 3)
        {
            // Keeps scrolling until the destination sprite lines up with the clip area.
            currentHead -= currentSpeed;
            if (currentHead <= 0)
            {
                stopDegree = 0;
                animateType = 4;
            }
            fixPositioning();
        }
        else if (animateType == 4)
        {
            // Damped bounce: the speed drops by dec on each update and the head swings as speed
            // times cos(stopDegree). Example: from speed 30 with dec 0.8, it takes 19 updates to
            // fall below 0.5. That ends the animation and leaves the head less than 0.5 from 0.
            currentSpeed *= dec;
            currentHead = currentSpeed * Mathf.Cos(stopDegree);
            fixPositioning();
            stopDegree += amp;
            if (currentSpeed < 0.5)
            {
                animateType = 0;
                // Reports this frame's name. ASTheFrameMgr subscribes here to count how many
                // frames have stopped.
                if (Finish != null) Finish(frameName);
            }
        }
    }

    private void fixPositioning()
    {
        uplocation.y = currentHead;
        downlocation.y = currentHead - singleTextureHeight;
        upPic.transform.localPosition = uplocation;
        downPic.transform.localPosition = downlocation;
    }
    public void StopRoll()
    {
        // Only acts during the random-roll phase. Calls made in any other phase have no effect.
        if (animateType != 1) return;
        animateType = 2;
    }

    /// <summary>
    /// Resets the tick counter but not currentHead or currentSpeed, so the roll goes on from where
    /// the strip last rested.
    /// </summary>
    public void StartRoll(int idestination)
    {
        destination = idestination;
        counter = 0;
        animateType = 1;
        upPic.enabled = true;
        downPic.enabled = true;
        theLight.enabled = false;
    }
}
}
