/*
 * Plays a list of UISpriteAnimation clips one after another and fires configured events when a
 * given clip shows a given sprite. Play turns on the first clip. In Update, the clip animates
 * itself when the dealer is shown. When the dealer is hidden, Update steps the frame number in the
 * sprite name itself. It moves to the next clip when isPlaying returns false. After the last clip
 * ends, that clip stays active and playIndex returns to -1. The dealer flag is read from
 * GameCenter on every check.
 */
using Game43;
using UnityEngine;
using System.Collections.Generic;

namespace Game43
{
	/// <summary>
	/// 帧动画 - UISprite + UISpriteAnimation.xml
	/// </summary>
	public class UISpriteAnimatorExtend : MonoBehaviour
	{
		UISpriteAnimation currentAnimation;
		public UISpriteAnimation[] animations;
		/// <summary>
		/// This array works in parallel with eventSpriteName and events: entry k fires events[k]
		/// when clip eventAnimationIndex[k] shows sprite eventSpriteName[k].
		/// </summary>
		public int[] eventAnimationIndex;
		public string[] eventSpriteName;
		public EventDelegate[] events;
		int time = 0;
		int delay = 0;
		private int gameFps = 30;
		/// <summary>
		/// Integer division gives 30/20 = 1, so manual stepping advances one frame per Update.
		/// </summary>
		private int fps = 20;
		int oldIndex = -1;
		string oldSpriteName = string.Empty;

		/// <summary>
		/// 当前动画片段码
		/// </summary>
		private int playIndex = -1;
		/// <summary>
		/// Static and shared by all instances, and filled by the first Start that runs. It maps a
		/// sprite name prefix to the last frame number used for manual stepping.
		/// </summary>
		private static Dictionary<string, int>emptyAnimIndex = new Dictionary<string, int>();
		void Start ()
		{
			if(emptyAnimIndex.Count==0){
				emptyAnimIndex.Add("dealer_a_",9);
				emptyAnimIndex.Add("dealer_b_",20);
				emptyAnimIndex.Add("dealer_c_",20);
				emptyAnimIndex.Add("dealer_d_",20);
				emptyAnimIndex.Add("dealer_e_",18);
				emptyAnimIndex.Add("dealer_f_",26);
				emptyAnimIndex.Add("dealer_g_",20);
				emptyAnimIndex.Add("dealer_h_",4);
			}

			if (GameCenter.instance.gamePanel.dealer.m_bShowDealer == false) {
				for (int i = 0; i < animations.Length; i++) {
					// With the atlases removed the clips draw nothing, but timing still runs on
					// the manual frame count.
					animations[i].GetComponent<UISprite>().atlas = null;
				}
			}
			delay = gameFps / fps;
		}

		void Update ()
		{
			if (playIndex < 0) return;
			if (playIndex >= animations.Length) {playIndex = -1; return;}

			if (isPlaying()) {

				UISprite sp = animations[playIndex].GetComponent<UISprite>();

				if (sp == null) return;
				// Events fire only when the clip or the sprite changes, not on every frame.
				if (oldIndex != playIndex || !oldSpriteName.Equals(sp.spriteName))
				{
					doEvents(playIndex, sp.spriteName);
					oldIndex = playIndex;
					oldSpriteName = sp.spriteName;
				}

				if (!GameCenter.instance.gamePanel.dealer.m_bShowDealer) {
					time++;
					if (time == delay) {
						// Strips the prefix and parses the rest, so "dealer_b_07" becomes 7 and
						// then "dealer_b_08"; ToString("D2") pads the number to two digits.
						string sname = sp.spriteName.Replace (animations [playIndex].namePrefix, string.Empty);
						int result = 0;
						if (int.TryParse (sname, out result)) {
							result++;
							sp.spriteName = animations [playIndex].namePrefix + result.ToString ("D2");
						}
						time = 0;
					}
				}
			} else {
				animations[playIndex].gameObject.SetActive(false);
				playIndex ++;
				if (playIndex >= animations.Length) {
					// Turns the last clip back on so its final frame stays visible.
					animations[playIndex-1].gameObject.SetActive(true);
					playIndex = -1; return;
				}
				animations[playIndex].gameObject.SetActive(true);
				animations[playIndex].ResetToBeginning();
				animReset(playIndex);
			}
		}

		bool isPlaying(){
			if (GameCenter.instance.gamePanel.dealer.m_bShowDealer) {
				return animations [playIndex].isPlaying;
			} else {
				UISprite sp = animations[playIndex].GetComponent<UISprite>();
				if (sp == null) {
					return false;
				}
				string sname = sp.spriteName.Replace (animations [playIndex].namePrefix, string.Empty);
				int result = 0;
				if (!int.TryParse (sname, out result)) return false;

				string key = animations[playIndex].namePrefix;
				if(!emptyAnimIndex.ContainsKey(key)) return false;

				// For prefix dealer_h_, frames 01–04 count as playing and 05 does not. An unknown
				// prefix or a name that does not parse ends the clip at once.
				return result<=emptyAnimIndex[key];
			}
		}

		void doEvents(int animationIndex, string spriteName)
		{
			for (int index = 0; index < eventAnimationIndex.Length; index ++)
			{
				// Entries past the end of the shorter arrays are skipped.
				if (index >= eventSpriteName.Length || index >= events.Length) continue;
				if (eventAnimationIndex[index] != animationIndex) continue;
				if (!eventSpriteName[index].Equals(spriteName)) continue;
				events[index].Execute();
			}
		}

		/// <summary>
		/// 初始化
		/// </summary>
		public virtual void init(){
			playIndex = -1;
			oldIndex = -1;
			oldSpriteName = string.Empty;
			for (int i = 0; i < animations.Length; i++) {
				animations [i].gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// 动画播放
		/// </summary>
		public virtual void Play()
		{
			if (animations.Length <= 0) return;
			init();
			playIndex = 0;
			animations[0].gameObject.SetActive(true);
			animations[0].ResetToBeginning();
			animReset(0);
		}

		/// <summary>
		/// Used only for manual stepping, which always restarts a clip at frame 01.
		/// </summary>
		void animReset(int index){
			if (GameCenter.instance.gamePanel.dealer.m_bShowDealer) return;
			if (index >= animations.Length) return;
			UISprite sp = animations[index].GetComponent<UISprite>();
			if (sp == null) return;
			sp.spriteName = animations[index].namePrefix + "01";
		}
	}
}
