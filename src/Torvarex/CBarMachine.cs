/*
 * Configures and runs a CBarManager whose reels are addressed up to index 4 for Game56Main. Play
 * and TurboPlay set each reel's auto-stop tick and speed and then start the spin. SetAutoStopTick
 * and SetExpectStopTick retune stop timing, and the other calls pass target icons and icon visuals
 * through to the manager. The manager's finish event is relayed to m_Main.OnBarStop, while tick,
 * called from outside, raises OnBarStart on its fifteenth call after a start.
 */
using UnityEngine;
using System.Collections.Generic;
using LorveTro;

namespace Torvarex
{
	public class CBarMachine : MonoBehaviour
	{
		public delegate void FUNDEF_Expect(int index);
		public event FUNDEF_Expect m_funExpect;
		
		public Game56Main m_Main;
		public CBarManager m_LongBar;
		
		private int iStopCount;
		private int iTime;
		private bool m_bPlay;
		[HideInInspector]
		public bool m_bSpecialMode = true;
		public int iBarStopTick = 5;
		
		[HideInInspector]
		public bool m_bTurboMode;

		void Start()
		{
			m_LongBar.Init(this, null);
			m_LongBar.m_funFinish += OnBarStop;
		}
		
		public void setIninIcon(List<int> listIcons)
		{
			int[] icons = new int[17];
			// CopyTo throws unless the list holds at least 17 entries, and only the first 17 are
			// passed on.
			listIcons.CopyTo(0, icons, 0, 17);
			m_LongBar.AssignTarget(icons);
		}

		public void Play()
		{
			m_bTurboMode = false;
			
			iStopCount = 0;
			iTime = 0;
			m_bPlay = true;
			
			// Every reel except the last in the list gets 150 ticks at speed 50; index 4 is then
			// set on its own to run fewer ticks, and with five reels it is the last one.
			for(int i = 0; i < m_LongBar.m_listBarUnit.Count-1; i++)
			{
				m_LongBar.m_listBarUnit[i].m_iAutoStopTick = 150;
				
				m_LongBar.m_listBarUnit[i].m_fRunSpeed = 50;
			}

			m_LongBar.m_listBarUnit[4].m_iAutoStopTick = 100;
			
			m_LongBar.m_listBarUnit[4].m_fRunSpeed = 48;
				
			// Type 0 starts the reels one by one, and the null target keeps each reel's earlier
			// target.
			m_LongBar.play(0, null);
		}
		
		public void TurboPlay()
		{
			m_bTurboMode = true;

			iStopCount = 0;
			iTime = 0;
			m_bPlay = true;
			
			for(int i = 0; i < m_LongBar.m_listBarUnit.Count; i++)
			{
				m_LongBar.m_listBarUnit[i].m_iAutoStopTick = 30;
				
				m_LongBar.m_listBarUnit[i].m_fRunSpeed = 45;
			}
			
			// Type 1 starts all reels in the same frame.
			m_LongBar.play(1, null);
		}
		
		public void Stop()
		{
			m_LongBar.allStop();
		}
		
		public void SetTarget(List<int> listIcons)
		{
			int[] icons = new int[17];
			listIcons.CopyTo(0, icons, 0, 17);
			m_LongBar.SetTarget(icons);
		}
		
		public void SetAutoStopTick(int iTick, bool bTurbo = false)
		{
			m_bTurboMode = bTurbo;
			
			int length = m_LongBar.m_listBarUnit.Count;
			if(m_bTurboMode)
			{
				iTick = 10;

				if(iTick==10)
				{
					((CBarUnit)m_LongBar.m_listBarUnit[0]).SetAutoStopTick(iTick);
					((CBarUnit)m_LongBar.m_listBarUnit[1]).SetAutoStopTick(iTick);
					((CBarUnit)m_LongBar.m_listBarUnit[2]).SetAutoStopTick(iTick);
					((CBarUnit)m_LongBar.m_listBarUnit[3]).SetAutoStopTick(iTick);
					((CBarUnit)m_LongBar.m_listBarUnit[4]).SetAutoStopTick(iTick);
				}
				else
				{
					for(int i = 0; i < length; i++)
					{
						((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(iTick);
					}
				}
			}
			else
			{
				// Staggers the stops: with iTick 60 and iBarStopTick 5, reels 0 to 3 of five get
				// 60, 65, 70 and 75, and reel 4 gets 30.
				for(int i = 0; i < length-1; i++)
				{
					((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(iTick + i*iBarStopTick);
				}
				
				
				if(!GameRoot.instance.m_bTestMode)
				{
					((CBarUnit)m_LongBar.m_listBarUnit[4]).SetAutoStopTick(30);
				}
				else
				{
					((CBarUnit)m_LongBar.m_listBarUnit[4]).SetAutoStopTick(30);
				}
				
			}
		}
		
		public void SetExpectStopTick(int Tick, int ExpectTick, int index, int indexBonus)
		{
			// Example with Tick 60, ExpectTick 100, iBarStopTick 5 and indexBonus 1: reels 0 and 1
			// get 60 and 65, and reels 2, 3 and 4 get 114, 121 and 128, because later reels still
			// multiply by their own index.
			for(int i = 0; i < indexBonus + 1; i++)
			{
				((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(Tick + i * iBarStopTick);

				// m_funExpect receives the stop tick given to reel index, and fires only when
				// index is at most indexBonus.
				if(i == index && m_funExpect != null)
				{
					m_funExpect(Tick + i*iBarStopTick);
				}
			}	
			
			for(int i = indexBonus + 1; i < m_LongBar.m_listBarUnit.Count; i++)
			{
				if(i+1 == m_LongBar.m_listBarUnit.Count)
				{
					((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(ExpectTick + i * (iBarStopTick + 2));
				}
				else
				{
					((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(ExpectTick + i * (iBarStopTick + 2));
				}
			}
		}
		
		public void SetExpectSpeed()
		{
			// Raises only the Run speed cap of reel 4; its acceleration still comes from
			// m_fSpeedUp.
			m_LongBar.m_listBarUnit[4].m_fRunSpeed = 100;
		}
		
		public void SetStop()
		{
		}
		
		public CSlotUnit GetSlotUnit(int index)
		{
			return m_LongBar.GetSlotUnit(index);
		}

		public void PlayStopSoundOnce()
		{
		}
		
		public void setIconAlpha(List<bool> ary)
		{
			m_LongBar.setIconAlpha(0.01f, ary);
		}
		
		public void setBonusIconAlpha0()
		{
			// Seventeen flags with only the last one set; the 0 and 1 variants differ only in the
			// alpha they pass.
			List<bool> b = new List<bool>
			{
				false,false,false,false,
				false,false,false,false,
				false,false,false,false,
				false,false,false,false, 
				true
			};
			
			m_LongBar.setIcon16Alpha(0.01f, b);
		}
		
		public void setBonusIconAlpha1()
		{
				List<bool> b = new List<bool>
				{
					false,false,false,false,
					false,false,false,false,
					false,false,false,false,
					false,false,false,false, 
					true
				};
			
				m_LongBar.setIcon16Alpha(1, b);
		}
		
		
		public void setAllIconAlpha()
		{
			m_LongBar.setIconAlpha(1);
			m_LongBar.setIconColor();
		}
		
		public void setIconGray(List<bool> ary)
		{
			
		}
		
		public void setIconColor()
		{
			
		}
		
		
		public void setWildIcon(int index)
		{
			m_LongBar.setIconWild(index);
		}
		
		public void setSpriteIconName(int index, int iName)
		{
			m_LongBar.setIconName(index, iName);
		}
		
		public void playIconAlpha0(int index)
		{
			m_LongBar.PlayIconAlpha0(index);
		}
		
		public void playIconAlpha1(int index)
		{
			m_LongBar.PlayIconAlpha1(index);
		}
		
		public void setNoRunStop(int count)
		{
			m_LongBar.setNoRunBack(count);
		}
		
		public void setLock(int index, bool b)
		{
			m_LongBar.setLock(index, b);
		}
		
		public void setSpecialIcon(bool b)
		{
			m_LongBar.setSpecialIcon(b);
		}
		
		private void OnBarStop()
		{
			iStopCount++;
			
			SoundManager.GetInstance.StopMusic(1);

			// iStopCount is at least 1 after the increment, so every manager finish reaches
			// m_Main.
			if(iStopCount >= 1)
			{
				iStopCount = 0;
				m_Main.OnBarStop();
			}
		}
		
		private void OnBarStart()
		{
			m_Main.OnBarStart();
		}
		
		public void tick()
		{
			if(m_bPlay)
			{
				// Counts calls, not time: the 15th call after Play or TurboPlay raises OnBarStart
				// once.
				iTime++;
				if(iTime == 15)
				{
					m_bPlay = false;
					iTime = 0;
					
					OnBarStart();
				}
			}
		}
	}
}
