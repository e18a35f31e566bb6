/*
 * Animates one reel column as a state machine advanced by tick. Run speeds up and scrolls random
 * icons, ReadyToStop keeps scrolling while writing the target icons in, Stop carries on to the
 * rest position, and Shock bounces around it before returning to Idle. Slots are recycled instead
 * of created: each time the offset passes a row height, the bottom slot moves to the top and gets
 * a new icon. fixPositioning then lays every slot out from that offset. The manager given to init
 * supplies the sprite-name count and is told through onBarStop when the bounce ends.
 */
using System;

namespace Game49Base
{
using UnityEngine;

/// <summary>
/// 製作一條有暫存號碼的拉霸機, 需要暫存就開幾個單元.
/// 轉動就是轉動這個單元設定的數量.
/// </summary>
public class CBarUnit : MonoBehaviour
{
	#region 參數
	// 轉輪單元
	public GameObject m_prefabsSlotUnit;
	protected System.Collections.Generic.List<CSlotUnit> m_listSlotUnit 
						= new System.Collections.Generic.List<CSlotUnit>();
	
	// 單元個數
	public int m_iUnitConut;
	
	// 可視內容範圍
	public int m_iWidth;
	public int m_iHeight;
	
	// 作用或時間
	public int m_iAutoStopTick;

	public float m_fRunSpeed;
	public float m_fSpeedUp;	// 加速度
	public float m_fSlowDown;	// 過煞的爆炸力道
	public float m_fPowerDown;	// 阻尼程度

	// 執行步驟
	public enum enuStep
	{
		Idle=0,
		Run,
		ReadyToStop,
		Stop,
		Shock,
	}

	protected enuStep m_eStep;
	protected CBarManager m_mother;

	protected int[] m_aryiTarget;

	#region Run時使用
	/// <summary>
	/// Top slot's y offset; scrolling lowers it, and each wrap adds one row height back.
	/// </summary>
	float m_fCurrentHead;	// 目標為原點
	float m_fCurrentSpeed = 1f;
	#endregion

	#region ReadyToStop時使用
	protected int m_iEndCount;	// 判斷是否完成
	#endregion
	
	#region Stop使用
	float m_fStopDegree;
	#endregion

	// 座標修正值
	Vector3 m_v3FixPos = Vector3.zero;

	#region 使用者臨時狀態
	/// 定時切換隨機圖
	protected int m_iTickTime;
	#endregion

	public delegate void VoidDelegate();
	public event VoidDelegate m_funOnStop;
	#endregion

	public virtual void init( CBarManager mother, UIAtlas atlas, string[] arySName )
	{
		m_mother = mother;
		
		// 單元個數
		UIPanel panel = GetComponent<UIPanel>();
		if(panel != null)
		{
			panel.baseClipRegion = new Vector4( 0, 0, m_iWidth, m_iHeight*m_iUnitConut );
			panel.clipOffset = new Vector2( 0f, -panel.baseClipRegion.w/2f );
		}

		// 建立單元
		CSlotUnit tempCSlotUnit;
		// One slot more than the visible rows, so a slot can enter while another leaves; slots
		// stack downward one height apart.
		for(int i=0;i<m_iUnitConut+1;++i)
		{
			tempCSlotUnit = NGUITools.AddChild( gameObject, m_prefabsSlotUnit ).GetComponent<CSlotUnit>();
			tempCSlotUnit.init( m_iWidth, m_iHeight, atlas, arySName );
			tempCSlotUnit._Trans.parent = transform;
			tempCSlotUnit._Trans.localPosition = new Vector3( 0, m_iHeight*-i, 0 );
			tempCSlotUnit.name = i.ToString();
			m_listSlotUnit.Add( tempCSlotUnit );
		}

		setRandom();
	}

	#region 接受指令
	/// <summary>
	/// 如果傳遞陣列內容, 就更換中獎號碼.
	/// </summary>
	public virtual void setRun( int[] aryITarget )
	{
		// 當可以更新獎項時
		if(aryITarget != null)
		{
			// The array is held by reference, so later writes to it change the result. Null keeps
			// the earlier targets, and a call made mid-spin only swaps targets.
			m_aryiTarget = aryITarget;
		}

		// 如果呆滯, 轉動之
		if(m_eStep == enuStep.Idle)
		{
			setStep( enuStep.Run );
		}
	}

	/// <summary>
	/// 在轉動狀態中設定停止
	/// </summary>
	public virtual void setStop()
	{
		if(m_eStep == enuStep.Run)
		{
			setStep( enuStep.ReadyToStop );
		}
	}

	/// <summary>
	/// 強制停止轉動.
	/// </summary>
	public virtual void setStrongStop()
	{
		// Goes straight to Stop, skipping any target icons not yet placed.
		if(m_eStep == enuStep.Run
		|| m_eStep == enuStep.ReadyToStop)
		{}
		else return;

		setStep( enuStep.Stop );
	}

	/// <summary>
	/// 確認是否轉動中
	/// </summary>
	/// <returns></returns>
	public bool isRun()
	{
		return m_eStep != enuStep.Idle;
	}

	/// <summary>
	/// 設定全部隨機
	/// </summary>
	public void setRandom()
	{
		for(int i=0;i<m_listSlotUnit.Count;i++)
		{
			m_listSlotUnit[i].setIcon( getRandomPic() );
		}
	}

	/// <summary>
	/// 根據停止的數量隱藏已經是中獎的內容物.
	/// </summary>
	public void setDisable( int index )
	{
		// The index follows the current slot order, which rotates while spinning; the next setIcon
		// shows the slot again.
		m_listSlotUnit[index].setEnable( false );
	}

	/// <summary>
	/// 重新設定不同的結果.
	/// (規格化之後覺得很低能.)
	/// </summary>
	public virtual void ResetAssign( int[] aryITarget )
	{
		m_iEndCount = 0;
		m_aryiTarget = aryITarget;

		for(int i=0;i<m_iUnitConut;i++)
		{
			changeIcon( i, true );
		}
	}
	#endregion

	#region 周期
	public virtual void tick()
	{
		switch(m_eStep)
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
		}
	}

	#region 狀態
	/// <summary>
	/// 指派狀態
	/// </summary>
	protected void setStep( enuStep eStep )
	{
		m_eStep = eStep;
		// Every state change restarts the tick counter that the auto-stop uses.
		m_iTickTime = 0;
		switch(m_eStep)
		{
		case enuStep.Idle:
			break;

		case enuStep.Run:
			m_fCurrentSpeed = 1f;
			break;

		case enuStep.ReadyToStop:
			m_iEndCount = 0;
			break;

		case enuStep.Stop:
			playStopSound();
			break;

		case enuStep.Shock:
			m_fStopDegree = 0;
			break;
		}
	}
	#endregion

	#region 執行區
	void updateRun()
	{
		// Speed grows geometrically from 1 up to a cap: a factor of 1.5 and a cap of 20 give 1.5,
		// 2.25, 3.375 and so on until 20.
		m_fCurrentSpeed *= m_fSpeedUp;

		if(m_fCurrentSpeed > m_fRunSpeed)
		{
			 m_fCurrentSpeed = m_fRunSpeed;
		}

		m_fCurrentHead -= m_fCurrentSpeed;
	
		if(m_fCurrentHead <= 0)
		{
			// 持續捲動中
			m_fCurrentHead += m_iHeight;
			
			// 後面的搬到前面來 並且更到一隨機值
			m_listSlotUnit.Insert( 0, m_listSlotUnit[m_listSlotUnit.Count-1] );
			// Together with the insert, this moves the bottom slot to the top, where
			// fixPositioning places it one row above the rest.
			m_listSlotUnit.RemoveAt( m_listSlotUnit.Count-1 );
			changeIcon(0, false);
		}

		fixPositioning();

		// 如果具有狀態切換能力, 建議更新下面條件
		if(m_iAutoStopTick >= 0)
		{
			// A negative m_iAutoStopTick turns the automatic stop off; otherwise Run lasts that
			// many ticks.
			m_iTickTime++;
			if(m_iTickTime >= m_iAutoStopTick)
			{
				setStop();
			}
		}
	}

	void updateReadyToStop()
	{
		m_fCurrentHead -= m_fCurrentSpeed;
	
		if(m_fCurrentHead <= 0)
		{
			m_fCurrentHead += m_iHeight;
			
			// 後面的搬到前面來
			m_listSlotUnit.Insert( 0, m_listSlotUnit[ m_listSlotUnit.Count-1 ] );
			m_listSlotUnit.RemoveAt( m_listSlotUnit.Count-1 );
			// Each wrap lands the next target at the top, from the last entry upward. With three
			// rows the wraps place entries 2, 1 and 0, leaving them top to bottom as 0, 1, 2.
			// Without targets the wraps use random icons.
			changeIcon(0, true);	// 指派結果

			// 完成設定的目標後才停止捲動
			if(m_iEndCount >= (m_aryiTarget == null ? m_iUnitConut : m_aryiTarget.Length))
			{
				setStep( enuStep.Stop );
			}
		}
		
		fixPositioning();
	}

	void updateStop()
	{
		m_fCurrentHead -= m_fCurrentSpeed;
	
		// Keeps the final speed until the top slot reaches its rest offset of 0.
		if(m_fCurrentHead <= 0)
		{
			setStep( enuStep.Shock );
		}
		
		fixPositioning();
	}

	void updateShock()
	{
		// m_fSlowDown must be below 1 for the bounce to end: from speed 20 at 0.8 the amplitudes
		// run 16, 12.8, 10.24 and so on, and the 14th tick falls below 1.
		m_fCurrentSpeed *= m_fSlowDown;
		if(m_fCurrentSpeed < 1f)
		{
			m_fCurrentHead = 0;
			fixPositioning();
			onFinish();
			return;
		}

		// Speed now acts as the bounce amplitude around 0, and m_fPowerDown is the cosine step in
		// radians per tick.
		m_fCurrentHead = -m_fCurrentSpeed*Mathf.Cos( m_fStopDegree );
		m_fStopDegree += m_fPowerDown;

		fixPositioning();
	}
	#endregion

	#region 功能區
	/// <summary>
	/// 強制修正卷軸的座標位置體.
	/// </summary>
	void fixPositioning()
	{
		for(int i=0;i<m_listSlotUnit.Count;++i)
		{
			m_v3FixPos.y = m_fCurrentHead-i*m_iHeight;
			m_listSlotUnit[i]._Trans.localPosition = m_v3FixPos;
		}
	}

	/// <summary>
	/// 取得一個隨機值.
	/// </summary>
	/// <returns></returns>
	protected virtual int getRandomPic()
	{
		// The upper bound is exclusive, giving 0 to the name count minus 1; init must have set
		// m_mother first.
		return UnityEngine.Random.Range( 0, m_mother.m_arySName.Length );
	}

	/// <summary>
	/// 轉動中切換隨機資料.
	/// </summary>
	protected virtual void changeIcon( int iUnitIndex, bool bEnd )
	{
		if(!bEnd)
		{
			m_listSlotUnit[iUnitIndex].setIcon( getRandomPic() );
		}
		else
		{
			// Targets are read in reverse of m_iEndCount, and each call advances that count.
			m_listSlotUnit[iUnitIndex].setIcon( m_aryiTarget == null ? getRandomPic() : m_aryiTarget[ m_iUnitConut-m_iEndCount-1 ] );
			m_iEndCount++;
		}
	}
	#endregion

	#region 列舉功能
	/// <summary>
	/// 播放短停音效
	/// </summary>
	protected virtual void playStopSound()
	{
		if(m_funOnStop != null)
		{
			m_funOnStop();
		}
	}

	/// <summary>
	/// 完成此動作時通知
	/// </summary>
	protected virtual void onFinish()
	{
		// Idle is set before notifying, so a play started from the manager's finish event can
		// restart this unit through setRun.
		setStep( enuStep.Idle );
		m_mother.onBarStop();
	}
	#endregion

	#endregion
}
}
