/*
 * Animates one slot frame as two stacked sprites scrolled downward inside a square clip, using a
 * per-frame state machine. The unit first accelerates while showing random images, then waits for
 * the next image boundary to put the destination image on top. It then glides to the rest position
 * and settles with a damped cosine wobble. construct must run before start, because it supplies
 * the atlas, the texture names, the size and the FrameMachina that jobDone informs when the settle
 * ends. The spin stops by itself after autoStopTick frames, or earlier through stop.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Public
{
    /// <summary>
    /// 吃东西老虎机框框动画的单个框
    /// </summary>
    public class FrameUnit : MonoBehaviour
    {
        public UISprite upPic;
        public UISprite downPic;
        private int animateType = 0;//0 未启动 ；1 加速 ；2 切换 ；3 匀速 ；4 减速停止
        private int counter = 0;

        /// <summary>
        /// Phase passed to Mathf.Cos in the settle state, in radians; it advances by amp each
        /// frame.
        /// </summary>
        private float stopDegree = 0;//急停的角度

        private int destination;//期望结果，外部可指定
        /// <summary>
        /// Y offset of upPic. downPic always sits one image height below it, so the pair covers the
        /// clip window.
        /// </summary>
        private float currentHead;
        private float currentSpeed = 1; 
        public int autoStopTick = 120;

        private Vector3 uplocation = new Vector3(0, 0, 0);
        private Vector3 downlocation = new Vector3(0, 0, 0);

        /// <summary>
        ///  最大速度
        /// </summary>
        [SerializeField]
        public float topSpeed = 80;
        /// <summary>
        ///  加速比
        /// </summary>
        [SerializeField]
        public float ace = 1.2f;
        /// <summary>
        /// 停止摆动角度步长
        /// </summary>
        [SerializeField]
        public float amp = 1.5f;
        /// <summary>
        /// 减速比
        /// </summary>
        [SerializeField]
        public float dec = 0.8f;

        /// <summary>
        /// 图片高度
        /// </summary>
        [SerializeField]
        public int singleTextureHeight = 160;

        //上下指针，轮播中一直偏移
        private int upIndex = 0;
        private int downIndex;

        private string[] textureNames;
        private FrameMachina mother;
        
        public void construct(FrameMachina imother, UIAtlas atlas, string[] itextureNames, int isingleTextureHeight)
        {
            mother = imother;
            upPic.atlas = atlas;
            downPic.atlas = atlas;
            singleTextureHeight = isingleTextureHeight;

            textureNames = itextureNames;
            // NGUI clip region centred on the panel origin with the texture height as both width
            // and height, so one image fills the window.
            GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, isingleTextureHeight, isingleTextureHeight);
            upPic.width = isingleTextureHeight;
            upPic.height = isingleTextureHeight;

            downPic.width = isingleTextureHeight;
            downPic.height = isingleTextureHeight;

            upPic.spriteName = itextureNames[0];
            downPic.spriteName = itextureNames[0];
        }

        void Update()
        {
            if (animateType == 0)
            {
                return;
            }
            else if (animateType == 1)
            {
                //1: 匀加速部分，检查加速之后的速度，限至最大速度
                currentSpeed *= ace;
                // From the initial speed of 1 with ace 1.2, the cap of 80 is reached on about the
                // 25th frame, since 1.2^24 is about 79.5.
                if (currentSpeed > topSpeed)
                {
                    currentSpeed = topSpeed;
                }

                currentHead -= currentSpeed;
                // Once the top image has scrolled a full height, the head moves back up by one
                // height. The top image becomes the bottom one and a new random image goes on top,
                // which makes the strip look endless.
                if (currentHead <= 0)
                {
                    currentHead += singleTextureHeight;
                    downIndex = upIndex;
                    upIndex = UnityEngine.Random.Range(0, textureNames.Length);
                    upPic.spriteName = textureNames[upIndex];
                    downPic.spriteName = textureNames[downIndex];
                }
                
                fixPositioning();

                counter++;
                // Counts the frames since start; with the default of 120, the unit calls stop on
                // itself on the 120th accelerating frame.
                if (counter == autoStopTick)
                {
                    stop();
                }
            }
            else if (animateType == 2)
            {//2: 准备切换到期望结果

                currentHead -= currentSpeed;
                //下一个定格
                if (currentHead <= 0)
                {
                    currentHead += singleTextureHeight;
                    downIndex = upIndex;
                    // At this boundary the incoming top image is the destination, so the result is
                    // already shown before the glide to the rest position.
                    upIndex = destination;
                    upPic.spriteName = textureNames[upIndex];
                    downPic.spriteName = textureNames[downIndex];

                    animateType = 3;
                }
                
                fixPositioning();

            }
            else if (animateType == 3)
            {//3: 匀速移动，直到整好居中
                currentHead -= currentSpeed;
                // A head at or below zero means the destination image has reached its rest
                // position, possibly passing it by up to one frame's movement; the settle then
                // starts at phase 0.
                if (currentHead <= 0)
                {
                    stopDegree = 0;
                    animateType = 4;
                }

                fixPositioning();

            }
            else if (animateType == 4)
            {//4: 催停判断，结束的时候告知母框架
                // Speed shrinks by dec each frame, and the head swings by speed times cos(phase),
                // a damped oscillation around the rest position. From full speed 80 with dec 0.8,
                // speed falls below 0.5 after 23 frames, since 80 * 0.8^23 is about 0.47.
                currentSpeed *= dec;
                currentHead = currentSpeed*Mathf.Cos(stopDegree);

                fixPositioning();

                stopDegree += amp;
                // Below 0.5 the unit goes idle and reports to its FrameMachina through jobDone.
                if (currentSpeed < 0.5)
                {
                    animateType = 0;
                    mother.jobDone();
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

        /// <summary>
        /// 停止
        /// </summary>
        public void stop()
        {
            // Only an accelerating unit reacts; calls made while idle or during the later states
            // have no effect.
            if (animateType != 1)
            {
                return;
            }
            animateType = 2;
        }

        /// <summary>
        /// 启动
        /// </summary>
        public void start(int idestination)
        {
            // Restarts from any state, even in the middle of a settle, and continues from the
            // current speed and offset. destination must be a valid index into textureNames.
            destination = idestination;
            counter = 0;
            animateType = 1;
        }

    }//end class

}//end namespace
