/*
 * Drives a row of spinning slot bars and the gold-seven effects around them. Init configures each
 * SlotBarUnit and hooks its end and type-change callbacks. run starts the bars one after another,
 * setBarAnswer fixes each stop icon and the gold count, and stopAllBar stops them together or
 * staggered. As bars finish, finishAni plays gold-seven effects for the leading bars; once all are
 * idle it calls the registered AniEndCallBack. showIconAni and closeIconAni swap the bars for
 * static icons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Public;

namespace Game72
{
	public class BarMgr : MonoBehaviour 
	{
		public delegate void AniEndCallBack();

		[SerializeField]
		private SlotBarUnit[] BarUnits;

		[SerializeField]
		private BarAniUnit[] BarAniUnits;

		[SerializeField]
		private UIAtlas BarAtlas;

		[SerializeField]
		private GameObject Mask;

		[SerializeField]
		private GoldAniControl GoldAniControl;

		private SoundMgr SoundMgr;

		private AniEndCallBack CallBack;

		private bool IsTurboClick = false;

		private int GoldCount = 0;

		/// <summary>
		/// Delays in seconds: time follows the last bar when there are two or more golds, Stoptime
		/// follows bar 1 when any gold exists and also delays the final callback, DelaySpeed
		/// applies otherwise.
		/// </summary>
		private float time = 2.5f;
		private float Stoptime = 0.8f;
		private float DelaySpeed = 0.15f;

		public void Init(SoundMgr SoundMgr)
		{
			for(int i=0;i<BarUnits.Length;i++)
			{
				BarUnits[i].IsTurbo = true;
				BarUnits[i].SpriteSpace = 50;
				BarUnits[i].CanRepeatIcon = false;
				BarUnits[i].setAtlas (BarAtlas);
				BarUnits[i].setUnitIndex( i );
				BarUnits[i].setAniEndCallBack(finishAni);
				BarUnits[i].setIconKindCount(0, 7);
				BarUnits[i].setChangeBarTypeCallBack(onBarTypeChange);
			}
			if(BarAniUnits != null)
			{
				for(int i=0;i<BarAniUnits.Length;i++)
				{
					BarAniUnits[i].init();
				}
			}
			if(Mask != null)
			{
				Mask.SetActive(false);
			}

			this.SoundMgr = SoundMgr;

			GoldCount = 0;

			GoldAniControl.init ();
		}

		public void setInitIconIndex(int[] IconsIndex)
		{
			for(int i=0;i<BarUnits.Length;i++)
			{
				BarUnits[i].setInitIconsSpriteIndex( IconsIndex[ i ] );
			}	
		}

		public void run()
		{
			Coroutine routine = StartCoroutine (delayToRunBar ());
		}

		private IEnumerator delayToRunBar()
		{
			for( int i = 0; i < BarUnits.Length; ++i )
			{
				// The wait comes before each start, so bar i starts at 0.15 × (i + 1) seconds; the
				// roll loop on channel 3 begins after the last bar.
				yield return new WaitForSeconds( DelaySpeed );

				BarUnits[i].run();
			}
			this.SoundMgr.PlayMusic( SoundMgr.SoundType.ROLL, 3, false );
		}

		public void setBarAnswer(GameAniFormat.BarFormat format)
		{
			for( int i = 0; i < BarUnits.Length; ++i )
				BarUnits[i].setEndIconsSpriteIndex( new int[] { format.IconsIndex[ i ] } );

			for(int i=0;i<BarAniUnits.Length;i++)
			{
				BarAniUnits[i].BarIconIndex = format.IconsIndex[i];
			}
			GoldCount = format.Gold7Count;
		}

		public void stopBar(int index)
		{
			if( BarUnits.Length > index )
			{
				if( index >= 0 )
					BarUnits[ index ].stop();
			}
		}
		
		public void stopAllBar( bool isRightNow )
		{
			// With two or more golds a request for an instant stop is ignored and the staggered
			// stop runs.
			if( GoldCount >= 2 )
				isRightNow = false;
			
			if( isRightNow == true )
			{
				// IsTurboClick suppresses the gold-seven effects in finishAni and every stop sound
				// but bar 0's in onBarTypeChange.
				IsTurboClick = true;
				for( int i = 0; i < BarUnits.Length; ++i )
				{
					BarUnits[ i ].stop();
				}
			}
			else
			{
				IsTurboClick = false;
				StartCoroutine( delayToStopBar() );
			}
		}

		private IEnumerator delayToStopBar()
		{
			for( int i = 0; i < BarUnits.Length; ++i )
			{
				BarUnits[ i ].stop();

				// The wait follows each stop, so index i sets the gap before bar i + 1 stops; with
				// GoldCount 1, bar 2 stops 0.8 s after bar 1 instead of 0.15 s.
				yield return new WaitForSeconds( getDelayTime( i ) );
			}
		}

		private float getDelayTime(int index)
		{
			float value = DelaySpeed;

			if( GoldCount > 0 && index == 1 )
				value = Stoptime;
			else if( index == BarUnits.Length - 1 && GoldCount >= 2 )
				value = time;

			return value;
		}
		
		public void setAniCallBack(AniEndCallBack callback)
		{
			CallBack= callback;
		}

		private void finishAni(int UnitIndex)
		{
			if( IsTurboClick == false )
				runGoldAniProcess (UnitIndex);
			
			if( checkIsAllAniFinish() == false )
				return;

			if( CallBack == null )
				return;

			this.GoldAniControl.closeReadyBox ();

			// When every bar shows a gold seven, the final callback waits Stoptime through Invoke,
			// which finds finishAllAni by name.
			if( GoldCount == BarUnits.Length )
				Invoke("finishAllAni", Stoptime);
			else
				finishAllAni();	
		}

		private void finishAllAni()
		{
			this.GoldAniControl.closeAllLight7 ();

			CallBack ();
		}

		private void runGoldAniProcess(int UnitIndex)
		{
			// Gold sevens count from bar 0, so only units whose index is below GoldCount get the
			// effect.
			if( GoldCount <= UnitIndex )
				return;

			SoundMgr.SoundType goldSound = UnitIndex == 0 ? SoundMgr.SoundType.GOLD_7_1 : ( UnitIndex == 1 ? SoundMgr.SoundType.GOLD_7_2 : SoundMgr.SoundType.GOLD_7_3 );
			this.SoundMgr.PlaySound( goldSound );
			this.GoldAniControl.openTheLight7 (UnitIndex);

			// The ready box opens as the second-to-last bar finishes, before the last bar stops.
			bool isTheReadBoxCondition = GoldCount >= 2 && UnitIndex + 1 == BarUnits.Length - 1;

			if( isTheReadBoxCondition == true )
			{
				this.SoundMgr.PlaySound( SoundMgr.SoundType.READY_BOX );
				this.GoldAniControl.openReadyBox();
			}
		}
		
		public bool checkIsAllAniFinish()
		{
			for( int i = 0; i < BarUnits.Length; ++i )
			{
				if( BarUnits[ i ].IsIdle == false )
					return false;
			}
			return true;
		}

		public bool checkIsAllBarRunning()
		{
			// Reflects the first bar that is not running, so it is true only when every bar runs,
			// and false for an empty array.
			bool isRun = false;

			for( int i = 0; i < BarUnits.Length; ++i )
			{
				isRun = BarUnits[ i ].IsRunning;
				
				if( isRun == false )
					break;
			}
			return isRun;
		}

		public bool checkIsAllBarIdle()
		{
			// Like checkIsAllBarRunning this gives false for an empty array, while
			// checkIsAllAniFinish gives true.
			bool isIdle = false;
			
			for( int i = 0; i < BarUnits.Length; ++i )
			{	
				isIdle = BarUnits[ i ].IsIdle;
				
				if( isIdle == false )
					break;
			}
			return isIdle;
		}

		public void openElectricity7()
		{
			this.GoldAniControl.openAllElectricity7 ();
		}

		public void closeElectricity7()
		{
			this.GoldAniControl.closeAllElectricity7 ();
		}

		public void showIconAni()
		{
			changeBarEnable (true);

			for(int i = 0; i < BarAniUnits.Length; i++)
			{
				BarAniUnits[ i ].show();
			}

			if ( Mask != null )
			{
				Mask.SetActive(true);
			}
		}

		public void closeIconAni()
		{
			changeBarEnable ( false ); 

			for(int i = 0; i<BarAniUnits.Length; i++)
			{
				BarAniUnits[ i ].close();
			}

			if ( Mask != null )
			{
				Mask.SetActive(false);
			}
		}

		private void changeBarEnable(bool isAniBar)
		{
			for(int i = 0; i < BarUnits.Length;i++)
			{
				BarUnits[ i ].setCenterSpriteActive (!isAniBar);
			}
			for(int i =0;i<BarAniUnits.Length; i++)
			{
				BarAniUnits[ i ].gameObject.SetActive(isAniBar);
			}
		}

		private void onBarTypeChange(int UnitIndex, SlotBarUnit.BarType type)
		{
			if( type != SlotBarUnit.BarType.SHOCK )
				return;

			// The last bar's shock ends the roll loop that delayToRunBar started on channel 3.
			if( UnitIndex == BarUnits.Length - 1 )
				this.SoundMgr.StopMusic (3, false);

			if( IsTurboClick == true && UnitIndex != 0 )
				return;

			this.SoundMgr.PlaySound ( SoundMgr.SoundType.STOP );
		}
	}
}
