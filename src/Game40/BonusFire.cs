/*
 * Lays out fifteen two-stage fire effects on a five-by-three grid and plays them column by column:
 * SetBonusFire starts the run, Update starts one column every four frames, and each Fire shows its
 * second animation once the first reports it has finished. While a fire is in its second stage,
 * the slot bar cell under it gets alpha 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game40
{
    public class BonusFire : MonoBehaviour
	{
		public GameObject FirePrefab;
		public GameObject FirePrefab2;

		GameObject[] m_fire = new GameObject[15];
		GameObject[] m_fire2 = new GameObject[15];

		[HideInInspector]
		public int m_iStatus = -1;

		List<Fire> m_FireList = new List<Fire>();

		Vector2 m_Pos = new Vector2();

		int Timer;
		int i;

		void Awake()
		{
			for (int j = 0; j < 15; j++)
			{
				m_fire[j] = Instantiate(FirePrefab) as GameObject;
				m_fire[j].transform.parent = this.transform;
				m_fire[j].transform.localScale = Vector3.one;

				// Index j gives column j%5 and row j/5, so x runs -300 to 300 and y is 150, 0 or
				// -150; j = 7 sits at (0, 0).
				m_Pos.x = -300 + (150 * (j % 5));
				m_Pos.y = 150 - (150 * (j / 5));

				m_fire[j].transform.localPosition = m_Pos;

				m_fire[j].SetActive(false);

				m_fire2[j] = Instantiate(FirePrefab2) as GameObject;
				m_fire2[j].transform.parent = this.transform;
				m_fire2[j].transform.localScale = Vector3.one;
				
				m_Pos.x = -300 + (150 * (j % 5));
				m_Pos.y = 150 - (150 * (j / 5));

				m_fire2[j].transform.localPosition = m_Pos;

				m_fire2[j].SetActive(false);
				

				m_FireList.Add(new Fire(m_fire[j], m_fire2[j]));	

			}   
		}
	
		public void Test()
		{
			SetBonusFire();
		}

		void Update()
		{
			if (m_iStatus == -1)
				return;

			// m_iStatus is the column: frame 1 runs its wild check and plays the bottom fire
			// (index +10), frame 2 the middle, frame 3 the top, frame 4 moves on.
			if (m_iStatus < 5)
			{
				Timer ++;
				if (Timer == 1)
				{
                    GameRoot.m_Instance.m_WinDisplay.BonusCheckWildLight(m_iStatus);
					m_FireList[m_iStatus+10].Play();
				}                    
				else if (Timer == 2)
					m_FireList[m_iStatus+5].Play();
				else if (Timer == 3)
					m_FireList[m_iStatus].Play();
				else if (Timer > 3)
				{
					Timer = 0;
					m_iStatus ++;
				}
			}
			else if (m_FireList[4].m_bStatus == 2)
				m_iStatus = -1;

			// After column 4 the run ends once fire 4, the last started, reaches stage 2;
			// FireUpdate is then no longer called.
			for (i = 0; i < m_FireList.Count; i++)
			{
				m_FireList[i].FireUpdate();

				// i%5 is the column and i/5 the row, so fire 12 clears slot bar 2 at row 2.
				if (m_FireList[i].m_bStatus == 1)
					GameRoot.m_Instance.m_SlotBar[i % 5].SetAlpha((i - (i % 5))/5, 0);
			}			
		}

		public void SetBonusFire()
		{
			m_iStatus = 0;
			Timer = 0;
		}

		public class Fire
		{			
			public GameObject m_Fire1;
			public GameObject m_Fire2;

			public SpriteAnimation m_Fire1Animation;
			public SpriteAnimation m_Fire2Animation;

			/// <summary>
			/// -1 idle, 0 first animation playing, 1 second animation playing, 2 done.
			/// </summary>
			public int m_bStatus = -1;
			
			public Fire(GameObject fire1, GameObject fire2)
			{
				m_Fire1 = fire1;
				m_Fire2 = fire2;

				m_Fire1Animation = fire1.GetComponent<SpriteAnimation>();
				m_Fire2Animation = fire2.GetComponent<SpriteAnimation>();	

				m_Fire1.SetActive(false);
				m_Fire2.SetActive(false);				
			}

			public void Play()
			{
				m_bStatus = 0;

				m_Fire1.SetActive(true);
				m_Fire1Animation.IsPlayOver = false;
			}

			public void FireUpdate()
			{
				if (m_bStatus == 0)
				{
					if (m_Fire1Animation.IsPlayOver)
					{
						m_Fire2.SetActive(true);
						m_Fire2Animation.IsPlayOver = false;

						m_bStatus ++;
					}
				}
				else if (m_bStatus == 1)
				{
					if (m_Fire2Animation.IsPlayOver)
					{						
						m_bStatus ++;
					}
				}
			}
		}
    }
}
