/*
 * Builds and parses a comma-separated key=value string ending in ';' that carries a version, a
 * Google account, a player name and a first-purchase bonus score. ConvertToString writes all four
 * fields, for example
 * "ver=1,google_account=a,player_name=b,first_purchase_bonus_silver_score=500;". ConvertFromString
 * reads the version and fills the other fields only for version 1, so any other or missing version
 * yields an object with empty strings and 0. GetString and GetInt share the same scan for locating
 * a value after its key.
 */
using System;
using System.Text;

namespace Lobby
{
	/*
		payload format v1

		ver=%d,google_account=%s,player_name=%s,first_purchase_bonus_silver_score=%d;
	 */
	public class Payload
	{
		/// <summary>
		/// Written into every string; ConvertFromString understands only this value.
		/// </summary>
		private static readonly int PAYLOAD_VERSION = 1;

		private static readonly string PARAM_VER = "ver=";
		private static readonly string PARAM_GOOGLE_ACCOUNT = "google_account=";
		private static readonly string PARAM_PLAYER_NAME = "player_name=";
		private static readonly string PARAM_FIRST_PURCHASE_BONUS_SILVER_SCORE = "first_purchase_bonus_silver_score=";

		private string mGoogleAccount = string.Empty;
		private string mPlayerName = string.Empty;
		private int mFirstPurchaseBonusSilverScore;

		public string GoogleAccount
		{
			get { return mGoogleAccount; }
			set { mGoogleAccount = value; }
		}

		public string PlayerName
		{
			get { return mPlayerName; }
			set { mPlayerName = value; }
		}

		public int FirstPurchaseBonusSilverScore
		{
			get { return mFirstPurchaseBonusSilverScore; }
			set { mFirstPurchaseBonusSilverScore = value; }
		}

		public string ConvertToString()
		{
			StringBuilder result = new StringBuilder ();

			result
				.Append (PARAM_VER)
				.Append (PAYLOAD_VERSION)
				.Append (',')
				.Append (PARAM_GOOGLE_ACCOUNT)
				.Append (mGoogleAccount)
				.Append (',')
				.Append (PARAM_PLAYER_NAME)
				.Append (mPlayerName)
				.Append (',')
				.Append (PARAM_FIRST_PURCHASE_BONUS_SILVER_SCORE)
				.Append (mFirstPurchaseBonusSilverScore)
				.Append (';');

			return result.ToString ();
		}

		public static Payload ConvertFromString(string value)
		{
			Payload result = new Payload ();

			// A missing version gives -1, which no case matches.
			int v = GetInt (value, PARAM_VER, -1);
			switch (v)
			{
			  case 1:
				result.GoogleAccount = GetString (value, PARAM_GOOGLE_ACCOUNT);
				result.PlayerName = GetString (value, PARAM_PLAYER_NAME);
				result.FirstPurchaseBonusSilverScore = GetInt (value, PARAM_FIRST_PURCHASE_BONUS_SILVER_SCORE, 0);
				break;
			}

			return result;
		}

		private static string GetString(string value, string parameterName)
		{
			int startIndex = 0;
			int endIndex = 0;

			// search parameter name
			startIndex = value.IndexOf (parameterName);
			if (startIndex < 0)
			{
				return string.Empty;
			}

			// skip parameter name
			startIndex += parameterName.Length;

			// search ','
			endIndex = value.IndexOf (',', startIndex) - 1;
			// endIndex is the value's last character: in "ver=1,..." the value starts at 4 and the
			// comma sits at 5, giving "1". With no comma after the key, as for the last field, the
			// ';' bounds it instead.
			if (endIndex < 0)
			{
				// search ';'
				endIndex = value.IndexOf (';', startIndex) - 1;
			}

			// pattern: "ver=1,google_account=early ... packet truncted"
			if (endIndex < 0)
			{
				// With neither delimiter, the value runs to the end of the string.
				endIndex = value.Length - 1;
			}

			return value.Substring (startIndex, endIndex - startIndex + 1);
		}

		private static int GetInt(string value, string parameterName, int defaultValue)
		{
			int startIndex = 0;
			int endIndex = 0;

			// search parameter name
			startIndex = value.IndexOf (parameterName);
			if (startIndex < 0)
			{
				return defaultValue;
			}

			// skip parameter name
			startIndex += parameterName.Length;

			// search ','
			endIndex = value.IndexOf (',', startIndex) - 1;
			if (endIndex < 0)
			{
				// search ';'
				endIndex = value.IndexOf (';', startIndex) - 1;
			}

			// pattern: "ver=1,google_account=early ... packet truncted"
			if (endIndex < 0)
			{
				endIndex = value.Length - 1;
			}

			int result = defaultValue;
			// TryParse writes 0 on failure, so a present but non-numeric value yields 0 rather
			// than defaultValue.
			Int32.TryParse (value.Substring (startIndex, endIndex - startIndex + 1), out result);
			return result;
		}
	}
}
