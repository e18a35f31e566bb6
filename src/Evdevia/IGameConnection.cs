/*
 * Connection contract that holds a GameManager, takes init and data bytes, and sends bets and
 * PachiSlot results.
 */
using UnityEngine;

namespace Evdevia
{
	public interface IGameConnection
	{
		GameManager GameManager { get; set; }

		void RecvInit(byte[] data);
		void RecvData(byte[] data);
		void SendGameBet();
		void SendGameResult(PachiSlot.Prize prize, int[] stopLocation);
	}
} // namespace Evdevia
