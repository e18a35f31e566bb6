/*
 * Plays one reminder's animations and sounds as a small state machine over a base layer and a
 * light layer. ShowStart picks Large, Middle or Small by queue position. Each ShowNextState call
 * resolves a Large effect into success or miss and upgrades Middle to Large and Small to Middle,
 * so every reel stop promotes the waiting effects one step. ShowReminding pulses only while the
 * base layer is in the large idle state, and ShowFailure plays the failure clip for the current
 * size.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Evdevia
{
	public class PressRemindingEffect : MonoBehaviour
	{
		#region Inspector
		[SerializeField] private AudioClip showSound;
		[SerializeField] private AudioClip successSound;
		[SerializeField] private AudioClip missSound;
		[SerializeField] private AudioClip failureSound;
		#endregion
		
		#region Private Field
		private static readonly string BASE_LAYER_NAME = "Base";
		private static readonly string LIGHT_LAYER_NAME = "Light";
		
		private static readonly string LARGE_START_ANIM		= "Base-Large-Start";
		private static readonly string MIDDLE_START_ANIM		= "Base-Middle-Start";
		private static readonly string SMALL_START_ANIM		= "Base-Small-Start";
		private static readonly string LARGE_IDLE_ANIM			= "Base-Large-Idle";
		private static readonly string LARGE_PULSATE_ANIM		= "Base-Large-Pulsate";
		private static readonly string SUCESS_ANIM				= "Base-Sucess";
		private static readonly string MISS_ANIM				= "Base-Miss";
		private static readonly string LARGE_FAILURE_ANIM	    = "Base-Large-Failure";
		private static readonly string MIDDLE_FAILURE_ANIM	    = "Base-Middle-Failure";
		private static readonly string SMALL_FAUIURE_ANIM		= "Base-Small-Failure";
		
		private static readonly string UPGRADE_TRIGGER			= "Upgrade";
		
		private static readonly string LIGHT_DEFAULT_ANIM		= "Light-Default";
		private static readonly string LIGHT_REMINDING_ANIM	= "Light-Reminding";
		private static readonly string LIGHT_SUCESS_ANIM		= "Light-Sucess";
		private static readonly string LIGHT_MISS_ANIM			= "Light-Miss";
		private static readonly string LIGHT_FAILURE_ANIM		= "Light-Failure";
		
		/// <summary>
		/// Fetched in Awake along with both layer indices, which are looked up by name once.
		/// </summary>
		private Animator mAnimator;
		private int mBaseLayer;
		private int mLightLayer;
		private int mLargeIdleState;

		private int mUpgradeTimes;

		private enum State
		{
			Default,
			Large,
			Middle,
			Small,
			Sucess,
			Miss,
			Faliure
		}

		private State mState;
		#endregion
		
		#region Unity Message
		private void Awake()
		{
			mAnimator = GetComponent<Animator>();
			mBaseLayer = mAnimator.GetLayerIndex(BASE_LAYER_NAME);
			mLightLayer = mAnimator.GetLayerIndex(LIGHT_LAYER_NAME);
		}

		private void OnEnable()
		{
			mState = State.Default;
			// Clears any Upgrade trigger still pending from an earlier showing, so a reenabled
			// effect starts without a queued upgrade.
			mAnimator.ResetTrigger(UPGRADE_TRIGGER);
		}
		#endregion
	
		#region Public Method
		public void ShowStart(int order)
		{
			// Only queue positions 0, 1 and 2 are accepted; any other value throws.
			if(order >= 3 || order < 0) throw new ArgumentException("Order must be less than 3(exclude) or large than 0.");
			
			#pragma warning disable
			switch (order)
			{
				case 0:
					// Only the first position plays the show sound, so a full queue sounds once.
					AudioSource source = SoundPlayer.PlaySound(showSound);
					mAnimator.Play(LARGE_START_ANIM, mBaseLayer, 0f);
					mState = State.Large;
					break;
					
				case 1:
					mAnimator.Play(MIDDLE_START_ANIM, mBaseLayer, 0f);
					mState = State.Middle;
					break;
					
				case 2:
					mAnimator.Play(SMALL_START_ANIM, mBaseLayer, 0f);
					mState = State.Small;
					break;
			}
			#pragma warning restore
			
			// Without a start time, Unity's Play continues Light-Default if it is already playing
			// rather than restarting it.
			mAnimator.Play(LIGHT_DEFAULT_ANIM, mLightLayer);
		}
		
		public void ShowReminding()
		{
			// In any other base state, such as a start clip or a running pulse, the call is
			// ignored.
			if(mAnimator.GetCurrentAnimatorStateInfo(mBaseLayer).IsName(LARGE_IDLE_ANIM))
			{
				mAnimator.Play(LIGHT_REMINDING_ANIM, mLightLayer);
				mAnimator.Play(LARGE_PULSATE_ANIM, mBaseLayer);
			}
		}
		
		public void ShowNextState(bool sucessful)
		{
			// In Default, Sucess or Miss the call does nothing, so a resolved effect stays as it
			// is.
			if(mState == State.Large)
			{
				if(sucessful)
				{
					mAnimator.Play(SUCESS_ANIM, mBaseLayer, 0f);
					mAnimator.Play(LIGHT_SUCESS_ANIM, mLightLayer, 0f);
					mState = State.Sucess;
					AudioSource source = SoundPlayer.PlaySound(successSound);
				}
				else
				{
					mAnimator.Play(MISS_ANIM, mBaseLayer, 0f);
					mAnimator.Play(LIGHT_MISS_ANIM, mLightLayer, 0f);
					mState = State.Miss;
					SoundPlayer.PlaySound(missSound);
				}
			}
			else if(mState == State.Middle)
			{
				// Only the enum is set directly here; the base layer moves through the animator's
				// own transition on the Upgrade trigger.
				mAnimator.SetTrigger(UPGRADE_TRIGGER);
				mState = State.Large;
			}
			else if(mState == State.Small)
			{
				mAnimator.SetTrigger(UPGRADE_TRIGGER);
				mState = State.Middle;
			}
		}
		
		public void ShowFailure()
		{
			// A size-specific clip plays only in Large, Middle or Small, while the light failure
			// clip and the sound play in every state.
			if(mState == State.Large)
			{
				mAnimator.Play(LARGE_FAILURE_ANIM, mBaseLayer, 0f);
			}
			else if(mState == State.Middle)
			{
				mAnimator.Play(MIDDLE_FAILURE_ANIM, mBaseLayer, 0f);
			}
			else if(mState == State.Small)
			{
				mAnimator.Play(SMALL_FAUIURE_ANIM, mBaseLayer, 0f);
			}
			
			mAnimator.Play(LIGHT_FAILURE_ANIM, mLightLayer, 0f);
			AudioSource source = SoundPlayer.PlaySound(failureSound);
		}
		#endregion
	}
}
