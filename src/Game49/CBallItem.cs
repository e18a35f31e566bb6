/*
 * Decodes one integer code through setByte into a ball's numeric type, colour, multiple and extra
 * factor, which are then read through read-only properties. Codes 0 and 50 set all four fields.
 * Other codes change only the fields their switch case and range touch, so untouched fields keep
 * earlier values.
 */
namespace Game49
{
	public class CBallItem : UnityEngine.MonoBehaviour
	{
		public BallType iBallType;

		public int iType;

		public int iMultiple;

		public int iXNun;

		public int iNo;

		public int _Type => iType;

		public int _Multiple => iMultiple;

		public int _XNun => iXNun;

		public BallType _BallType => iBallType;

		/// <summary>
		/// A switch first sets iMultiple or iXNun, then the range checks set iType and iBallType.
		/// For example, 12 sets iMultiple to 3 and then falls in 1..14, giving type 2 and purple.
		/// 62 sets iXNun to 4 and, being at least 60, gives type 7 and rainbow. 50 gives Dead with
		/// type 6 and matches no range.
		/// </summary>
		public void setByte(int index)
		{
			switch (index)
			{
			case 0:
				iType = 1;
				iMultiple = 0;
				iXNun = 0;
				iBallType = BallType.gray;
				break;
			case 10:
				iMultiple = 1;
				break;
			case 11:
				iMultiple = 2;
				break;
			case 12:
				iMultiple = 3;
				break;
			case 13:
				iMultiple = 4;
				break;
			case 14:
				iMultiple = 5;
				break;
			case 20:
				iMultiple = 4;
				break;
			case 21:
				iMultiple = 5;
				break;
			case 22:
				iMultiple = 6;
				break;
			case 23:
				iMultiple = 7;
				break;
			case 24:
				iMultiple = 8;
				break;
			case 30:
				iMultiple = 7;
				break;
			case 31:
				iMultiple = 8;
				break;
			case 32:
				iMultiple = 9;
				break;
			case 33:
				iMultiple = 10;
				break;
			case 34:
				iMultiple = 11;
				break;
			case 40:
				iMultiple = 10;
				break;
			case 41:
				iMultiple = 11;
				break;
			case 42:
				iMultiple = 12;
				break;
			case 43:
				iMultiple = 13;
				break;
			case 44:
				iMultiple = 14;
				break;
			case 60:
				iXNun = 2;
				break;
			case 61:
				iXNun = 3;
				break;
			case 62:
				iXNun = 4;
				break;
			case 63:
				iXNun = 5;
				break;
			case 50:
				iType = 6;
				iMultiple = 0;
				iXNun = 0;
				iBallType = BallType.Dead;
				break;
			}
			// Codes 1 to 9 fall in this range but have no switch case, so only type and colour
			// change. Codes such as 15 to 19 or 51 to 59 change nothing at all.
			if (index > 0 && index < 15)
			{
				iType = 2;
				iBallType = BallType.purple;
			}
			else if (index > 19 && index < 25)
			{
				iType = 3;
				iBallType = BallType.blue;
			}
			else if (index > 29 && index < 35)
			{
				iType = 4;
				iBallType = BallType.green;
			}
			else if (index > 39 && index < 45)
			{
				iType = 5;
				iBallType = BallType.yellow;
			}
			else if (index >= 60)
			{
				iType = 7;
				iBallType = BallType.rainbow;
			}
		}
	}
}
