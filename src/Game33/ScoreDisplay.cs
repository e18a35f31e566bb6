/*
 * Shows a score as jumping digits on children Number0 to Number9, with the least significant digit
 * on Number0. setNumber starts every digit on its arc, stopNumber releases them from their mid-air
 * wait, and hide deactivates the digits used.
 */
using UnityEngine;

namespace Game33
{
	public class ScoreDisplay : MonoBehaviour {
		NumberJump[] m_NumberJump = new NumberJump[10];
		
		int m_nDigit;
	
		void Awake()
		{
			Transform parent = transform;
			for(int i = 0; i < m_NumberJump.Length; i++)
			{
				m_NumberJump[i] = parent.Find( string.Format("Number{0}",i) ).gameObject.GetComponent<NumberJump>();				
			}
		}
	
		// Use this for initialization
		void Start () {
			for(int i = 0; i < m_NumberJump.Length; i++)
			{
				m_NumberJump[i].gameObject.SetActive(false);
			}
		}	
	
		/// <summary>
		/// The do-while shows one "0" for a score of 0. More than ten digits overrun the array.
		/// </summary>
		public void setNumber(long score)
		{
			m_nDigit = 0;
			int e = 0;
			int m = 0;
			do
			{
				m_nDigit++;
				m_NumberJump[m].setPic(score % 10);
				m_NumberJump[m].go.SetActive(true);
				score/=10;
				m++;
			}while(score != 0);
			// Total width: 50 per digit plus 2 per gap. Example, 3 digits: e 154, so target x is
			// 127, 75 and 23, with lower digits to the right.
			e = 50*m_nDigit + 2*(m_nDigit-1);
			m = 0;
			while(m < m_nDigit)
			{
				m_NumberJump[m].reset();
				m_NumberJump[m].setValue(90, -400, 100 + e/2 - (m+1)*50 - m*2, 50, 0,-400);
				m_NumberJump[m].setMove(20,20);
				m++;
			}
		}
	
		/// <summary>
		/// Sets animationDone on each shown digit, moving NumberJump from state 1 to its second
		/// leg.
		/// </summary>
		public void stopNumber()
		{
			for( int i = 0; i < m_nDigit; i++)
			{
				m_NumberJump[i].animationDone = true;
			}
		}
	
		public void hide()
		{
			for( int i = 0; i < m_nDigit; i++)
			{
				m_NumberJump[i].gameObject.SetActive(false);
			}	
		}
	
	
	}
}
