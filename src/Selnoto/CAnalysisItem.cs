/*
 * Stores a symbol index and returns its color name from a six-entry table.
 */
namespace Selnoto
{
	public class CAnalysisItem
	{
		public int item;
		private string[] sColor = new string[] { "紅", "綠", "紫", "藍", "黃", "白" };
		public CAnalysisItem(int _item)
		{
			item = _item;
		}

		public void setItem(int _item)
		{
			item = _item;
		}

		public string getColor()
		{
			// The index must be 0 to 5, or this throws.
			return sColor[item];

		}
	}
}
