using UnityEngine;

namespace Lobby
{
	/// <summary> 聊天设定标记扩充功能using:
	/// <para>/// (enum).ReadFrom(int) 判断位无位值</para>
	/// <para>/// (enum).WriteTo(ref int) 写位值</para>
	/// </summary>
	public static class ChatSettingFlagExtension
	{
		/// <summary>
		/// 判断位无位值
		/// </summary>
		public static bool ReadFrom(this ChatSettingFlag flag, int target)
		{
			// True if any bit of the flag is set in target, which for single-bit flags means that
			// bit is set.
			return ((int)flag & target) > 0;
		}
		/// <summary>
		/// 写位值
		/// </summary>
		public static void WriteTo(this ChatSettingFlag flag, ref int target)
		{
			// Only sets bits; this never clears a flag.
			target |= (int)flag;
		}
	}
}
