/*
 * Drives one slot reel: a column of icon units scrolls downward, recycles icons at the top, lands
 * on a supplied result, bounces to rest, and can then highlight one winning row. After init, a
 * manager calls setRun, then setStop or the stop button, and later playWin. Update runs one step
 * handler per frame, and onCallBackBarEnd is called when the reel settles or a win ends. The step
 * handlers share m_fCurrentHead, which sets the on-screen offset, and m_arySlotIndex, which maps
 * visual rows to units and rotates by one for every full row of travel.
 */
using UnityEngine;
using System.Collections.Generic;
using Public;

namespace Game08
{
	/// <summary>
	/// A reel icon with a pulsing win effect; after playWin, tick must be fed a rising frame count.
	/// </summary>
	public class CSlotUnit : Public.CSlotUnit
	{
		bool m_bPlayWin;
		Vector3 m_v3Scale;
		int		m_iTick;


		public void playWin()
		{
			m_bPlayWin	= true;
			m_v3Scale	= _Trans.localScale;
		}

		public void tick(int iTick)
		{
			if (!m_bPlayWin)
				return;

			// Scale follows a 16-frame triangle wave: frames 0–7 shrink from 1.0 toward 0.8 and
			// frames 8–15 grow back, so frame 4 and frame 12 both give 0.9.
			m_iTick	= iTick % 16;

			if (m_iTick < 8)
			{
				m_v3Scale.x = 1.0f - 0.2f * (m_iTick / 8.0f);
				m_v3Scale.y	= m_v3Scale.x;
			}
			else
			{
				m_v3Scale.x = 0.8f + 0.2f * (m_iTick - 8) / 8.0f;
				m_v3Scale.y	= m_v3Scale.x;
			}

			_Trans.localScale = m_v3Scale;

			// At frame 112, after seven full cycles, the pulse stops with the scale at 1.0,
			// because 112 % 16 is 0.
			if (iTick == 112)
			{
				m_bPlayWin	= false;
			}
		}

	}

	public class CBarUnit : MonoBehaviour {

		public enum enuStep
		{
			Idle			= 0,
			Run				= 1,
			ReadyToStop		= 2,
			Stop			= 3,
			Shock			= 4,
			Win				= 5,
			Fire			= 6,
		}
		public Game08Main		m_Main;
		public GameObject		m_prefabsSlotUnit;
		public int				m_iUnitConut;			//滚轴数量
		public int				m_iWidth;				//滚轴个体宽度
		public int				m_iHeight;				//滚轴个体高度
		public int				m_iAutoStopTick;		//自动停止滚轴时间
		public float			m_fRunSpeed;			//滚轴滚动速度
		public float			m_fSpeedUp;				//滚轴加速度
		public float			m_fSlowDown;			//滚轴减速度
		public float			m_fPowerDown;			//滚轴幅度衰减速度
		public GameObject		m_goBtnStop;			//滚轴停止按钮
		public UISprite			m_spriteWin;
		public UISprite			m_spriteFinger;
		enuStep					m_eStep;

		/// <summary>
		/// Scroll distance per frame in local units; Run restarts it at 1.
		/// </summary>
		float					m_fCurrentSpeed	= 1.0f;
		protected CBarManager	m_mother;
		//最终滚轴图片结果数组
		int[]					m_aryiTarget;
		//滚动轴icon位置数组,记录对应序号位置的icon是第几行
		int[]					m_arySlotIndex;
		//滚动轴列表
		protected List<CSlotUnit>	m_listSlotUnit	= new List<CSlotUnit>();

		/// <summary>
		/// Falls from m_iHeight toward 0, and each drop below 0 means one row has passed.
		/// </summary>
		float					m_fCurrentHead;			//当前滚轴顶部位置
		/// <summary>
		/// Rows still to be filled from the target while stopping; counts down from m_iUnitConut.
		/// </summary>
		int						m_iEndCount;
		/// <summary>
		/// Phase angle of the bounce cosine.
		/// </summary>
		float					m_fStopDegree;
		Vector3					m_v3FixPos		= Vector3.zero;
		int						m_iTickTime;
		int						m_iWinIndex;
		/// <summary>
		/// Pool of icon indices not currently on the strip, so an inserted icon does not duplicate
		/// a visible one.
		/// </summary>
		List< int >				m_listIndex		= new List< int >();

		public void init(CBarManager mother, UIAtlas atlas, string[] arySName)
		{
			UIEventListener.Get(m_goBtnStop).onClick = onBtnStopClick;
			m_mother	= mother;
			// One unit more than the visible rows, so a unit can always scroll in at the top; the
			// map starts as identity.
			m_arySlotIndex	= new int[m_iUnitConut + 1];

			for(int i = 0; i < m_iUnitConut + 1; i++)
			{
				CSlotUnit	unitEffect;
				unitEffect = NGUITools.AddChild(gameObject, m_prefabsSlotUnit).GetComponent< CSlotUnit >();
				unitEffect.init(m_iWidth, m_iHeight, atlas, arySName);
				unitEffect._Trans.parent = transform;
				unitEffect._Trans.localPosition	= new Vector3(0, m_iHeight * (-i - 0.5f), 0);
				unitEffect.name	= i.ToString();
				m_listSlotUnit.Add(unitEffect);
				m_arySlotIndex[i]	= i;
			}

			reset();
		}

		public void reset()
		{
			m_goBtnStop.SetActive(false);
			m_spriteFinger.enabled	= false;
			m_spriteWin.enabled		= false;

			//重置图片
			m_listIndex.Clear();
			for (int i = 0; i < m_mother.m_arySName.Length; i++)
				m_listIndex.Add(i);

			// Draws without replacement so each unit starts with a distinct icon; the leftover
			// indices become the pool for getRandomPic.
			for(int i = 0; i < m_listSlotUnit.Count; i++)
			{
				int		iIndex;
				iIndex	= Random.Range(0, m_listIndex.Count);
				m_listSlotUnit[i].setIcon(m_listIndex[iIndex]);
				m_listIndex.RemoveAt(iIndex);
			}
		}

		public int getSlotIndex(int index)
		{
			// Returns the list index of the unit currently shown at visual row index.
			return m_arySlotIndex[index];
		}

		public void setRun(int[] aryITarget)
		{
			if (m_eStep == enuStep.Idle)
			{
				m_aryiTarget	= aryITarget;
				setStep(enuStep.Run);
			}
		}

		public void setRun()
		{
			// A value of -1 turns off the timed stop, so the reel runs until setStop or the
			// button.
			m_iAutoStopTick	= -1;
			if (m_eStep == enuStep.Idle)
				setStep(enuStep.Run);
		}

		public virtual void setStop()
		{
			if (m_eStep == enuStep.Run)
				setStep(enuStep.ReadyToStop);
		}

		public void setTarget(int[] aryITarget)
		{
			m_aryiTarget	= aryITarget;
		}

		public void playWin(int index)
		{
			m_iWinIndex	= index;
			Vector2	v2Pos;
			v2Pos		= m_spriteWin.transform.localPosition;
			v2Pos.y		= -m_iWinIndex * m_iHeight;
			m_spriteWin.transform.localPosition	= v2Pos;
			m_spriteWin.enabled	= true;
			// Goes through the row map, because after scrolling, row index is no longer list index
			// index.
			m_listSlotUnit[getSlotIndex(m_iWinIndex)].playWin();

			setStep(enuStep.Win);
		}

		public void Update()
		{
			switch (m_eStep)
			{
				case enuStep.Idle:
					break;

				case enuStep.Run:
					updateRun();
					break;

				case enuStep.ReadyToStop:
					updateReadyToStop();
					break;

				case enuStep.Stop:
					updateStop();
					break;

				case enuStep.Shock:
					updateShock();
					break;

				case enuStep.Win:
					updateWin();
					break;

				case enuStep.Fire:
					break;
			}
		}

		void setStep(enuStep eStep)
		{
			m_eStep	= eStep;
			// Each step change restarts the frame counter used by updateRun, updateFinger and
			// updateWin.
			m_iTickTime	= 0;
			switch (m_eStep)
			{
				case enuStep.Idle:
					break;

				case enuStep.Run:
					m_fCurrentSpeed	= 1.0f;
					break;

				case enuStep.ReadyToStop:
					m_iEndCount		= m_iUnitConut;
					m_goBtnStop.SetActive(false);
					m_spriteFinger.enabled	= false;
					break;

				case enuStep.Stop:
					CSoundPlayer._instance.PlayOnce(2);
					break;

				case enuStep.Shock:
					m_fStopDegree	= 0;
					break;

				case enuStep.Win:
					break;
			}
		}

		void resetIndex()
		{
			int i;

			m_listIndex.Clear();
			// Rebuilds the pool as icon ids 0–10 minus the icons on the first m_iUnitConut - 1
			// rows.
			for (i = 0; i < 11; i++)
				m_listIndex.Add(i);

			for (i = 0; i < m_iUnitConut - 1; i++)
			{
				m_listIndex.Remove(m_listSlotUnit[getSlotIndex(i)].getIconIndex());
			}
		}

		void updateRun()
		{
			updateFinger();
			// Speed grows geometrically; with a speed-up of 1.1 it goes 1, 1.1, 1.21 and so on
			// until clamped to m_fRunSpeed.
			m_fCurrentSpeed *= m_fSpeedUp;

			if (m_fCurrentSpeed > m_fRunSpeed)
				m_fCurrentSpeed = m_fRunSpeed;

			m_fCurrentHead	-= m_fCurrentSpeed;

			if (m_fCurrentHead <= 0)
			{
				// Adding a row height back while rotating the map keeps the picture continuous:
				// every unit shifts down one row, and the unit that wrapped to the top gets a new
				// icon.
				m_fCurrentHead	+= m_iHeight;
				fixSlotIndex();

				changeIcon(0, false);
			}
			fixPositioning();

			if (m_iAutoStopTick >= 0)
			{
				// m_iTickTime advances only while auto stop is on.
				m_iTickTime++;
				if (m_iTickTime >= m_iAutoStopTick)
				{
					setStop();
				}
			}
		}

		void updateReadyToStop()
		{
			m_fCurrentHead	-= m_fCurrentSpeed;

			if (m_fCurrentHead <= 0)
			{
				m_fCurrentHead	+= m_iHeight;
				fixSlotIndex();

				// Each wrap inserts target[m_iEndCount - 1] at the top, so with 3 rows targets 2,
				// 1 and 0 enter in turn and end with target[k] on row k.
				changeIcon(0, true);
				if (m_iEndCount <= 0)
				{
					setStep(enuStep.Stop);
				}
			}

			fixPositioning();
		}

		void updateStop()
		{
			m_fCurrentHead	-= m_fCurrentSpeed;

			// The strip keeps moving without wrapping until the head reaches 0 again, then
			// bounces.
			if (m_fCurrentHead <= 0)
			{
				setStep(enuStep.Shock);
			}

			fixPositioning();
		}

		void updateShock()
		{
			// Damped bounce: speed shrinks by m_fSlowDown each frame and the head swings as -speed
			// * cos(angle); once speed falls below 1 the head snaps to 0.
			m_fCurrentSpeed	*= m_fSlowDown;

			if (m_fCurrentSpeed < 1)
			{
				m_fCurrentHead	= 0;
				fixPositioning();
				onFinish();
				return;
			}

			m_fCurrentHead	= -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
			m_fStopDegree	+= m_fPowerDown;
			fixPositioning();
		}

		void updateFinger()
		{
			if (m_spriteFinger.enabled)
			{
				// The hand alternates mouse_1 and mouse_2 every 5 frames, holds still for frames
				// 81–90, freezes after 110 and is hidden at 120.
				if (m_iTickTime > 80 && m_iTickTime <= 90)
				{
					return;
				}

				if (m_iTickTime > 110)
				{
					if (m_iTickTime == 120)
						m_spriteFinger.enabled	= false;
					return;
				}

				switch (m_iTickTime % 10)
				{
					case 0:
						m_spriteFinger.spriteName	= "mouse_1";
						break;

					case 5:
						m_spriteFinger.spriteName	= "mouse_2";
						break;
				}
			}
		}

		void 	updateWin()
		{
			// A win lasts 130 frames: the icon pulse fills the first 112, while line_1, line_2 and
			// line_3 cycle every 3 frames in a 9-frame loop.
			m_listSlotUnit[getSlotIndex(m_iWinIndex)].tick(m_iTickTime);
			switch (m_iTickTime % 9)
			{
				case 0:
					setSpriteWinPic(0);
					break;
				case 3:
					setSpriteWinPic(1);
					break;
				case 6:
					setSpriteWinPic(2);
					break;
			}
			m_iTickTime++;
			if (m_iTickTime >= 130)
			{
				m_mother.onCallBackBarEnd();
				m_spriteWin.enabled		= false;
				setStep(enuStep.Idle);
			}
		}

		void setSpriteWinPic(int index)
		{
			if (index == 0)
			{
				m_spriteWin.spriteName	= "line_1";
			}
			else if (index == 1)
				m_spriteWin.spriteName	= "line_2";
			else
				m_spriteWin.spriteName	= "line_3";
		}

		//修复滚轴中图标位置
		void fixPositioning()
		{
			for (int i = 0; i < m_listSlotUnit.Count; i++)
			{
				// Row i is centred half a row below the head, so head 0 and height 100 put row 0
				// at -50 and row 1 at -150.
				m_v3FixPos.y		= m_fCurrentHead - (i + 0.5f) * m_iHeight;
				m_listSlotUnit[getSlotIndex(i)]._Trans.localPosition = m_v3FixPos;
			}
		}

		//记录滚轴中每个图标的相对位置
		void fixSlotIndex()
		{
			// Decrements each entry with wraparound, so with 3 rows [0,1,2,3] becomes [3,0,1,2]
			// and the former bottom unit becomes row 0.
			for (int i = 0; i < m_arySlotIndex.Length; i++)
			{
				if (m_arySlotIndex[i] == 0)
				{
					m_arySlotIndex[i]	= m_iUnitConut;
				}
				else
				{
					m_arySlotIndex[i]--;
				}
			}
		}

		//修改图标
		void changeIcon(int iUnitIndex, bool bEnd)
		{
			if (!bEnd)
			{
				m_listSlotUnit[getSlotIndex(iUnitIndex)].setIcon(getRandomPic(iUnitIndex, bEnd));
			}
			else
			{
				// Target icons fill in from the last index downward; a count above m_iUnitConut
				// takes a random icon instead.
				if (m_iEndCount > m_iUnitConut)
				{
					m_listSlotUnit[getSlotIndex(iUnitIndex)].setIcon(getRandomPic(iUnitIndex, bEnd));
				}
				else
				{
					m_listSlotUnit[getSlotIndex(iUnitIndex)].setIcon(m_aryiTarget[m_iEndCount - 1]);
				}
				m_iEndCount--;
			}
		}

		int getRandomPic(int iUnitIndex, bool bEnd)
		{
			int		iIndex;
			iIndex	= Random.Range(0, m_listIndex.Count);
			int	iRet	= 0;
			try
			{
				iRet	= m_listIndex[iIndex];
				m_listIndex.RemoveAt(iIndex);

				// While scrolling, the replaced icon returns to the pool so it can appear again;
				// while stopping, it does not.
				if (!bEnd)
				{
					m_listIndex.Add(m_listSlotUnit[getSlotIndex(iUnitIndex)].getIconIndex());
				}
			}
			catch (System.Exception ex)
			{
				// A failed pool lookup is reported and the error handler is triggered, and icon 0
				// is returned.
				ErrorReport.SendDebugLog("Game08 Exception", ex.ToString(), "m_listIndex.Count=" + m_listIndex.Count + ", m_listSlotUnit.Count=" + m_listSlotUnit.Count);
				XMain.instance.onErrorPacket();
			}
			return	iRet;
		}

		void onFinish()
		{
			m_mother.onCallBackBarEnd();
			resetIndex();
			setStep(enuStep.Idle);
		}

		void onBtnStopClick(GameObject go)
		{
			SoundPlayer.PlaySound(m_Main.m_gameControl.m_soundStop);
			setStop();
		}

	}
}
