/*
 * Caches one round's prize, feature flags, bonus values and the cutscene arguments for the bet,
 * start and three stop steps. The same instance is reused across rounds through Reset.
 */
using PachiSlot;
using System.Text;

namespace Evdevia
{
	/// <summary>
	/// 遊戲輪次資料緩存.
	/// </summary>
	public class RoundData
	{
		#region Public Field
		/// <summary>
		/// 中獎品項
		/// </summary>
		public Prize GamePrize;
		
		/// <summary>
		/// 啟用提醒功能
		/// </summary>
		public bool ShouldActiveReminder;
		
		/// <summary>
		/// 啟用尋橫功能
		/// </summary>
		public bool ShouldActiveCatcher;
		
		/// <summary>
		/// Bonus獎勵
		/// </summary>
		public bool IsBonusEntry;
		
		/// <summary>
		/// Set apart from IsBonusEntry, and cleared to false by Reset.
		/// </summary>
		public bool IsBonusEnding;

		/// <summary>
		/// Cleared to zero by Reset.
		/// </summary>
		public int TotalBonusScore;
		
		/// <summary>
		/// The five argument objects are created once in the constructor, and Reset clears those
		/// same instances instead of replacing them.
		/// </summary>
		public PlayCutsceneArguments BetArgument;
		
		public PlayCutsceneArguments StartArgument;
		
		public PlayCutsceneArguments Stop1Argument;
		
		public PlayCutsceneArguments Stop2Argument;
		
		public PlayCutsceneArguments Stop3Argument;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="RoundData"/> class.
		/// </summary>
		public RoundData()
		{
			// These must exist before Reset runs, because Reset calls Reset on each of them.
			BetArgument = new PlayCutsceneArguments();
			StartArgument = new PlayCutsceneArguments();
			Stop1Argument = new PlayCutsceneArguments();
			Stop2Argument = new PlayCutsceneArguments();
			Stop3Argument = new PlayCutsceneArguments();
			
			Reset();
		}
		#endregion
		
		#region Public Method
		/// <summary>
		/// 重置緩存資料.
		/// </summary>
		public void Reset()
		{
			// Prize.NONE is the cleared value for the round's prize.
			GamePrize = Prize.NONE;
			IsBonusEntry = false;
			IsBonusEnding = false;
			ShouldActiveCatcher = false;
			ShouldActiveReminder = false;
			TotalBonusScore = 0;

			BetArgument.Reset();
			StartArgument.Reset();
			Stop1Argument.Reset();
			Stop2Argument.Reset();
			Stop3Argument.Reset();
		}
		
		public override string ToString ()
		{
		   StringBuilder builder = new StringBuilder();
		      // Lists the prize, three flags and the five arguments, each argument appended
		      // through its own ToString.
		      builder.Append("Prize : ")				.Append(GamePrize)
		             .Append("\nIsBonusEntry : ")		.Append(IsBonusEntry)
		             .Append("\nActiveReminder : ")	.Append(ShouldActiveReminder)
		             .Append("\nActiveCatcher : ")		.Append(ShouldActiveCatcher)
		             .Append("\nBet : ")				.Append(BetArgument)
		             .Append("\nStart : ")				.Append(StartArgument)
		             .Append("\nStop1 : ")				.Append(Stop1Argument)
		             .Append("\nStop2 : ")				.Append(Stop2Argument)
		             .Append("\nStop3 : ")				.Append(Stop3Argument);
		   return builder.ToString ();
		}
		#endregion
	}
}
