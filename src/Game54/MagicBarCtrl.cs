/*
 * Drives the magic gauge: digit sprites, a shader-filled bar, a moving flame and full-gauge glow
 * effects. StartFireEffectAnim sets a clamped target and starts the floating number and the
 * background mask. The mask's end callback, wired in Start, switches to RunMagic, which moves the
 * value over m_AnimTime frames. Landing on 100, on 0 or in between then passes through
 * MagicFlameClose and/or FinishDelay to Idle, where m_MagicBarEnd receives the state string.
 */
using UnityEngine;

namespace Game54
{
	public class MagicBarCtrl : MonoBehaviour
	{
		public enum enuMagicBarStep
		{
			Idle,
			RunMagic,
			MagicFlameClose,
			FinishDelay
		}

		public delegate void m_delegate(string _state);
		public m_delegate m_MagicBarEnd;

		public enuMagicBarStep m_eMagicBarStep;
		
		/// <summary>
		/// Set when the gauge lands on 100; a later drop straight to 0 then skips the flame close
		/// animation, and the flag is cleared when the gauge stops anywhere else.
		/// </summary>
		bool m_isFireFull = false;
		public float m_MagicValue_Now;
		public float m_MagicValue_Target;

		public int m_AnimTime;
		int m_Timer;

		public GameObject m_3D_View;
		public UISprite[] m_MagicNum;
		public MagicMaskBg m_MagicMaskBg;
		public MagicShowNum m_MagicShowNum;
		public Flame_Frame_Anim m_Flame_Frame_Anim;

		/// <summary>
		/// Per-frame change in RunMagic; its sign also tells onMagicMaskBgAnimEnd whether the gauge
		/// is rising or falling.
		/// </summary>
		float m_FireBarSpeed;

		string m_MagicBarState = string.Empty;

		public Flame_Anim m_Flame_Anim;
		float m_MaxCount = 100;
		bool m_isFlameFirstShow;
		/// <summary>
		/// Flame x per magic point, set by Init as (352 - (-368)) / 100 = 7.2. StartFireEffectAnim
		/// reads it for the floating number's position, so Init must run before the first change.
		/// </summary>
		float m_Flame_PerSegment;
		float m_FlameScaleSpeed;

		public GameObject m_FlameFull;
		public Flame_Full_Anim m_Flame_Full_Anim_Left;
		public Flame_Full_Anim m_Flame_Full_Anim_Right;

		Vector3 SetPos = Vector3.zero;

		private void Start()
		{
			m_MagicMaskBg.m_MagicMaskEnd = onMagicMaskBgAnimEnd;
		}

		float[] m_FlamPosX = new float[] { -368, 352 };
		
		// Update is called once per frame
		void Update()
		{
			switch (m_eMagicBarStep)
			{
				case enuMagicBarStep.RunMagic:
					m_Timer++;
					if (m_Timer < m_AnimTime)
					{
						// Only m_AnimTime - 1 frames add the speed, and the last frame snaps to
						// the target. From 30 to 55 over 20 frames, the value climbs 1.25 per
						// frame to 53.75 and then jumps to 55.
						m_MagicValue_Now += m_FireBarSpeed;
						SetMagicNum((int)m_MagicValue_Now);
						m_Flame_Frame_Anim.SetMagicBarValue(m_MagicValue_Now);

						m_Flame_Anim.SetFlamePosX(m_FlamPosX[0], m_Flame_PerSegment, m_MagicValue_Now);


						// From an empty or full gauge, SetFlameScale_Add runs on frames 1 to 7,
						// the step changes on frame 7 and SetFlameScale_Less follows. From a
						// middle value, it adds on frames 1 to 3, holds on 4 to 7 and reduces from
						// frame 8.
						if (m_isFlameFirstShow)
						{
							if (m_Timer <= 7)
							{
								m_Flame_Anim.SetFlameScale_Add(m_FlameScaleSpeed, m_FlameScaleSpeed, m_FlameScaleSpeed);
								if (m_Timer == 7)
									m_FlameScaleSpeed = 0.13333334f;
							}
							else
								m_Flame_Anim.SetFlameScale_Less(m_FlameScaleSpeed, m_FlameScaleSpeed, m_FlameScaleSpeed);
						}
						else
						{
							if (m_Timer <= 3)
									m_Flame_Anim.SetFlameScale_Add(m_FlameScaleSpeed, m_FlameScaleSpeed, m_FlameScaleSpeed);
							else if (m_Timer >= 8)
								m_Flame_Anim.SetFlameScale_Less(m_FlameScaleSpeed, m_FlameScaleSpeed, m_FlameScaleSpeed);
						}
					}
					else
					{
						m_MagicValue_Now = m_MagicValue_Target;
						SetMagicNum((int)m_MagicValue_Now);
						m_Flame_Frame_Anim.SetMagicBarValue(m_MagicValue_Now);
						m_Flame_Anim.SetFlamePosX(m_FlamPosX[0], m_Flame_PerSegment, m_MagicValue_Now);
						m_Flame_Anim.SetFlameScale(0.6f, 1f, 0.6f);



						m_Flame_Frame_Anim.PlayMagicColor_Normal();
						m_Flame_Anim.PlayMagicColor_Normal();
						m_Flame_Anim.ChangeFlameRunState(false);

						m_Timer = 0;

						//마력이 가득 차면 불꽃 테두리와 배경 이펙트 발생
						if (m_MagicValue_Now == m_MaxCount)
						{
							// This exact comparison holds because the value was just assigned the
							// target, which is clamped to exactly 0 or 100 at the ends.
							m_isFireFull = true;
							m_FlameScaleSpeed = 0.6f / m_AnimTime;
							m_FlameFull.SetActive(false);
							m_FlameFull.SetActive(true);
							m_Flame_Full_Anim_Left.ActiveFlameFullAnim(true);
							m_Flame_Full_Anim_Right.ActiveFlameFullAnim(true);
							GameMain.GetInstance.m_SoundMgr.PlaySound(49);
							// MagicMax is reported at once, and the stored state is reported again
							// after FinishDelay, so a listener gets two calls on reaching 100.
							onFireBarEffectEnd("MagicMax");
							m_eMagicBarStep = enuMagicBarStep.MagicFlameClose;
						}
						else if (m_MagicValue_Now == 0f)
						{
							if (m_isFireFull)
							{
								m_isFireFull = false;
								// A drop straight from full passed a scale step of 0 to the flame,
								// so it is set to zero scale here instead of shrinking.
								m_Flame_Anim.SetFlameScale(0, 0, 0);
								m_eMagicBarStep = enuMagicBarStep.FinishDelay;
							}
							else
							{
								m_FlameScaleSpeed = 0.6f / m_AnimTime;
								m_eMagicBarStep = enuMagicBarStep.MagicFlameClose;
							}
						}
						else
						{
							m_isFireFull = false;
							m_eMagicBarStep = enuMagicBarStep.FinishDelay;
						}
					}

					break;

				case enuMagicBarStep.MagicFlameClose:
					m_Timer++;
					// Passes 0.6 / m_AnimTime to SetFlameScale_Less for m_AnimTime - 1 frames,
					// then sets zero scale.
					if (m_Timer < m_AnimTime)
					{
						m_Flame_Anim.SetFlameScale_Less(m_FlameScaleSpeed, m_FlameScaleSpeed, m_FlameScaleSpeed);
					}
					else
					{
						m_Flame_Anim.SetFlameScale(0, 0, 0);

						m_Timer = 0;
						m_eMagicBarStep = enuMagicBarStep.FinishDelay;
					}

					break;

				case enuMagicBarStep.FinishDelay:
					m_Timer++;
					if (m_Timer == 5)
					{
						m_Timer = 0;
						m_eMagicBarStep = enuMagicBarStep.Idle;
						onFireBarEffectEnd(m_MagicBarState);
					}
					break;
			}

		}

		public void Init()
		{
			m_isFireFull = false;
			m_3D_View.SetActive(true);

			m_MagicValue_Now = 0;
			SetMagicNum((int)m_MagicValue_Now);

			m_Flame_Frame_Anim.Init();
			m_Flame_Frame_Anim.SetMagicBarValueMax(m_MaxCount);
			m_Flame_Frame_Anim.SetMagicBarValue(0);

			m_Flame_Anim.Init();
			m_Flame_PerSegment = (m_FlamPosX[1] - (m_FlamPosX[0])) / m_MaxCount;
			m_Flame_Anim.SetFlamePosX(m_FlamPosX[0], m_Flame_PerSegment, m_MagicValue_Now);

			m_FlameFull.SetActive(false);
			m_Flame_Full_Anim_Left.ResetFlamFull();
			m_Flame_Full_Anim_Right.ResetFlamFull();

			m_eMagicBarStep = enuMagicBarStep.Idle;
		}

		public void ResetMagicBar()
		{
			m_isFireFull = false;
			m_3D_View.SetActive(false);

			m_MagicMaskBg.ResetMaskBg();
			m_MagicShowNum.ResetMagicShowNum();
			m_Flame_Frame_Anim.ResetFlame_Frame();
			m_Flame_Anim.ResetFlame();

			m_FlameFull.SetActive(false);
			m_Flame_Full_Anim_Left.ResetFlamFull();
			m_Flame_Full_Anim_Right.ResetFlamFull();

			m_eMagicBarStep = enuMagicBarStep.Idle;
		}

		public bool isMagicIdle()
		{
			if (m_eMagicBarStep == enuMagicBarStep.Idle)
				return true;
			else
				return false;
		}


		public int GetMagicValue()
		{
			return (int)m_MagicValue_Now;
		}

		/// <summary>
		/// Lays out up to three digit sprites, placed by digit count. A value of 100 uses x -28, -8
		/// and 12. For 57, the hundreds sprite is hidden and MP_%_05 and MP_%_07 are shown at -18
		/// and 2. A value of 7 shows one sprite at -8, and negatives hide all three. SetPos keeps y
		/// and z at 0.
		/// </summary>
		public void SetMagicNum(int _num)
		{
			if (_num >= 100)
			{
				SetPos.x = -28;
				m_MagicNum[0].transform.localPosition = SetPos;
				SetPos.x = -8;
				m_MagicNum[1].transform.localPosition = SetPos;
				SetPos.x = 12;
				m_MagicNum[2].transform.localPosition = SetPos;
				m_MagicNum[0].alpha = 1;
				m_MagicNum[1].alpha = 1;
				m_MagicNum[2].alpha = 1;
				m_MagicNum[0].spriteName = "MP_%_0" + (_num / 100).ToString();
				m_MagicNum[1].spriteName = "MP_%_0" + ((_num % 100) / 10).ToString();
				m_MagicNum[2].spriteName = "MP_%_0" + (_num % 10).ToString();
			}
			else if (_num >= 10 && _num < 100)
			{
				SetPos.x = -18;
				m_MagicNum[1].transform.localPosition = SetPos;
				SetPos.x = 2;
				m_MagicNum[2].transform.localPosition = SetPos;
				m_MagicNum[0].alpha = 0;
				m_MagicNum[1].alpha = 1;
				m_MagicNum[2].alpha = 1;
				m_MagicNum[1].spriteName = "MP_%_0" + (_num / 10).ToString();
				m_MagicNum[2].spriteName = "MP_%_0" + (_num % 10).ToString();
			}
			else if (_num >= 0 && _num < 10)
			{
				SetPos.x = -8;
				m_MagicNum[2].transform.localPosition = SetPos;
				m_MagicNum[0].alpha = 0;
				m_MagicNum[1].alpha = 0;
				m_MagicNum[2].alpha = 1;
				m_MagicNum[2].spriteName = "MP_%_0" + (_num).ToString();
			}
			else
			{
				m_MagicNum[0].alpha = 0;
				m_MagicNum[1].alpha = 0;
				m_MagicNum[2].alpha = 0;
			}
		}

		public void StartFireEffectAnim(float _Num, string _state)
		{
			m_MagicBarState = _state;
			//리버스 상태에서는 현재 마력을 50으로 통일
			if (_state == "Reverse")
			{
				// _Num is used only for the floating number, so Reverse shows -50 whatever the
				// actual change is.
				m_MagicValue_Target = 50f;
				_Num = -50;
			}
			else
			{
				//리버스 상태가 아닐 때,  마력변화상태가 바뀔때 현재 마력값 구하기
				m_MagicValue_Target = m_MagicValue_Now + _Num;
				if (m_MagicValue_Target >= 100f)
					m_MagicValue_Target = 100f;
				if (m_MagicValue_Target <= 0f)
					m_MagicValue_Target = 0f;
			}


			//마력의 변화가 없다면 리턴
			if (m_MagicValue_Target == m_MagicValue_Now)
				return;

			// An unchanged target has already returned without starting anything or calling
			// m_MagicBarEnd, for example Reverse at exactly 50 or a gain while at 100.
			m_FireBarSpeed = (m_MagicValue_Target - m_MagicValue_Now) / m_AnimTime;
			if (m_MagicValue_Now == 0 || m_MagicValue_Now == 100)
			{
				m_isFlameFirstShow = true;
				// Only a full-to-empty drop gets a zero scale step.
				if (m_MagicValue_Now == 100 && m_MagicValue_Target == 0)
					m_FlameScaleSpeed = 0f;
				else
					m_FlameScaleSpeed = 0.14285715f;
			}
			else
			{
				m_isFlameFirstShow = false;
				m_FlameScaleSpeed = 0.13333334f;
			}


			// The floating number starts at the flame's current x; at 30 points that is -368 + 7.2
			// × 30 = -152.
			if (m_MagicValue_Target > m_MagicValue_Now)
				m_MagicShowNum.StartMagicShowNum(true, (m_FlamPosX[0] + (m_Flame_PerSegment * m_MagicValue_Now)), ((int)_Num));
			else
				m_MagicShowNum.StartMagicShowNum(false, (m_FlamPosX[0] + (m_Flame_PerSegment * m_MagicValue_Now)), ((int)_Num));

			m_MagicMaskBg.StartRunMaskBg(m_MagicValue_Now, m_MagicValue_Target);
		}

		void onMagicMaskBgAnimEnd()
		{
			//Magic Max 상태에서 마력이 떨어지기 시작할 때
			if (m_MagicValue_Now == 100 && m_FireBarSpeed < 0)
			{
				m_Flame_Full_Anim_Left.ActiveFlameFullAnim(false);
				m_Flame_Full_Anim_Right.ActiveFlameFullAnim(false);
			}

			//마력 변화에 따른 불꽃색 변화 코드
			if (m_FireBarSpeed > 0)
			{
				m_Flame_Frame_Anim.PlayMagicColor_Normal();
				m_Flame_Anim.PlayMagicColor_Normal();
			}
			else
			{
				m_Flame_Frame_Anim.PlayMagicColor_Less();
				m_Flame_Anim.PlayMagicColor_Less();
			}

			m_Flame_Anim.ChangeFlameRunState(true);

			m_Timer = 0;
			m_eMagicBarStep = enuMagicBarStep.RunMagic;
		}

		void onFireBarEffectEnd(string _state)
		{
			if (m_MagicBarEnd != null)
				m_MagicBarEnd(_state);
		}
	}
}
