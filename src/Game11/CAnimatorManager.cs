/*
 * Drives four Animators through a static singleton. Static helpers set an integer "order"
 * parameter and optional triggers, and game code calls them for ball shots, an LED countdown and a
 * ring-light countdown. Start registers the first instance, puts the ring animator on step 1 and
 * caches the LED's UIWidget. Update fades that widget while the fade flag is set. The static
 * helpers read instance, so they expect Start to have run and OnDestroy not yet to have cleared
 * it.
 */
using UnityEngine;

namespace Game11
{
	public class CAnimatorManager : MonoBehaviour
	{

		public Animator m_animatorRing_1 = null;
		public Animator m_animatorBallalarm_2 = null;
		public Animator m_animatorRingligh_5 = null;
		public Animator m_animatorLed_8 = null;

		public static bool m_bEnterMachine = false;

		public static CAnimatorManager instance = null;

		UIWidget m_widgetLED = null;
		bool m_bLEDFadout = false;

		void Start ()
		{
			if (instance == null) {
				instance = this;
			}

			setStep (instance.m_animatorRing_1,  1, "");
			m_widgetLED = m_animatorLed_8.GetComponent<UIWidget>();
		}


		void resetLED()
		{
			if (m_widgetLED == null)
				return;
			m_bLEDFadout = false;
			m_widgetLED.alpha = 1.0f;
		}

		/// <summary>
		/// Stores iStep in the animator's "order" integer and fires sTrigger only when it is
		/// non-empty; a missing animator is ignored. Setting a step on the LED animator also
		/// restores the LED to full alpha and cancels any running fade.
		/// </summary>
		public static void setStep (Animator animator, int iStep, string sTrigger = "")
		{
			if (!animator)
				return;

			animator.SetInteger ("order", iStep);

			if (!string.IsNullOrEmpty(sTrigger))
				animator.SetTrigger (sTrigger);

			// 重設 Led 數字
			if (animator == instance.m_animatorLed_8)
			{
				instance.resetLED();
			}
		}

		public static void setTrigger(Animator animator, string s)
		{
			if (animator) {
				animator.SetTrigger (s);
			}
		}


		/// <summary>
		/// The trigger fires first for every color. iColor -1 sets step -1 and 5 sets step 10
		/// unconditionally. Colors 0, 1 and 2 play a ball sound and set steps 30, 50 and 80, but
		/// only while m_bEnterMachine is false.
		/// </summary>
		public static void shootBall(int iColor)
		{
			if (null == instance.m_animatorRingligh_5)
				return;

			setTrigger (instance.m_animatorRingligh_5, "New Trigger");

			if (iColor == -1) {
				setStep (instance.m_animatorRingligh_5, -1);
			} else if (iColor == 0) { // B
				if (!m_bEnterMachine) {
					Game.m_Res.playSound (Game11Res.ESOUNDTYPE.BALL_B);
					setStep (instance.m_animatorRingligh_5, 30);
				}
			} else if (iColor == 1) { // YR
				if (!m_bEnterMachine) {
					Game.m_Res.playSound (Game11Res.ESOUNDTYPE.BALL_YR);
					setStep (instance.m_animatorRingligh_5, 50);
				}
			} else if (iColor == 2) { // YR
				if (!m_bEnterMachine) {
					Game.m_Res.playSound (Game11Res.ESOUNDTYPE.BALL_YR);
					setStep (instance.m_animatorRingligh_5, 80);
				}
			} else if (iColor == 5) {
				setStep (instance.m_animatorRingligh_5, 10);
			}
		}

		public static void setLED_Fadout()
		{
			instance.m_bLEDFadout = true;
		}

		//倒數
		public static void setCountDownLED(byte sec)
		{
			if (sec == 8)
			{
				setLED_Fadout();
			}
			else if (sec == 5)
			{
				setStep(instance.m_animatorLed_8, 100, "New Trigger");
			}

			if (sec <= 5) 
			{
				if( sec== 0 )
					Game.m_Res.playSound( Game11Res.ESOUNDTYPE.TIME2 );
				else
					Game.m_Res.playSound( Game11Res.ESOUNDTYPE.TIME1 );
			}
		}

		/// <summary>
		/// Above 3 seconds the ring holds step 1. At 3 it moves to step 7 with a trigger. At 0 it
		/// moves to step 5 only if it is still on step 1, so a ring already at step 7 is left
		/// alone.
		/// </summary>
		public static void setCountDownRingLight(byte sec)
		{
			if (sec > 3) {
				setStep(instance.m_animatorRing_1, 1);
			}

			if ( sec == 0 ) {
				if (instance.m_animatorRing_1.GetInteger ("order") == 1)
					setStep (instance.m_animatorRing_1, 5);
			} else if (sec == 3) {
				setStep( instance.m_animatorRing_1, 7, "New Trigger" );
			}
		}



		void Update( )
		{
			if (instance.m_bLEDFadout) {
				// Alpha drops 0.016 per frame, so a fade from 1.0 takes about 63 frames. The fade
				// ends by pinning alpha at 0.01 rather than 0.
				instance.m_widgetLED.alpha -= 0.016f;
				if (instance.m_widgetLED.alpha <= 0.0f) {
					instance.m_widgetLED.alpha = 0.01f;
					instance.m_bLEDFadout = false;
				}
			}
		}

		void OnDestroy()
		{
			if (instance != null)
				instance = null;
		}
	}
}
