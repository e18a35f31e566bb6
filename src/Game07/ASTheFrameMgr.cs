using System;
using UnityEngine;
namespace Game07
{
public class ASTheFrameMgr : MonoBehaviour
{
    public event Action<bool> Finish;

    public int textureWidth = 74;
    public int textureHeight = 86;
    public int RowBlank = 30;
    public UIAtlas atlasOneFrame;
    public ASTheFrame[] singleFields;
    public string[] textureNames;

    /// <summary>
    /// One target sprite index per frame, filled by SetFinalFrame before StartRoll. It is allocated
    /// in init, so init has to run before SetFinalFrame.
    /// </summary>
    private int[] allDestination;
    private int animateType; // 1: start all; 2: start one by one
    private int counter;
    private int step;
    [HideInInspector]
    public int stopCount;
    [HideInInspector]
    public bool m_bIsStopStepByStep;

    /// <summary>
    /// Gives each frame a random start sprite and its index as its name. It also subscribes
    /// FrameFinish and leaves each frame inactive.
    /// </summary>
    public void init()
    {
        allDestination = new int[singleFields.Length];
        int heightControl = 0;
        for (int i = 0; i < singleFields.Length;++i)
        {
            int startFrame = UnityEngine.Random.Range(0, textureNames.Length);
            singleFields[i].construct(this, atlasOneFrame, textureNames, textureHeight, textureWidth, i.ToString(), startFrame);
            singleFields[i].Finish += FrameFinish;
            if (i % 3 == 2) heightControl += RowBlank;
            
            singleFields[i].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Counts frames as they finish. On every third one it resets the count and schedules
    /// TheFrameNowStop half a second later. It turns off the pull button after each finish.
    /// </summary>
    private void FrameFinish(string frameName)
    {
        stopCount++;
        if (stopCount == 3)
        {
            stopCount = 0;
            base.Invoke("TheFrameNowStop", 0.5f);
        }
        ASRef.instance.BarPull.isEnabled = false;
    }

    public void SetDownFrameTexture(int frameIndex,int textureIndex)
    {
        singleFields[frameIndex].setDownSprite(textureNames[textureIndex]);
    }
    public void SetUpFrameTexture(int frameIndex, int textureIndex)
    {
        singleFields[frameIndex].setUpSprite(textureNames[textureIndex]);
        // Records the index as text. TheFrameNowStop checks it for "0".
        singleFields[frameIndex].Tag = textureIndex.ToString();
    }
    public void SetFinalFrame(int index,int target)
    {
        allDestination[index] = target;
    }
    /// <summary>
    /// Type 1 starts all frames in the next Update. Type 2 starts them one at a time, on every
    /// other Update.
    /// </summary>
    public void StartRoll(int type, bool e_bIsStopStepByStep)
    {   
        counter = 0;
        step = 0;
        animateType = type;
        m_bIsStopStepByStep = e_bIsStopStepByStep;
        SoundMgr._instance.PlayLoop(ASRef.instance.bgAthenaSlot, 0);
    }
    public void StopAll()
    {
        SoundMgr._instance.PlayOnce(ASRef.instance.ngWinAniEnd, 0);
        for (int i = 0; i < singleFields.Length; ++i)
        {
            singleFields[i].StopRoll();
        }
    }

    /// <summary>
    /// Cancels any other pending call first, so repeated scheduling gives one report. Nothing is
    /// raised and no sound plays unless a Finish handler is subscribed.
    /// </summary>
    private void TheFrameNowStop()
    {
        CancelInvoke("TheFrameNowStop");
        if (Finish != null)
        {
            Finish(true);
            bool tempbo = false;
            for (int i = 0; i < singleFields.Length; ++i)
            {
                if(singleFields[i].Tag == "0")
                {
                    tempbo = true;
                }
            }
            if (tempbo)
            {
                SoundMgr._instance.PlayOnce(ASRef.instance.slotAthena, 3);
            }
        }
    }
    void Update()
    {
        if (animateType == 0)
        {
            return;
        }
        else if (animateType == 1)
        {
            step = 0;
            // When stopping step by step, frame k gets 60 + 10k ticks, so the frames stop in index
            // order 10 ticks apart. Example: frame 2 gets 80 ticks.
            while (step < singleFields.Length)
            {
                if (m_bIsStopStepByStep)
                {
                    singleFields[step].autoStopTick = 60 + 10 * step;
                }
                else
                {
                    singleFields[step].autoStopTick = 60;
                }
                singleFields[step].topSpeed = 30;
                singleFields[step].StartRoll(allDestination[step]);
                step++;
            }
            animateType = 0;

        }
        else if (animateType == 2)
        {
            // Even counter values start the next frame, so frame k starts on Update 2k. Each gets
            // 120 ticks and a top speed of 22.
            if (counter % 2 == 0)
            {
                singleFields[step].autoStopTick = 120;
                singleFields[step].topSpeed = 22;
                singleFields[step].StartRoll(allDestination[step]);
                step++;
                if (step == singleFields.Length)
                {
                    animateType = 0;
                }
            }
            counter++;
        }
    }
    /// <summary>
    /// Unsubscribes the handlers that init added, one per frame.
    /// </summary>
    public void Release()
    {
        for (int i = 0; i < singleFields.Length; ++i)
        {
            singleFields[i].Finish -= FrameFinish;
        }
    }
}
}
