/*
 * Four MonoBehaviour cell types each show one result by setting sprite names and alpha, and their
 * reset hides everything by setting alpha to zero. BeadRoadUnit and BigRoadUnit show a result
 * sprite, a win-point label and two pair markers. BigEyeRoadUnit and CockroachRoadUnit show only a
 * red or blue mark. BigRoadMark is plain data for one mark: its result, pair type, win point and
 * tie count.
 */
using UnityEngine;

namespace Game43
{
	public class BeadRoadUnit : MonoBehaviour
	{
		public UISprite sprResult;
		public UILabel txtWinPoint;
		public UISprite sprBankerPair;
		public UISprite sprPlayerPair;

		public void setShowResult(eResultType resultType, ePairType pairType, int winPoint)
		{
			// The label and result sprite are made visible before the switch. A resultType outside
			// the listed cases keeps the previous sprite name but still shows it.
			txtWinPoint.alpha = 1;
			txtWinPoint.text = winPoint.ToString();
			sprResult.alpha = 1;
			switch (resultType)
			{
				case eResultType.eBanker:
					sprResult.spriteName = "r1";
					break;
				case eResultType.ePlayer:
					sprResult.spriteName = "r2";
					break;
				case eResultType.eTie:
					sprResult.spriteName = "r3";
					break;
				default:
					break;
			}

			switch (pairType)
			{
				case ePairType.eBanker:
					sprBankerPair.alpha = 1;
					sprPlayerPair.alpha = 0;
					break;
				case ePairType.ePlayer:
					sprBankerPair.alpha = 0;
					sprPlayerPair.alpha = 1;
					break;
				case ePairType.eBoth:
					sprBankerPair.alpha = 1;
					sprPlayerPair.alpha = 1;
					break;
				case ePairType.eNone:
					sprBankerPair.alpha = 0;
					sprPlayerPair.alpha = 0;
					break;
				// A pair type outside the listed cases leaves both markers as they were.
				default:
					break;
			}
		}

		public void reset()
		{
			txtWinPoint.alpha = 0;
			sprResult.alpha = 0;
			sprBankerPair.alpha = 0;
			sprPlayerPair.alpha = 0;
		}
	}

	public class BigEyeRoadUnit : MonoBehaviour
	{
		public UISprite sprResult;

		public void setShowResult(eSmallRoadMark smallRoadMark)
		{
			sprResult.alpha = 1;
			switch (smallRoadMark)
			{
				case eSmallRoadMark.eRed:
					sprResult.spriteName = "s3";
					break;
				case eSmallRoadMark.eBlue:
					sprResult.spriteName = "s4";
					break;
				// Any other mark hides the cell rather than leaving an old sprite visible.
				default:
					sprResult.alpha = 0;
					break;
			}
		}

		public void reset()
		{
			sprResult.alpha = 0;
		}
	}

	public class BigRoadUnit : MonoBehaviour
	{
		public UISprite sprResult;
		public UILabel txtWinPoint;
		public UISprite sprBankerPair;
		public UISprite sprPlayerPair;

		public void setShowResult(eResultType resultType, ePairType pairType, int winPoint)
		{
			// A tie returns before anything changes, so the cell keeps whatever it showed before.
			if (resultType == eResultType.eTie)
			{
				return;
			}
			txtWinPoint.alpha = 1;
			txtWinPoint.text = winPoint.ToString();
			sprResult.alpha = 1;
			switch (resultType)
			{
				case eResultType.eBanker:
					sprResult.spriteName = "r1";
					break;
				case eResultType.ePlayer:
					sprResult.spriteName = "r2";
					break;
				case eResultType.eTie:
					sprResult.spriteName = "r3";
					sprResult.alpha = 0;
					break;
				default:
					break;
			}

			switch (pairType)
			{
				case ePairType.eBanker:
					sprBankerPair.alpha = 1;
					sprPlayerPair.alpha = 0;
					break;
				case ePairType.ePlayer:
					sprBankerPair.alpha = 0;
					sprPlayerPair.alpha = 1;
					break;
				case ePairType.eBoth:
					sprBankerPair.alpha = 1;
					sprPlayerPair.alpha = 1;
					break;
				case ePairType.eNone:
					sprBankerPair.alpha = 0;
					sprPlayerPair.alpha = 0;
					break;
				default:
					break;
			}
		}

		public void reset()
		{
			txtWinPoint.alpha = 0;
			sprResult.alpha = 0;
			sprBankerPair.alpha = 0;
			sprPlayerPair.alpha = 0;
		}
	}

	public class CockroachRoadUnit : MonoBehaviour
	{
		public UISprite sprResult;

		public void setShowResult(eSmallRoadMark smallRoadMark)
		{
			sprResult.alpha = 1;
			switch (smallRoadMark)
			{
				case eSmallRoadMark.eRed:
					// Same logic as BigEyeRoadUnit, but with sprites "s5" and "s6".
					sprResult.spriteName = "s5";
					break;
				case eSmallRoadMark.eBlue:
					sprResult.spriteName = "s6";
					break;
				default:
					sprResult.alpha = 0;
					break;
			}
		}

		public void reset()
		{
			sprResult.alpha = 0;
		}
	}

	public class BigRoadMark
	{
		protected eResultType m_ResultType;			//局的結果
		protected ePairType m_PairType;				//有無對子
		protected int m_TieTime;					//包含的和局數
		protected int m_WinPoint;

		//---------------------------------------------
		//Constructor
		//---------------------------------------------
		public BigRoadMark(eResultType resultType, ePairType pairType, int winPoint)
		{
			m_ResultType = resultType;
			m_PairType = pairType;
			m_WinPoint = winPoint;

			// A mark created from a tie starts with a count of 1; any other result starts at 0.
			if (resultType == eResultType.eTie)
			{
				m_TieTime = 1;
			}
			else
			{
				m_TieTime = 0;
			}
		}

		//---------------------------------------------
		//Properties
		//---------------------------------------------
		public eResultType ResultType
		{
			get { return m_ResultType; }
			set { m_ResultType = value; }
		}

		public ePairType PairType
		{
			get { return m_PairType; }
			set { m_PairType = value; }
		}

		public int TieTime
		{
			get { return m_TieTime; }
			set
			{
				// Values outside 0 to 9 are only logged, and the old count is kept, so setting 10
				// on a count of 9 leaves it at 9.
				if (value < 0)
				{
					Debug.Log("和局次數不能小於0");
				}
				else if (value > 9)
				{
					Debug.Log("和局次數大於9");
				}
				else
				{
					m_TieTime = value;
				}
			}
		}

		public int WinPoint
		{
			get { return m_WinPoint; }
			set { m_WinPoint = value; }
		}
	}
}
