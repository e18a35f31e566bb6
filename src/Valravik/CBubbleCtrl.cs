/*
 * Coordinates six bubbles, their icon objects and six number displays. These are driven by
 * per-call steps in tick(), except for the coroutines, which wait in seconds. Awake wires each
 * CBubble's delegates to handlers here and hides every object. OpenBubble then lets tick() reveal
 * the objects one at a time in shuffled order, and the state setters work on the bubble at
 * iNowIndex, which advances as bubbles burst. Flags set by the public methods choose which phases
 * tick() runs, iTime and iCount are shared between the reveal and fill phases, and
 * onfunInGameAllEnd fires when the in-end count reaches six.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valravik;

namespace Valravik
{
	public class CBubbleCtrl : MonoBehaviour
	{

		public delegate void Delegate();
		public Delegate onfunInGameAllEnd;
		public Delegate onbubbleBoomStayEnd;
		public List<CBubble> m_aryBubble;
		public List<UIWidget> m_aryObj;
		/// <summary>
		/// Numbers each display falls back to whenever the displays are cleared; the bonus setters
		/// swap this list.
		/// </summary>
		List<int> m_aryClear = new List<int>() { 4, 5, 6, 7, 8, 9 };
		List<int> m_aryID = new List<int>() { 0, 1, 2, 3, 4, 5 };
		Game42NumberDisplayer[] m_aryNum = new Game42NumberDisplayer[6];
		UIWidget m_widget;

		bool m_bOpen;
		bool m_bAlpha;
		bool m_bFill;
		bool m_bNumAlpha;
		bool m_bTickCount;
		bool bSound;
		int iCount;
		int iTime;

		int iInTime;
		int iNowIndex;
		int iNowFillTotal;

		/// <summary>
		/// Shuffled order of the indexes 0 to 5, filled by CandyRandom.
		/// </summary>
		int[] bubbleRandomArr = new int[6];
		List<int> bubbleRandomFill = new List<int>();

		public List<int> m_aryBoom;
		int iBoomCount;
		int iBoomNowCount;
		public List<UIWidget> m_aryBoomNum;
		int iboomIndex;
		int dTime;
		/// <summary>
		/// Assumes m_aryBubble and m_aryID hold at least as many entries as m_aryObj, and
		/// m_aryBoomNum at least six. Alpha 0.01 is the hidden level that tick() and reSet also
		/// use.
		/// </summary>
		void Awake()
		{

			for (int i = 0; i < m_aryObj.Count; i++)
			{
				m_aryBubble[i].initBubble(m_aryID[i]);
				m_aryBubble[i].onFunInEnd += onBubbleInEnd;
				m_aryBubble[i].onFunBoomEnd += onBubbleBoom;
				m_aryBubble[i].onFunBoomStayEnd += onBubbleBoomStayEnd;
				m_aryObj[i].gameObject.SetActive(false);
			}
			m_widget = gameObject.GetComponent<UIWidget>();

			m_aryBoom = new List<int>();

			for (int i = 0; i < 6; i++)
			{
				
				m_aryNum[i] = m_aryBoomNum[i].GetComponent<Game42NumberDisplayer>();
				m_aryNum[i].initNumberDisplayer(m_aryBoomNum[i].gameObject, "boomNum" + i, "d", 3, 70, 70, 1, false);
				m_aryNum[i].SetNumber(m_aryClear[i]);
				
				m_aryBoomNum[i].alpha = 0.01f;
			}

		}
		/// <summary>
		/// Starts the reveal phase: tick() shows one object every fourth call in a freshly shuffled
		/// order, with sound 39 on each when withSound is set.
		/// </summary>
		public void OpenBubble(bool withSound = false)
		{
			bSound = withSound;
			m_widget.alpha = 1;
			CandyRandom();
			iCount = 0;
			iTime = 0;
			iNowIndex = 0;

			m_bOpen = true;
		}
		public void ResetBubbleIcon(List<int> ary)
		{
			// Keeps the caller's list itself, not a copy, and needs an entry per object.
			m_aryID = ary;
			for (int i = 0; i < m_aryObj.Count; i++)
			{
				m_aryBubble[i].SetSpriteName(m_aryID[i]);
			}
		}

		/// <summary>
		/// Same as ResetBubbleIcon after a 1.2 second wait; the caller has to start it as a
		/// coroutine.
		/// </summary>
		public IEnumerator ResetBubbleIconStay(List<int> ary)
		{
			yield return new WaitForSeconds(1.2f);
			m_aryID = ary;
			for (int i = 0; i < m_aryObj.Count; i++)
			{
				m_aryBubble[i].SetSpriteName(m_aryID[i]);
			}

		}
		public void FillBubble()
		{
			m_bOpen = false;
			m_bAlpha = false;

			iCount = 0;
			iTime = 0;
			// Starting at 5 means the next onBubbleInEnd brings the count to 6 and raises
			// onfunInGameAllEnd.
			iInTime = 5;
			iNowIndex = 0;

			iNowFillTotal = 0;
			CandyRandom();
			CoroutineMgr.GetInstance.StartCoroutine(resetBubble());
		}
		/// <summary>
		/// Returns the bubbles one per 0.1 seconds in shuffled order, then starts the number fade
		/// and forgets the recorded bursts.
		/// </summary>
		IEnumerator resetBubble()
		{
			for (int i = 0; i < m_aryBubble.Count; i++)
			{
				m_aryBubble[bubbleRandomArr[i]].beReset();
				yield return new WaitForSeconds(0.1f);
			}

			m_bNumAlpha = true;
			m_aryBoom.Clear();
		}
		void resetBubble2()
		{
			for (int i = 0; i < m_aryBubble.Count; i++)
			{
				m_aryBubble[bubbleRandomArr[i]].beReset();
			}

			m_bNumAlpha = true;
			// Leaves room for one in-end per burst bubble: with 2 bursts it starts at 4, and two
			// onBubbleInEnd calls reach 6.
			iInTime = 6 - m_aryBoom.Count;
			m_aryBoom.Clear();
		}
		public void setBubbleOver(int index)
		{
			m_aryBubble[index].setBubbleBoom();
		}

		public void setLastBubbleOver()
		{
			// Always bursts the last bubble, index 5, and then moves on to the next slot.
			m_aryBubble[5].setLastBubbleBoom();
			iNowIndex++;
		}

		/// <summary>
		/// The index chooses both the bubble and its stay clip. The slot is kept in iboomIndex so
		/// tick() fades that number while iNowIndex moves on.
		/// </summary>
		public void setBubbleBoomStay(int index)
		{
			m_aryBubble[index].setBubbleBoomStay(index);
			iboomIndex = iNowIndex;
			m_bNumAlpha = true;
			iNowIndex++;
		}
		public void setBubbleTick()
		{
		}

		/// <summary>
		/// Reads the current bubble; iNowIndex must be below the bubble count.
		/// </summary>
		public int getBubbleState { get { return m_aryBubble[iNowIndex].getState; } }

		public void setNowBubbleStateShine(int index,int clearCount,int now)
		{
			m_aryBubble[iNowIndex].setShineBubble();
			iBoomNowCount = now;

			CoroutineMgr.GetInstance.StartCoroutine(PlayNum(clearCount));
		}

		public void setNowBubbleState(int index, int clearCount,int now)
		{
			m_aryBubble[iNowIndex].setBubble(index);
			iBoomNowCount = now;
			// Only slots 0 to 4 have their number shown. SetNumber gets the value it already
			// holds, and alpha 1 makes it visible.
			if (iNowIndex <= 4)
			{
				m_aryNum[iNowIndex].SetNumber(m_aryNum[iNowIndex].getNumber);
				m_aryBoomNum[iNowIndex].alpha = 1;
			}
		}
		/// <summary>
		/// iNowIndex is read when the 0.3 second wait ends, so an advance in that time moves the
		/// number to the next slot.
		/// </summary>
		IEnumerator PlayNum(int clearCount)
		{
			yield return new WaitForSeconds(0.3f);

				m_aryNum[iNowIndex].SetNumber(m_aryNum[iNowIndex].getNumber);
				m_aryBoomNum[iNowIndex].alpha = 1;
			
		}

		public void RecoverOver()
		{
			CoroutineMgr.GetInstance.StartCoroutine(PlayTaste());
		}

		IEnumerator PlayTaste()
		{
			yield return new WaitForSeconds(0.86f);

		}
		/// <summary>
		/// Shuffles 0 to 5 by swapping each slot j, from 5 down, with a slot from Random.Range(0,
		/// j). The integer overload excludes j, and at j 0 it returns 0, so slot 0 swaps with
		/// itself.
		/// </summary>
		void CandyRandom()
		{
			for (int i = 0; i < 6; i++)
			{
				bubbleRandomArr[i] = i;
			}

			for (int j = 5; j >= 0; j--)
			{
				int k = UnityEngine.Random.Range(0, j);
				int swap = bubbleRandomArr[k];
				bubbleRandomArr[k] = bubbleRandomArr[j];
				bubbleRandomArr[j] = swap;
			}
		}

		void CandyRandom2()
		{	
			bubbleRandomFill.Clear();

			iNowFillTotal = m_aryBoom.Count;

			for (int i = 0; i < iNowFillTotal; i++)
			{
				bubbleRandomFill.Add(i);
			}
		}
		void onBubbleInEnd()
		{
			iInTime++;

			// Uses equality, so the event fires once as the count reaches 6 and not again until
			// iInTime is lowered.
			if (iInTime == 6)
			{
				if (onfunInGameAllEnd != null)
				{
					onfunInGameAllEnd();
				}
			}

		}
		void onBubbleBoom(int index)
		{
			// Each bubble id is recorded once. After 0.3 seconds the current bubble plays grow
			// clip 23 via setBubble(6).
			if (!m_aryBoom.Contains(index))
			{
				m_aryBoom.Add(index);
			}
			CoroutineMgr.GetInstance.StartCoroutine(StartUp4());

		}

		IEnumerator StartUp4()
		{
			yield return new WaitForSeconds(0.3f);
			m_aryBubble[iNowIndex].setBubble(6);				
						
				if (iNowIndex <= 4)
				{
					m_aryNum[iNowIndex].SetNumber(m_aryNum[iNowIndex].getNumber);
					m_aryBoomNum[iNowIndex].alpha = 1;
				}
		}
		void onBubbleBoomStayEnd(int index)
		{
			if (onbubbleBoomStayEnd != null)
			{
				onbubbleBoomStayEnd();
			}
		}
		public void playAlpha()
		{
			m_bAlpha = true;
		}
		public void reSet(bool b = false)
		{
			
			m_bOpen = false;
			m_bAlpha = false;

			iCount = 0;
			iTime = 0;
			iInTime = 0;
			iNowIndex = 0;
			
			m_aryBoom.Clear();
			for (int i = 0; i < m_aryObj.Count; i++)
			{		
				m_aryBubble[i].Reset(b);	
				m_aryObj[i].gameObject.SetActive(false);
			}
			for (int i = 0; i < m_aryBoomNum.Count; i++)
			{
				m_aryBoomNum[i].alpha = 0.01f;
				m_aryNum[i].SetNumber(m_aryClear[i]);
			}

		}

		public void ResetBoomNum()
		{
			iNowIndex = 0;
		}

		IEnumerator testTaste()
		{
			yield return new WaitForSeconds(0f);			
			//game random candy
			for (int i = 0; i < m_aryObj.Count; i++)
			{
				m_aryObj[bubbleRandomArr[i]].gameObject.SetActive(true);
				yield return new WaitForSeconds(0.2f);
			}

			
		}
		public void tick()
		{
			if (m_bOpen)
			{
				iTime++;

				// Reveals the next shuffled object on every fourth call; after the last one the
				// phase stops.
				if (iTime == 4)
				{
					m_aryObj[bubbleRandomArr[iCount]].gameObject.SetActive(true);
					if (bSound)
					{
						SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(39), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1.0f, false);
					}
					
					iCount++;
					iTime = 0;
				}

				if (iCount >= m_aryObj.Count)
				{
					m_bOpen = false;
					iTime = 0;
				}

			}

			if (m_bAlpha)
			{
				// Fades by 0.1 per call, so from 1 the widget is hidden after about ten calls.
				m_widget.alpha -= 0.1f;
				if (m_widget.alpha <= 0)
				{
					m_bAlpha = false;
				}
			}
			if (m_bFill)
			{
				iTime++;

				// Returns one recorded bubble every fifth call. Once as many as m_aryBoom holds
				// are done, it finishes with resetBubble2.
				if (iTime == 5)
				{
					m_aryBubble[bubbleRandomFill[iCount]].Reset(true);
					iNowFillTotal++;
					iCount++;
					iTime = 0;
				}

				if (iCount >= m_aryBoom.Count)
				{
					m_bFill = false;
					resetBubble2();
				}
			}

			if (m_bNumAlpha)
			{
				// Fades only the slot saved in iboomIndex. Once it reaches 0.01, every slot is
				// hidden and given back its m_aryClear number.
				m_aryBoomNum[iboomIndex].alpha -= 0.1f;
				if (m_aryBoomNum[iboomIndex].alpha <= 0.01f)
				{
					m_bNumAlpha = false;

					for (int i = 0; i < m_aryBoomNum.Count; i++)
					{
						m_aryBoomNum[i].alpha = 0.01f;
						m_aryNum[i].SetNumber(m_aryClear[i]);
					}
				}
			}

			if (m_bTickCount)
			{
				dTime++;
				// Counts down on calls where dTime is one more than a multiple of 3. The step is 4
				// when iBoomNowCount is above 20, 3 above 15, else 1, and the result is clamped at
				// 0. It stops at iBoomCount: starting from 9 with iBoomNowCount 18 and iBoomCount
				// 3, it goes 9, 6, 3 and stops.
				if (dTime % 3 == 1)
				{
					int cut = 0;
					if (iBoomNowCount > 20)
					{
						cut = cut + 4;
					}
					else if (iBoomNowCount > 15)
					{
						cut = cut + 3;
					}
					else
					{
						cut++;
					}

					int count = m_aryNum[iNowIndex].getNumber - cut;
					if (count <= 0)
					{
						count = 0;
					}
					m_aryNum[iNowIndex].SetNumber(count);
					if (m_aryNum[iNowIndex].getNumber <= iBoomCount)
					{
						m_bTickCount = false;
						m_aryNum[iNowIndex].SetNumber(iBoomCount);
						dTime = 0;
					}
				}
			}
		}

		public void setBonusNor()
		{
			// Takes effect the next time the displays are cleared, not on numbers already shown.
			m_aryClear = new List<int>() { 4, 5, 6, 7, 8, 9 };
		}
		public void setBonusBoom()
		{
			m_aryClear = new List<int>() { 3, 3, 3, 3, 3, 3 };
		}
	}
}
