/*
 * Runs the scene transitions between the base slot game, the free game and the bonus game:
 * transition objects, music, panel alpha fades and the free-round counter. Start routes the end
 * events of four AnimationEvent objects to onTransEffectEnd and initialises the free-game and
 * magic-wheel effects. A transition starts in SetTransAnim or SetFreeGameRoundAnim by activating
 * its object. The fade-in end sets a delay state that Update counts in frames with m_Timer, after
 * which the fade-out starts. The fade-out end deactivates the object and reports the stage upward
 * through m_TransAnimEnd as a string. m_Timer is shared by all states and is reset when each one
 * is entered.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Peldetix
{
	public class TransSceneAnimMgr : MonoBehaviour
	{
		public delegate void m_delegate(string _state);

		public m_delegate m_TransAnimEnd;

		public enum enumTransAnim
		{
			Idle,

			//BASE轉場IntoFreeGame AnimDelay
			IntoFG_Delay,

			//BASE轉場FreeGame Round Delay
			ShowFGRound_Delay,

			//IntoFreeGame中 Add FreeGame Round Delay
			AddFGRound_Delay,

			//BASE轉場IntoBouns並置換完背景後的Delay
			IntoBG_Delay,

			//BASE轉場IntoBouns Change背景Delay
			IntoBG_ChangeScene,

			//BounsGameOver轉場Change背景Delay
			GameOver_ChangeScene,
		}

		/// <summary>
		/// Set only from code; Update runs the matching step method every frame.
		/// </summary>
		[HideInInspector]
		public enumTransAnim m_eTransAnim;

		#region - 轉場GameObject -

		public UIWidget m_SlotGame = null;

		#region - IntoFreeGame -

		//Trans_IntoFreeGame
		public AnimationEvent m_IntoFreeGame = null;

		//FreeGame特效物件
		public FreeGameEffectMgr m_FreeGameEffectMgr = null;

		#endregion

		#region - FreeSpin -

		//Trans_FreeSpin
		public AnimationEvent m_FreeSpin = null;

		//Trans_FreeSpinRound
		public UISprite m_FreeSpinRound = null;

		//FreeSpin最大數字特效
		public SpriteAnim m_FreeSpin_AddEffect = null;

		//魔術轉輪增加FreGame特效管理器
		public MagicWheelAddFGRound m_MagicWheelAddFGRound = null;

		#endregion

		#region - IntoBonus -

		//Trans_IntoBonus
		public UIPanel m_BonusGame = null;

		//Trans_IntoBonus背景AnimationEvent
		public AnimationEvent m_IntoBonusGame = null;

		//Trans_IntoBonus背景Animation
		public Animation m_BonusBackGroundAnim = null;

		#endregion

		#region - GameOver -

		public AnimationEvent m_GameOver = null;

		#endregion

		#endregion

		//路燈管理器
		public LampPostMgr m_LampPostMgr;

		//轉盤得分管理器
		public ScoreMgr m_ScoreMgr;

		//Add FireFromMagicWheel FGRound Effect
		private bool m_IsFirstAddFGRound = false;
		//Round total to show once the add effect completes
		private int m_AddFGRoundNum = 0;
		/// <summary>
		/// Frame counter for whichever delay state is active; each state sets it back to 0 when it
		/// ends.
		/// </summary>
		private int m_Timer = 0;

		#region - MonoBehaviour -

		// Use this for initialization
		private void Start()
		{
			//綁訂FadeIn&FadeOut通知事件
			m_IntoFreeGame.m_AnimatorEnd = onTransEffectEnd;
			// All four transition objects report to one handler, which tells them apart by the
			// state string they send.
			m_FreeSpin.m_AnimatorEnd = onTransEffectEnd;
			// The add-round sprite reports elsewhere, because it closes the magic-wheel add chain,
			// not a fade.
			m_FreeSpin_AddEffect.m_SpriteAnimEnd = AddFGRoundEffectEnd;
			m_IntoBonusGame.m_AnimatorEnd = onTransEffectEnd;
			m_GameOver.m_AnimatorEnd = onTransEffectEnd;

			//FreeGame特效初始化
			m_FreeGameEffectMgr.FGEffectInit();

			//魔術轉輪Icon特效初始化
			m_MagicWheelAddFGRound.SetAddFireInit();
			// When the magic-wheel fire finishes, AddFGRoundFireEffectEnd starts the add-round
			// sprite.
			m_MagicWheelAddFGRound.m_AddFireEnd = AddFGRoundFireEffectEnd;
		}

		// Update is called once per frame
		private void Update()
		{
			switch (m_eTransAnim)
			{
				case enumTransAnim.IntoFG_Delay: { IntoFG_Delay(); break; }
				case enumTransAnim.ShowFGRound_Delay: { ShowFGRound_Delay(); break; }
				case enumTransAnim.AddFGRound_Delay: { AddFGRound_Delay(); break; }
				case enumTransAnim.IntoBG_Delay: { IntoBG_Delay(); break; }
				case enumTransAnim.IntoBG_ChangeScene: { IntoBG_ChangeScene(); break; }
				case enumTransAnim.GameOver_ChangeScene: { GameOver_ChangeScene(); break; }
				default: break;
			}
		}

		#endregion

		#region - The Trans Animation Method -

		/// <summary>
		/// Only these three strings are handled; any other value does nothing. Each branch swaps
		/// the music and activates a transition object, and the rest of that transition happens
		/// through onTransEffectEnd.
		/// </summary>
		public void SetTransAnim(string _state)
		{
			if (_state == "NG_Into_FG")
			{
				GameMain.GetInstance.m_SoundMgr.StopMusic(enuSoundType.Music, false);
				GameMain.GetInstance.m_SoundMgr.PlayMusic((int)enuSoundMusic.BounsRollMusic, 1, false);
				GameMain.GetInstance.m_SoundMgr.PlaySound((int)enuSoundMusic.IntoFreeGameHitOut);
				m_IntoFreeGame.gameObject.SetActive(true);
			}
			else if (_state == "NG_Into_BG")
			{
				GameMain.GetInstance.m_SoundMgr.StopMusic(enuSoundType.Music, false);
				GameMain.GetInstance.m_SoundMgr.PlayMusic((int)enuSoundMusic.BounsGameBefore, 2, false);
				GameMain.GetInstance.m_SoundMgr.PlaySound((int)enuSoundMusic.IntoLamppostBackground);
				m_IntoBonusGame.gameObject.SetActive(true);
			}
			else if (_state == "BG_GameOver")
			{
				GameMain.GetInstance.m_SoundMgr.SetFadeCount(5);
				GameMain.GetInstance.m_SoundMgr.StopMusic(2, true);
				GameMain.GetInstance.m_SoundMgr.PlaySound((int)enuSoundMusic.LamppostGameOver);
				m_GameOver.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Setting m_IsFirstAddFGRound decides which stage the FreeSpin fade-in end reports:
		/// "ShowFGRound_Decrease" for a first showing or "ShowFGRound_ReadyAdd" before an add.
		/// "ReadyAddFreeGameRound_AddRound" begins a chain: the magic-wheel fire, then the add
		/// sprite, then the stored total is shown, then after 35 frames "ShowFGRound_Decrease".
		/// </summary>
		public void SetFreeGameRoundAnim(string _state, int _freeGameNum = -1)
		{
			if (_state == "ShowFreeGameRound")
			{
				m_IsFirstAddFGRound = true;
				m_FreeSpinRound.spriteName = GetFreeSpinRound(_freeGameNum);
				GameMain.GetInstance.m_SoundMgr.PlaySound((int)enuSoundMusic.ShowFreeGameRound);
				m_FreeSpin.gameObject.SetActive(true);
			}
			else if (_state == "ShowFreeGameRound_Playing")
			{
				m_FreeSpinRound.spriteName = GetFreeSpinRound(_freeGameNum);
				m_Timer = 0;
				// No fade-in here: the counter is already shown, so after 10 frames
				// ShowFGRound_Delay reports "ShowFGRound_StartRoll" and fades the panel out.
				m_eTransAnim = enumTransAnim.ShowFGRound_Delay;
			}
			else if (_state == "ReadyAddFreeGameRound")
			{
				//禁止呼叫ShowFGRound_Decrease回調
				m_IsFirstAddFGRound = false;

				//結算Round變化前數字
				m_FreeSpinRound.spriteName = GetFreeSpinRound(_freeGameNum);
				GameMain.GetInstance.m_SoundMgr.PlaySound((int)enuSoundMusic.PrepareToAddFreeGameRound);
				m_FreeSpin.gameObject.SetActive(true);
			}
			else if (_state == "ReadyAddFreeGameRound_AddRound")
			{
				// Kept until AddFGRoundEffectEnd, so the counter shows the new total only after
				// the add animation ends.
				m_AddFGRoundNum = _freeGameNum;
				m_MagicWheelAddFGRound.ShowAddFireFromMagicWheel();
			}
		}

		//ScoreMgr
		public void SetRunScore(int _ScoreNum, bool _isSlotGame, int _ComboNum, int _X2X4Type = 0)
		{
			m_ScoreMgr.SetRunScore(_ScoreNum, _isSlotGame, _ComboNum, _X2X4Type);
		}
		public void CloseScore()
		{
			m_ScoreMgr.CloseScoreMgr();
		}

		/// <summary>
		/// Returns every transition object and panel to the base-game look; CloseFG_Effect is
		/// called without delay, so both free-game effects switch off at once.
		/// </summary>
		public void ResetTransSceneMgr()
		{
			m_SlotGame.alpha = 1.0f;
			m_IntoFreeGame.gameObject.SetActive(false);
			m_FreeGameEffectMgr.CloseFG_Effect();
			m_FreeSpin.gameObject.SetActive(false);
			m_FreeSpin_AddEffect.StopAnim();
			m_FreeSpin_AddEffect.Alpha = 0;
			m_MagicWheelAddFGRound.ResetIconFire();
			m_BonusGame.alpha = 0;
			m_IntoBonusGame.gameObject.SetActive(false);
			m_BonusBackGroundAnim.Stop();
			m_BonusBackGroundAnim.enabled = false;
			m_GameOver.gameObject.SetActive(false);
			m_LampPostMgr.SetLampPostAnim(true);
			m_LampPostMgr.SetLampPostEffect(true);
		}

		#endregion

		#region - The Main Trans Method -

		//轉場IntoFreeGame AnimDelay
		private void IntoFG_Delay()
		{
			m_Timer++;
			if (m_Timer == 30)
			{
				m_Timer = 0;
				// Set to Idle before the fade-out starts, so Update stops calling this method.
				m_eTransAnim = enumTransAnim.Idle;
				m_IntoFreeGame.StartFadeOut();
			}
		}

		//轉場FreeGame Round Delay
		private void ShowFGRound_Delay()
		{
			m_Timer++;
			if (m_Timer == 10)
			{
				m_Timer = 0;
				m_eTransAnim = enumTransAnim.Idle;
				GameMain.GetInstance.m_SoundMgr.SetMusicVol((int)SoundType.FREE, 0.7f);
				TransAnimEnd("ShowFGRound_StartRoll");
				m_FreeSpin.StartFadeOut();
			}
		}

		//轉場IntoFreeGame中 Add FreeGame Round Delay
		private void AddFGRound_Delay()
		{
			m_Timer++;

			if (m_Timer == 35)
			{
				m_Timer = 0;
				m_eTransAnim = enumTransAnim.Idle;
				TransAnimEnd("ShowFGRound_Decrease");
			}
		}

		//轉場IntoBouns並置換完背景後的Delay
		private void IntoBG_Delay()
		{
			m_Timer++;
			if (m_Timer == 30)
			{
				m_Timer = 0;
				m_eTransAnim = enumTransAnim.Idle;
				m_IntoBonusGame.StartFadeOut();
			}
		}

		//轉場IntoBouns Change背景
		private void IntoBG_ChangeScene()
		{
			m_Timer++;

			// Frames 1..59 only wait; at 60 a sound plays, frames 61..69 raise the bonus panel by
			// 0.1 each (0 to 0.9), and at 70 the panels are snapped to 1 and 0.
			if (m_Timer == 60)
			{
				GameMain.GetInstance.m_SoundMgr.PlaySound((int)enuSoundMusic.PlayRollCrash);
			}
			else if (m_Timer < 70 && m_Timer > 60)
			{
				m_BonusGame.alpha += 0.1f;
			}
			else if (m_Timer == 70)
			{
				m_BonusGame.alpha = 1;
				m_SlotGame.alpha = 0;
				m_LampPostMgr.SetLampPostAnim(false);
				m_IntoBonusGame.StartFadeOut();
				m_Timer = 0;
				m_eTransAnim = enumTransAnim.Idle;
			}
		}

		//轉場BounsGameOver
		private void GameOver_ChangeScene()
		{
			m_Timer++;

			// Frame 30 starts the music; frames 31..39 cross-fade 0.1 per frame (bonus 1 to 0.1,
			// slot 0 to 0.9); frame 40 snaps both and starts the fade-out.
			if (m_Timer == 30)
			{
				GameMain.GetInstance.m_SoundMgr.SetFadeCount(10);
				GameMain.GetInstance.m_SoundMgr.PlayMusic((int)enuSoundMusic.SlotFreeGameIn, (int)SoundType.FREE_ALT, true);
			}
			else if (m_Timer > 30 && m_Timer < 40)
			{
				m_BonusGame.alpha -= 0.1f;
				m_SlotGame.alpha += 0.1f;
			}
			else if (m_Timer == 40)
			{
				m_BonusGame.alpha = 0;
				m_SlotGame.alpha = 1;
				m_LampPostMgr.SetLampPostEffect(true);
				m_GameOver.StartFadeOut();
				m_Timer = 0;
				m_eTransAnim = enumTransAnim.Idle;
			}
		}

		#endregion

		private void onTransEffectEnd(string _state)
		{
			//IntoFreeGame
			if (_state == "IntoFGEnd_FadeIn")
			{
				//開啟FreeGame背景音樂
				GameMain.GetInstance.m_SoundMgr.SetFadeCount(10);
				GameMain.GetInstance.m_SoundMgr.PlayMusic((int)enuSoundMusic.FreeGame, (int)SoundType.FREE, true);

				//開啟FreeGame特效
				m_FreeGameEffectMgr.OpenFG_Effect();
				m_Timer = 0;
				m_eTransAnim = enumTransAnim.IntoFG_Delay;
			}
			else if (_state == "IntoFGEnd_FadeOut")
			{
				m_IntoFreeGame.gameObject.SetActive(false);

				TransAnimEnd("IntoFGEnd");
			}

			//ShowFreeGameRound
			else if (_state == "ShowFGRoundEnd_FadeIn")
			{
				if (m_IsFirstAddFGRound == true) { TransAnimEnd("ShowFGRound_Decrease"); }
				else { TransAnimEnd("ShowFGRound_ReadyAdd"); }
			}
			else if (_state == "ShowFGRoundEnd_FadeOut")
			{
				m_FreeSpin.gameObject.SetActive(false);
			}

			//IntoBouns
			else if (_state == "IntoBGEnd_FadeIn")
			{
				// Starting the bonus panel at 0 lets IntoBG_ChangeScene fade it in from nothing.
				m_BonusGame.alpha = 0;
				m_BonusBackGroundAnim.enabled = true;
				m_BonusBackGroundAnim.Play();
				m_LampPostMgr.SetLampPostEffect(false);
				TransAnimEnd("IntoBG_Init");
				m_Timer = 0;
				m_eTransAnim = enumTransAnim.IntoBG_ChangeScene;
			}
			else if (_state == "IntoBGEnd_FadeOut")
			{
				m_IntoBonusGame.gameObject.SetActive(false);
				TransAnimEnd("IntoBGEnd");
			}

			//GameOver
			else if (_state == "GameOverEnd_FadeIn")
			{
				// Puts the bonus panel fully in front, so GameOver_ChangeScene can cross-fade back
				// to the slot panel from a known state.
				m_BonusGame.alpha = 1;
				m_SlotGame.alpha = 0;
				m_LampPostMgr.SetLampPostAnim(true);
				GameMain.GetInstance.m_SoundMgr.PlaySound((int)enuSoundMusic.TextShowYourPrize);
				m_Timer = 0;
				m_eTransAnim = enumTransAnim.GameOver_ChangeScene;
			}
			else if (_state == "GameOverEnd_FadeOut")
			{
				m_GameOver.gameObject.SetActive(false);
				TransAnimEnd("BGGameOverEnd");
			}
		}

		/// <summary>
		/// Clears the magic-wheel fire before the add-round sprite starts; that sprite's end
		/// callback is AddFGRoundEffectEnd.
		/// </summary>
		private void AddFGRoundFireEffectEnd()
		{
			//重置圖示特效
			m_MagicWheelAddFGRound.ResetIconFire();

			//開啟 數字+應 特效
			m_FreeSpin_AddEffect.SetCallBackIndex(3);
			m_FreeSpin_AddEffect.StartAnim(false, true, true, 0);
			m_FreeSpin_AddEffect.Alpha = 1.0f;
		}

		private void AddFGRoundEffectEnd()
		{
			// Shows the round total passed with ReadyAddFreeGameRound_AddRound.
			m_FreeSpinRound.spriteName = GetFreeSpinRound(m_AddFGRoundNum);

			m_Timer = 0;
			m_eTransAnim = enumTransAnim.AddFGRound_Delay;
		}

		/// <summary>
		/// Does nothing when no listener is set.
		/// </summary>
		private void TransAnimEnd(string _state)
		{
			if (m_TransAnimEnd != null) { m_TransAnimEnd(_state); }
		}

		/// <summary>
		/// The round count becomes part of a sprite name, e.g. 8 gives "num_freegame_x8".
		/// </summary>
		private string GetFreeSpinRound(int _num) { return "num_freegame_x" + _num.ToString(); }
	}
}
