/*
 * Drives three bonus characters (mouse, wizard and lion) shown in a 3D view. It turns game
 * requests into animation plays, and turns the animation-end events that come back into one
 * notification. SwitchChar chooses the visible character and sets m_CharState, which onCharAnimEnd
 * uses to pick the table that reads each end event. Start must run before any event arrives,
 * because it points every CharacterAnimEvent and the big-attack relay at onCharAnimEnd. Several
 * animated parts report the same end event, so counters wait for 2 or 3 reports before
 * m_CharacterAnimEnd fires; the matching PlayCharAnim step zeroes these counters.
 */
using UnityEngine;

namespace Game54
{
	public class CharacterMgr : MonoBehaviour
	{
		/// <summary>
		/// Registers onCharAnimEnd as the end callback on wizard slots 0–1, lion and mouse slots
		/// 0–2, every witch attack effect and the big-attack relay. The wizard, lion and mouse
		/// arrays therefore need at least 2, 3 and 3 elements.
		/// </summary>
		private void Start()
		{
			this.index = 0;
			while (this.index < 2)
			{
				this.m_Wizard[this.index].m_CharAnimEnd = new CharacterAnimEvent.m_delegate(this.onCharAnimEnd);
				this.index++;
			}
			this.index = 0;
			while (this.index < 3)
			{
				this.m_Lion[this.index].m_CharAnimEnd = new CharacterAnimEvent.m_delegate(this.onCharAnimEnd);
				this.m_Mouse[this.index].m_CharAnimEnd = new CharacterAnimEvent.m_delegate(this.onCharAnimEnd);
				this.index++;
			}
			this.index = 0;
			while (this.index < this.m_Witch_Normal_Attack_Fx.Length)
			{
				this.m_Witch_Normal_Attack_Fx[this.index].m_CharAnimEnd = new CharacterAnimEvent.m_delegate(this.onCharAnimEnd);
				this.index++;
			}
			this.m_Witch_BigAttack.m_CharBigAttackAnimEnd = new CharBigAttackAnimEvent.m_delegate(this.onCharAnimEnd);
		}

		/// <summary>
		/// Shows the 3D view and one character, sets the state back to Idle and stores the routing
		/// code. Each character gets its own _RGB_Mask value on the shared material: Mouse gets 2,
		/// Wizard 1 and Lion 0. An unknown name still shows the view but changes no character and
		/// leaves m_CharState as it was.
		/// </summary>
		public void SwitchChar(string _CharState)
		{
			this.m_3D_View.SetActive(true);
			this.m_UICharacter.alpha = 1f;
			this.m_CharAnimState = "Idle";
			if (_CharState != "Wizard")
			{
				if (_CharState != "Lion")
				{
					if (_CharState == "Mouse")
					{
						this.m_CharState = 0;
						this.m_CharMask.SetFloat("_RGB_Mask", 2f);
						this.m_Mouse_obj.SetActive(true);
						this.m_Mouse[2].gameObject.SetActive(true);
						this.m_Mouse[1].CharAnimEventState = "AnimIdle";
						this.m_Mouse[2].CharAnimEventState = "AnimIdle";
						this.m_Mouse[1].m_Animator.enabled = true;
						this.m_Mouse[2].m_Animator.enabled = true;
					}
				}
				else
				{
					this.m_CharState = 2;
					// Choosing the lion enters show-attack mode. Until onLionAnimEnd clears this
					// flag, special-attack start and end reports go out as LionShowAttackNewRound
					// and LionShowAttackEnd instead of their own names.
					this.m_isLionShowAttack = true;
					this.m_CharMask.SetFloat("_RGB_Mask", 0f);
					this.m_Lion_obj.SetActive(true);
					this.m_Lion[2].gameObject.SetActive(true);
					this.m_Lion[1].CharAnimEventState = "AnimIdle";
					this.m_Lion[2].CharAnimEventState = "AnimIdle";
					this.m_Lion[1].m_Animator.enabled = true;
					this.m_Lion[2].m_Animator.enabled = true;
				}
			}
			else
			{
				this.m_CharState = 1;
				this.m_CharMask.SetFloat("_RGB_Mask", 1f);
				this.m_Wizard_obj.SetActive(true);
				this.m_Wizard[1].CharAnimEventState = "AnimIdle";
				this.m_Wizard[1].m_Animator.enabled = true;
			}
		}

		/// <summary>
		/// Hides the view and all three characters and turns off the animators that SwitchChar and
		/// the play methods turn on. m_CharState, m_CharAnimState and the counters keep their
		/// values.
		/// </summary>
		public void ResetChar()
		{
			this.m_3D_View.SetActive(false);
			this.m_UICharacter.alpha = 0f;
			this.m_Wizard_obj.SetActive(false);
			this.index = 0;
			while (this.index < this.m_Witch_Normal_Attack_Fx.Length)
			{
				this.m_Witch_Normal_Attack_Fx[this.index].gameObject.SetActive(false);
				this.index++;
			}
			this.m_Witch_BigAttack.gameObject.SetActive(false);
			this.m_Wizard[1].m_Animator.enabled = false;
			this.m_Lion_obj.SetActive(false);
			this.m_Lion[2].gameObject.SetActive(false);
			this.m_Lion[1].m_Animator.enabled = false;
			this.m_Lion[2].m_Animator.enabled = false;
			this.m_Mouse_obj.SetActive(false);
			this.m_Mouse[2].gameObject.SetActive(false);
			this.m_Mouse[1].m_Animator.enabled = false;
			this.m_Mouse[2].m_Animator.enabled = false;
		}

		public string CharAnimState
		{
			get
			{
				return this.m_CharAnimState;
			}
			set
			{
				this.m_CharAnimState = value;
			}
		}

		public bool isLionShowAttack
		{
			get
			{
				return this.m_isLionShowAttack;
			}
		}

		/// <summary>
		/// Records the requested state first, then routes by the caller's code, which uses the same
		/// numbers as m_CharState: 0 mouse, 1 wizard, 2 lion. Any other code only records the
		/// state.
		/// </summary>
		public void PlayCharAnim(int _BonusState, string _Animstate)
		{
			this.m_CharAnimState = _Animstate;
			if (_BonusState != 0)
			{
				if (_BonusState != 1)
				{
					if (_BonusState == 2)
					{
						this.LionAnim(_Animstate);
					}
				}
				else
				{
					this.WizardAnim(_Animstate);
				}
			}
			else
			{
				this.MouseAnim(_Animstate);
			}
		}

		/// <summary>
		/// Handles onHit only. Both hit counters are zeroed before playing, so the end reports from
		/// this hit are counted from scratch. Slot 0 only plays the clip, while slot 1 also stores
		/// the state.
		/// </summary>
		private void MouseAnim(string _Animstate)
		{
			if (_Animstate != null && _Animstate == "onHit")
			{
				this.m_Mouse_Count_OnHit_LM = 0;
				this.m_Mouse_Count_OnHitEnd = 0;
				this.m_Mouse[1].m_Animator.enabled = true;
				this.m_Mouse[0].PlayAnim(_Animstate);
				this.m_Mouse[1].PlayAnimAndSetState(_Animstate);
			}
			else
			{
				Debug.LogWarning("Mouse Should Not Into Here!!!!!!!!!!!------- _Animstate: " + _Animstate);
			}
		}

		/// <summary>
		/// Crystalball_Change and Crystalball_Over only play on slot 0, with no counters or
		/// effects. Other states first set up effects and zero the counters that onWizardAnimEnd
		/// will count for this step, then play on both slots.
		/// </summary>
		private void WizardAnim(string _Animstate)
		{
			if (_Animstate != "Crystalball_Change" && _Animstate != "Crystalball_Over")
			{
				switch (_Animstate)
				{
				case "onHitEnd":
					this.m_Wizard_Count_OnHitEnd = 0;
					break;
				// Pre_Attack_LVn stores n in m_Witch_LV and shows that attack effect, so the later
				// Attack and AttackEnd act on the same level; the effect array needs at least four
				// entries.
				case "Pre_Attack_LV0":
					this.m_Witch_LV = 0;
					this.m_Witch_Normal_Attack_Fx[this.m_Witch_LV].gameObject.SetActive(true);
					break;
				case "Pre_Attack_LV1":
					this.m_Witch_LV = 1;
					this.m_Witch_Normal_Attack_Fx[this.m_Witch_LV].gameObject.SetActive(true);
					break;
				case "Pre_Attack_LV2":
					this.m_Witch_LV = 2;
					this.m_Witch_Normal_Attack_Fx[this.m_Witch_LV].gameObject.SetActive(true);
					break;
				case "Pre_Attack_LV3":
					this.m_Witch_LV = 3;
					this.m_Witch_Normal_Attack_Fx[this.m_Witch_LV].gameObject.SetActive(true);
					break;
				// Uses the level from the last Pre_Attack or SkillAttack step, and also indexes
				// the background and book effect arrays by that level.
				case "Attack":
					this.m_Witch_Normal_Attack_Fx[this.m_Witch_LV].PlayAnim("Attack");
					this.m_Witch_bg_Fx[this.m_Witch_LV].ActiveFx(true);
					this.m_Witch_Book_Fx[this.m_Witch_LV].ActiveFx(true);
					this.m_Wizard_Count_AttackEnd = 0;
					break;
				case "SkillAttack_LV1":
					this.m_Witch_LV = 1;
					this.m_Wizard_Count_StarkSkillAttack = 0;
					this.m_Wizard_Count_SkillAttackEnd = 0;
					GameMain.GetInstance.m_SoundMgr.PlaySound(27);
					break;
				case "SkillAttack_LV2":
					this.m_Witch_LV = 2;
					this.m_Wizard_Count_StarkSkillAttack = 0;
					this.m_Wizard_Count_SkillAttackEnd = 0;
					GameMain.GetInstance.m_SoundMgr.PlaySound(27);
					break;
				case "SkillAttack_LV3":
					this.m_Witch_LV = 3;
					this.m_Wizard_Count_StarkSkillAttack = 0;
					this.m_Wizard_Count_SkillAttackEnd = 0;
					GameMain.GetInstance.m_SoundMgr.PlaySound(27);
					break;
				// The big-attack object is turned on before StartMaxMagic because its Animation
				// sits on that object. BigAttack later stops the music started here by passing the
				// same 7.
				case "MaxMagic":
					this.m_Witch_BigAttack.gameObject.SetActive(true);
					this.m_Witch_BigAttack.StartMaxMagic();
					GameMain.GetInstance.m_SoundMgr.PlayMusic(43, 7, false);
					break;
				case "StopBigAttack":
					this.m_Wizard_Count_StopBigAttackEnd = 0;
					break;
				case "BigAttack":
					this.m_Witch_BigAttack.StartBigAttack();
					this.m_Wizard_Count_BigAttackEnd = 0;
					GameMain.GetInstance.m_SoundMgr.StopMusic(7, false);
					break;
				case "CloseBigAttack":
					break;
				default:
					Debug.LogWarning("Wizard Should Not Into Here!!!!!!!!!!!------- _Animstate: " + _Animstate);
					break;
				}
				// CloseBigAttack does nothing in the switch and is handled here: it only hides the
				// big-attack object and plays no wizard clip.
				if (_Animstate == "CloseBigAttack")
				{
					this.m_Witch_BigAttack.gameObject.SetActive(false);
				}
				else
				{
					this.m_Wizard[1].m_Animator.enabled = true;
					this.m_Wizard[0].PlayAnim(_Animstate);
					this.m_Wizard[1].PlayAnimAndSetState(_Animstate);
				}
			}
			else
			{
				this.m_Wizard[0].PlayAnim(_Animstate);
			}
		}

		/// <summary>
		/// LionShowAttack plays the SpecialAttack clip but with a different sound. Pre_Attack and
		/// Attack also drive slot 2, which SwitchChar turned on for the lion. Attack, onHit and the
		/// special attacks zero the counters their end events use, and a null or unknown state only
		/// logs a warning.
		/// </summary>
		private void LionAnim(string _Animstate)
		{
			if (_Animstate != null)
			{
				if (_Animstate != "LionShowAttack")
				{
					if (_Animstate != "onHit")
					{
						if (_Animstate != "Pre_Attack")
						{
							if (_Animstate != "Attack")
							{
								if (_Animstate == "SpecialAttack")
								{
									this.m_Lion_Count_StartSpecialAttack = 0;
									this.m_Lion_Count_SpecialAttackEnd = 0;
									this.m_Lion[1].m_Animator.enabled = true;
									this.m_Lion[0].PlayAnim("SpecialAttack");
									this.m_Lion[1].PlayAnimAndSetState("SpecialAttack");
									GameMain.GetInstance.m_SoundMgr.PlaySound(32);
								}
								else
								{
									Debug.LogWarning("Lion Should Not Into Here!!!!!!!!!!!------- _Animstate: " + _Animstate);
								}
							}
							else
							{
								this.m_Lion_Count_AttackEnd = 0;
								this.m_Lion[1].m_Animator.enabled = true;
								this.m_Lion[0].PlayAnim(_Animstate);
								this.m_Lion[1].PlayAnimAndSetState(_Animstate);
								this.m_Lion[2].m_Animator.enabled = true;
								this.m_Lion[2].PlayAnimAndSetState(_Animstate);
							}
						}
						else
						{
							this.m_Lion[1].m_Animator.enabled = true;
							this.m_Lion[0].PlayAnim(_Animstate);
							this.m_Lion[1].PlayAnimAndSetState(_Animstate);
							this.m_Lion[2].m_Animator.enabled = true;
							this.m_Lion[2].PlayAnimAndSetState(_Animstate);
						}
					}
					else
					{
						this.m_Lion_Count_OnHit_LM = 0;
						this.m_Lion_Count_OnHitEnd = 0;
						this.m_Lion[1].m_Animator.enabled = true;
						this.m_Lion[0].PlayAnim(_Animstate);
						this.m_Lion[1].PlayAnimAndSetState(_Animstate);
					}
				}
				else
				{
					this.m_Lion_Count_StartSpecialAttack = 0;
					this.m_Lion_Count_SpecialAttackEnd = 0;
					this.m_Lion[1].m_Animator.enabled = true;
					this.m_Lion[0].PlayAnim("SpecialAttack");
					this.m_Lion[1].PlayAnimAndSetState("SpecialAttack");
					GameMain.GetInstance.m_SoundMgr.PlaySound(29);
				}
			}
			else
			{
				Debug.LogWarning("Lion Should Not Into Here!!!!!!!!!!!------- _Animstate: " + _Animstate);
			}
		}

		/// <summary>
		/// Every animation part reports here. m_CharState, set by SwitchChar, picks which
		/// character's handler reads the event, and any value outside 0–2 drops it.
		/// </summary>
		private void onCharAnimEnd(string _state)
		{
			if (this.m_CharState == 0)
			{
				this.onMouseAnimEnd(_state);
			}
			else if (this.m_CharState == 1)
			{
				this.onWizardAnimEnd(_state);
			}
			else if (this.m_CharState == 2)
			{
				this.onLionAnimEnd(_state);
			}
		}

		/// <summary>
		/// Each event is forwarded only when its counter reaches its target: 3 for AttackEnd and
		/// BigAttackEnd, 2 for the others. For example, after two AttackEnd reports the counter is
		/// 2 and nothing is sent. The third report hides the effect at m_Witch_LV, sets the level
		/// back to 0, zeroes the counter and notifies the listener.
		/// </summary>
		private void onWizardAnimEnd(string _state)
		{
			switch (_state)
			{
			case "onHitEnd":
				this.m_Wizard_Count_OnHitEnd++;
				if (this.m_Wizard_Count_OnHitEnd == 2)
				{
					this.m_Wizard_Count_OnHitEnd = 0;
					this.onCharAnimEndCallBack(_state);
				}
				break;
			case "AttackEnd":
				this.m_Wizard_Count_AttackEnd++;
				if (this.m_Wizard_Count_AttackEnd == 3)
				{
					this.m_Witch_Normal_Attack_Fx[this.m_Witch_LV].gameObject.SetActive(false);
					this.m_Witch_LV = 0;
					this.m_Wizard_Count_AttackEnd = 0;
					this.onCharAnimEndCallBack(_state);
				}
				break;
			case "StartSkillAttack":
				this.m_Wizard_Count_StarkSkillAttack++;
				if (this.m_Wizard_Count_StarkSkillAttack == 2)
				{
					this.m_Wizard_Count_StarkSkillAttack = 0;
					this.onCharAnimEndCallBack(_state);
				}
				break;
			case "SkillAttackEnd":
				this.m_Wizard_Count_SkillAttackEnd++;
				if (this.m_Wizard_Count_SkillAttackEnd == 2)
				{
					this.m_Wizard_Count_SkillAttackEnd = 0;
					this.onCharAnimEndCallBack(_state);
				}
				break;
			case "StopBigAttackEnd":
				this.m_Wizard_Count_StopBigAttackEnd++;
				if (this.m_Wizard_Count_StopBigAttackEnd == 2)
				{
					this.m_Witch_LV = 0;
					this.m_Wizard_Count_StopBigAttackEnd = 0;
					this.onCharAnimEndCallBack(_state);
				}
				break;
			// Forwarded at once without counting and without going through onCharAnimEndCallBack,
			// so m_CharAnimState is set here directly.
			case "BigAttackShowGameover":
				this.m_CharAnimState = "BigAttackShowGameover";
				if (this.m_CharacterAnimEnd != null)
				{
					this.m_CharacterAnimEnd(_state);
				}
				break;
			case "BigAttackEnd":
				this.m_Wizard_Count_BigAttackEnd++;
				if (this.m_Wizard_Count_BigAttackEnd == 3)
				{
					this.m_Witch_LV = 0;
					this.m_Wizard_Count_BigAttackEnd = 0;
					this.m_Witch_BigAttack.gameObject.SetActive(false);
					this.onCharAnimEndCallBack(_state);
				}
				break;
			default:
				Debug.LogWarning("Wizard AnimEnd Should Not Into Here!!!!!!!!!!!  ---- _state: " + _state);
				break;
			}
		}

		/// <summary>
		/// Uses the same counting as the wizard: AttackEnd needs 3 reports and the others 2. While
		/// m_isLionShowAttack is set, special-attack events go out under their show-attack names.
		/// Only a completed SpecialAttackEnd clears the flag, so later special attacks report under
		/// their own names.
		/// </summary>
		private void onLionAnimEnd(string _state)
		{
			if (_state != null)
			{
				if (_state != "onHit_LionMouse")
				{
					if (_state != "onHitEnd")
					{
						if (_state != "AttackEnd")
						{
							if (_state != "StartSpecialAttack")
							{
								if (_state == "SpecialAttackEnd")
								{
									if (this.m_isLionShowAttack)
									{
										this.m_Lion_Count_SpecialAttackEnd++;
										if (this.m_Lion_Count_SpecialAttackEnd == 2)
										{
											this.m_isLionShowAttack = false;
											this.m_Lion_Count_SpecialAttackEnd = 0;
											this.onCharAnimEndCallBack("LionShowAttackEnd");
										}
									}
									else
									{
										this.m_Lion_Count_SpecialAttackEnd++;
										if (this.m_Lion_Count_SpecialAttackEnd == 2)
										{
											this.m_Lion_Count_SpecialAttackEnd = 0;
											this.onCharAnimEndCallBack(_state);
										}
									}
								}
								else
								{
									Debug.LogWarning("Lion AnimEnd Should Not Into Here!!!!!!!!!!!  ---- _state: " + _state);
								}
							}
							else if (this.m_isLionShowAttack)
							{
								this.m_Lion_Count_StartSpecialAttack++;
								if (this.m_Lion_Count_StartSpecialAttack == 2)
								{
									this.m_Lion_Count_StartSpecialAttack = 0;
									this.onCharAnimEndCallBack("LionShowAttackNewRound");
								}
							}
							else
							{
								this.m_Lion_Count_StartSpecialAttack++;
								if (this.m_Lion_Count_StartSpecialAttack == 2)
								{
									this.m_Lion_Count_StartSpecialAttack = 0;
									this.onCharAnimEndCallBack(_state);
								}
							}
						}
						else
						{
							this.m_Lion_Count_AttackEnd++;
							if (this.m_Lion_Count_AttackEnd == 3)
							{
								this.m_Lion_Count_AttackEnd = 0;
								this.onCharAnimEndCallBack(_state);
							}
						}
					}
					else
					{
						this.m_Lion_Count_OnHitEnd++;
						if (this.m_Lion_Count_OnHitEnd == 2)
						{
							this.m_Lion_Count_OnHitEnd = 0;
							this.onCharAnimEndCallBack(_state);
						}
					}
				}
				else
				{
					this.m_Lion_Count_OnHit_LM++;
					if (this.m_Lion_Count_OnHit_LM == 2)
					{
						this.m_Lion_Count_OnHit_LM = 0;
						this.onCharAnimEndCallBack(_state);
					}
				}
			}
			else
			{
				Debug.LogWarning("Lion AnimEnd Should Not Into Here!!!!!!!!!!!  ---- _state: " + _state);
			}
		}

		/// <summary>
		/// The mouse counts only the two hit events and forwards each on its second report;
		/// anything else is logged.
		/// </summary>
		private void onMouseAnimEnd(string _state)
		{
			if (_state != null)
			{
				if (_state != "onHit_LionMouse")
				{
					if (_state == "onHitEnd")
					{
						this.m_Mouse_Count_OnHitEnd++;
						if (this.m_Mouse_Count_OnHitEnd == 2)
						{
							this.m_Mouse_Count_OnHitEnd = 0;
							this.onCharAnimEndCallBack(_state);
						}
					}
					else
					{
						Debug.LogWarning("Mouse AnimEnd Should Not Into Here!!!!!!!!!!!  ---- _state: " + _state);
					}
				}
				else
				{
					this.m_Mouse_Count_OnHit_LM++;
					if (this.m_Mouse_Count_OnHit_LM == 2)
					{
						this.m_Mouse_Count_OnHit_LM = 0;
						this.onCharAnimEndCallBack(_state);
					}
				}
			}
			else
			{
				Debug.LogWarning("Mouse AnimEnd Should Not Into Here!!!!!!!!!!!  ---- _state: " + _state);
			}
		}

		/// <summary>
		/// Single exit for counted events. It stores the forwarded name, which may differ from the
		/// raw event, before notifying the optional listener.
		/// </summary>
		private void onCharAnimEndCallBack(string _state)
		{
			this.m_CharAnimState = _state;
			if (this.m_CharacterAnimEnd != null)
			{
				this.m_CharacterAnimEnd(_state);
			}
		}

		/// <summary>
		/// Listener for completed character steps. It may be null, and then events only update
		/// m_CharAnimState.
		/// </summary>
		public CharacterMgr.m_delegate m_CharacterAnimEnd;

		public UnityEngine.GameObject m_3D_View;

		public UnityEngine.GameObject m_Wizard_obj;

		public UnityEngine.GameObject m_Lion_obj;

		public UnityEngine.GameObject m_Mouse_obj;

		public CharacterAnimEvent[] m_Wizard;

		public CharacterAnimEvent[] m_Lion;

		public CharacterAnimEvent[] m_Mouse;

		public CharacterAnimEvent[] m_Witch_Normal_Attack_Fx;

		public PaticleFX_Controller[] m_Witch_bg_Fx;

		public PaticleFX_Controller[] m_Witch_Book_Fx;

		public CharBigAttackAnimEvent m_Witch_BigAttack;

		public UITexture m_UICharacter;

		public UnityEngine.Material m_CharMask;

		/// <summary>
		/// Routing code for end events, set by SwitchChar: 0 mouse, 1 wizard, 2 lion.
		/// </summary>
		public int m_CharState;

		/// <summary>
		/// Current witch attack level, 0–3, used as the index into the witch effect arrays; several
		/// end events set it back to 0.
		/// </summary>
		public int m_Witch_LV;

		/// <summary>
		/// Loop counter shared by Start and ResetChar; its value means nothing between calls.
		/// </summary>
		public int index;

		/// <summary>
		/// Last requested or forwarded animation state, which CharAnimState reads and writes.
		/// </summary>
		public string m_CharAnimState = string.Empty;

		public bool m_isLionShowAttack;

		/// <summary>
		/// Per-event report counters. Each is zeroed when its step starts and again when it reaches
		/// its target in the end handlers.
		/// </summary>
		public int m_Wizard_Count_OnHitEnd;

		public int m_Wizard_Count_AttackEnd;

		public int m_Wizard_Count_StarkSkillAttack;

		public int m_Wizard_Count_SkillAttackEnd;

		public int m_Wizard_Count_StopBigAttackEnd;

		public int m_Wizard_Count_BigAttackEnd;

		public int m_Lion_Count_OnHit_LM;

		public int m_Lion_Count_OnHitEnd;

		public int m_Lion_Count_AttackEnd;

		public int m_Lion_Count_StartSpecialAttack;

		public int m_Lion_Count_SpecialAttackEnd;

		public int m_Mouse_Count_OnHit_LM;

		public int m_Mouse_Count_OnHitEnd;

		public delegate void m_delegate(string _state);
	}
}
