/*
 * Shows the digit sum of a number as one or two digit images with a frame-counted pop animation.
 * SetShowSlotNum picks the textures and layout. StartSlotNumAnim then activates the digits, plays
 * a sound and enters state 1. Update grows the scale over five frames, holds for 110 frames,
 * shrinks over five, and reports back through m_parent.SlotNumShowOver.
 */
using UnityEngine;

namespace Game22
{
	public class slotNumAnim : MonoBehaviour
	{
		public SoundMgr m_SoundMgr;
		public BonusRollerMgr m_parent;
		public Transform m_Self;
		public GameObject[] SlotNum_Obj = new GameObject[2];
		public Material[] SlotNum_Mat   = new Material[2];

		public Texture[] Img_nums       = new Texture[10];

		Vector3 SetVec3 = Vector3.zero;

		private int m_TargetNumber;
		private int m_Timer;
		private int m_State;
		private float m_AnimSpeed;

		void Update()
		{
			if ( m_State == 0 ) return;
			//表示Anim
			if ( m_State == 1 )
			{
				if ( m_Timer < 5 )
				{
					SetVec3.x += m_AnimSpeed;
					SetVec3.z += m_AnimSpeed;
					m_Self.localScale = SetVec3;
				}
				else
				{
					SetVec3.x = 1f;
					SetVec3.z = 1f;
					m_Self.localScale = SetVec3;
					m_Timer = 0;
					m_State = 2;
					return;
				}
				m_Timer++;
			}
			else if ( m_State == 2 )//表示済み
			{
				if ( m_Timer == 110 )
				{
					m_Timer = 0;
					m_State = 3;
					return;
				}
				m_Timer++;
			}
			else if ( m_State == 3 )//非表示
			{
				if ( m_Timer < 5 )
				{
					SetVec3.x -= m_AnimSpeed;
					SetVec3.z -= m_AnimSpeed;
					m_Self.localScale = SetVec3;
				}
				else
				{
					SetVec3.x = 0f;
					SetVec3.z = 0f;
					m_Self.localScale = SetVec3;
					m_Timer = 0;
					m_State = 0;
					m_parent.SlotNumShowOver();
					return;
				}
				m_Timer++;
			}
		}

		public void SetShowSlotNum( int _TargetNum )
		{
			// Sums the three decimal digits, so 275 gives 2+7+5 = 14; inputs up to 999 give at
			// most 27, which fits in two digit textures.
			m_TargetNumber = (_TargetNum/100) + ((_TargetNum%100)/10) + (_TargetNum%10);
			//数字の設定
			if ( m_TargetNumber < 10 )
			{
				//数字の設定
				SetVec3.x = 0f;
				SetVec3.y = 0f;
				SetVec3.z = 0f;
				SlotNum_Obj[0].transform.localPosition = SetVec3;

				SlotNum_Mat[0].mainTexture = Img_nums[m_TargetNumber];
			}
			else
			{
				//数字の設定
				SetVec3.x = -0.035f;
				SetVec3.y = 0f;
				SetVec3.z = 0f;
				SlotNum_Obj[0].transform.localPosition = SetVec3;
				SlotNum_Mat[0].mainTexture = Img_nums[m_TargetNumber/10];
				SlotNum_Mat[1].mainTexture = Img_nums[m_TargetNumber%10];
			}

			//Anim用の設定
			SetVec3.x = 0f;
			m_AnimSpeed = 0.2f;
		}

		public void StartSlotNumAnim()
		{
			if ( m_TargetNumber < 10 )
			{
				SlotNum_Obj[0].SetActive( true );
				SlotNum_Obj[1].SetActive( false );
			}
			else
			{
				SlotNum_Obj[0].SetActive( true );
				SlotNum_Obj[1].SetActive( true );
			}
			m_SoundMgr.PlaySound( 31 );
			m_State = 1;
		}

		public void CloseSlotNum()
		{
			SetVec3.x = 0f;
			SetVec3.y = 0f;
			SetVec3.z = 0f;
			m_Self.localScale = SetVec3;
			SlotNum_Obj[0].SetActive(false);
			SlotNum_Obj[1].SetActive(false);
		}
	}
}
