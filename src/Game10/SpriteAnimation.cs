/*
 * Steps a UISprite through the named frames, advancing one frame every Speed Update calls; at the
 * last frame it holds, deactivates its object, or wraps to frame 0 depending on IsLoop and
 * IsOverDisable, and disabling resets it to frame 0.
 */
using UnityEngine;

namespace Game10{
	public class SpriteAnimation : MonoBehaviour {

	UISprite m_Sprite;
	//播放速度
	public int Speed=1;
	//开始的下标
	int mIndex=0;
	public bool IsOverDisable;
	public bool IsLoop;
	public string[] frames;

		void Awake()
		{
			if (m_Sprite == null) 
			{
				m_Sprite = this.gameObject.GetComponent<UISprite>();
			}
		}
		//每次动画播放结束后把下标设置为0
		void OnDisable()
		{
		Timer = 0;
			mIndex=0;
			//将当前帧设置为第0帧
			m_Sprite.spriteName=frames[mIndex];
		}
		int Timer = 0;
		void Update () 
		{
			//到达最后一帧时，不循环则停止或隐藏
			if (mIndex >= frames.Length -1) {
				if (IsLoop == false) 
				{
					if(IsOverDisable==false) return;
					this.gameObject.gameObject.SetActive(false);
					return;
				}
			} 
			//当要切换当前帧还没到的时候要重新累加
			Timer+=1;
			// Speed must be at least 1, because Timer reaches 1 on its first increment and below
			// that would never match.
			if(Timer==Speed)
			{
				mIndex+=1;
				//将超出数组的下标设置为数组的最前的帧数
				if(mIndex>frames.Length-1)
				{
					mIndex=0;
				}
				//取到当前下标的图片名
				m_Sprite.spriteName=frames[mIndex];
				//将累计值清0，从0开始计时
				Timer=0;
				}
		}
	}
}
