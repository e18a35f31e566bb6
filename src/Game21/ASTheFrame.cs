using System;
using UnityEngine;

namespace Game21
{
    /// <summary>
    /// One rolling frame of the 3x3 board: rolls random symbols, and after autoStopTick frames (or
    /// Stop) rolls its last symbol in and settles; Play runs its win animation and reports its end.
    /// </summary>
    public class ASTheFrame : MonoBehaviour
    {
        public int autoStopTick = 120;
        public float topSpeed = 40f;
        public float ace = 1.2f;

        public UISprite upPic;
        public UISprite downPic;
        public AS2DAnimationTime theAnimation;

        [HideInInspector]
        public int lastIndex;
        [HideInInspector]
        public int sp = -1;

        public event Action<string> EventStop;
        public event Action<string> EventOver;
        public event Action<string> EventPlaySound;

        [HideInInspector]
        public string frameName;

        private string[] textureNames;
        private int singleTextureHeight;
        private int destination;
        private int upIndex;
        private int counter;
        private float currentSpeed;
        private float currentHead;
        private int step;       // 0 idle, 1 rolling, 2 bringing the last symbol in
        private bool playing;

        public int SetLastIndex
        {
            set { destination = value; }
        }

        public void construct(ASTheFrameMgr mother, UIAtlas atlas, string[] names, int height, int index, int start)
        {
            frameName = "Frame" + index;
            upPic.atlas = atlas;
            downPic.atlas = atlas;
            textureNames = names;
            singleTextureHeight = height;
            upIndex = start;
            lastIndex = start;
            upPic.spriteName = names[start];
            setDownSprite(names[(start + 1) % names.Length]);
        }

        public void setDownSprite(string spriteName)
        {
            downPic.spriteName = spriteName;
        }

        public void Begin()
        {
            Begin(destination);
        }

        public void Begin(int dest)
        {
            Begin(dest, upIndex);
        }

        public void Begin(int dest, int start)
        {
            destination = dest;
            upIndex = start;
            counter = 0;
            currentSpeed = 1f;
            currentHead = singleTextureHeight;
            step = 1;
        }

        public void Stop()
        {
            if (step == 1)
                counter = autoStopTick;
        }

        public void Play()
        {
            playing = true;
            theAnimation.Play(true);
        }

        void Update()
        {
            if (playing && !theAnimation.isPlaying)
            {
                playing = false;
                EventOver?.Invoke(frameName);
            }
            if (step == 0)
                return;
            currentSpeed = Mathf.Min(currentSpeed * ace, topSpeed);
            currentHead -= currentSpeed;
            if (currentHead > 0)
                return;
            currentHead += singleTextureHeight;
            setDownSprite(textureNames[upIndex]);
            if (step == 2)
            {
                step = 0;
                lastIndex = destination;
                EventPlaySound?.Invoke(frameName);
                EventStop?.Invoke(frameName);
                return;
            }
            if (++counter >= autoStopTick)
            {
                step = 2;
                upIndex = destination;
            }
            else
            {
                upIndex = UnityEngine.Random.Range(0, textureNames.Length);
            }
            upPic.spriteName = textureNames[upIndex];
        }
    }
}
