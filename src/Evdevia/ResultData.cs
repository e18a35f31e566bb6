/*
 * Holds one game's outcome flags and scores, and Reset returns each field to false or zero so the
 * same instance can be reused.
 */
using System.Text;

namespace Evdevia
{
	public class ResultData
	{
		#region Public Field
		public bool IsValidGame;
		public bool IsReplay;
		public bool ShouldUpdateHistory;
		public bool IsBonusStarted;
		public int WinScore;	
		public int FinalRentetiaScore;
		#endregion
		
		#region Public Method
		/// <summary>
		/// 重置緩存資料.
		/// </summary>
		public void Reset()
		{
			IsValidGame = false;
			IsReplay = false;
			IsBonusStarted = false;
			ShouldUpdateHistory = false;
			WinScore = 0;
			FinalRentetiaScore = 0;
		}
		
		public override string ToString ()
		{
		   StringBuilder builder = new StringBuilder();
		      // Each entry starts with a newline, so the text begins with a line break and lists
		      // one field per line.
		      builder.Append("\nIsValid : ")			.Append(IsValidGame)
		             .Append("\nIsReplay : ")		.Append(IsReplay)
		             .Append("\nUpdateHistory : ")	.Append(ShouldUpdateHistory)
		             .Append("\nWinScore : ")		.Append(WinScore)
		             .Append("\nFinalRentetiaScore : ")	.Append(FinalRentetiaScore)
		             .Append("\nIsBonusStarted : ")	.Append(IsBonusStarted);
		   return builder.ToString ();
		}
		#endregion
	}
}
