/*
 * Plays a frame-by-frame animation on the attached UISprite by counting Update calls and moving to
 * the next sprite name each time the count reaches Speed. Awake copies the frame names, PlayBack
 * uses that copy to reverse the order, and OnDisable restores it and rewinds to the first frame.
 */
using UnityEngine;
namespace Game41
{
    public class SpriteAnimation : MonoBehaviour
    {

        public string[] frames;
        public int Speed = 1;
        public bool IsLoop;
        public bool IsOverDisable;

        UISprite m_Sprite;
        int mIndex;

        public bool IsPlayOver;

        int i;
        string[] tempframes;
        //创建临时图片数组，为后续回放准备


        void Awake()
        {
            // The copy keeps the original order so PlayBack and OnDisable can rebuild frames from
            // it.
            tempframes = new string[frames.Length];
            for (i = 0; i < frames.Length; i++)
            {
                tempframes[i] = frames[i];
            }
            if (m_Sprite == null)
                m_Sprite = gameObject.GetComponent<UISprite>();
        }

        bool IsPlayBack;
        void OnDisable()
        {
            mIndex = 0;
            //如果有回放就执行以下代码
            if (IsPlayBack)
            {
                for (i = 0; i < frames.Length; i++)
                {
                    frames[i] = tempframes[i];
                }
                IsPlayBack = false;
            }

            m_Sprite.spriteName = frames[mIndex];
        }

        public void PlayBack()
        {
            IsPlayBack = true;
            for (i = 0; i < frames.Length; i++)
            {
                // With three frames the result is tempframes[2], tempframes[1], tempframes[0].
                frames[i] = tempframes[frames.Length - 1 - i];
            }
            Init();
        }

        public void Init()
        {
            mIndex = 0;
            IsPlayOver = false;
            Timer = 0;
        }

        public int FrameIndex
        {
            set { mIndex = value; }
            get { return mIndex; }
        }

        int Timer;
        void Update()
        {
            Timer++;
            //计时器到达动画播放速度就执行动画制作
            if (Timer == Speed)
            {
                // IsPlayOver is set on the tick where the last frame is already showing.
                if (mIndex >= frames.Length - 1)
                {
                    IsPlayOver = true;
                }
                else
                {
                    IsPlayOver = false;
                }

                //播放到结尾，如果动画是不循环，则清空动画
                if (IsLoop == false && mIndex >= frames.Length - 1)
                {
                    // Timer is not cleared here, so it never matches Speed again until Init resets
                    // it, and the last frame stays shown.
                    if (IsOverDisable == false) return;
                    // OnDisable resets mIndex to 0 and shows the first frame, so stop here.
                    gameObject.gameObject.SetActive(false);
                    Timer = 0;
                    return;
                }

                mIndex++;
                //当前播放下标如果大于动画长度则下标归零
                if (mIndex > frames.Length - 1)
                {
                    mIndex = 0;
                }
                m_Sprite.spriteName = frames[mIndex];
                Timer = 0;

            }

        }
    }
}
