/*
 * Wraps DataMgr and GameLogic so a spin result can be computed from raw icons and scores. InitGame
 * must run first, because runGamePlayProcess uses the DataMgr it creates, and each result reaches
 * GameMain only through the answer callback.
 */
using UnityEngine;

namespace Game72
{
	public class GameProcess
	{
		private DataMgr DataMgr;

		private GameLogic Logic;

		public delegate void GameAniAnswerCallBack(GameAniFormat format);

		private GameAniAnswerCallBack AnswerCallBack;

		public void setAnswerCallBack(GameAniAnswerCallBack callback)
		{
			AnswerCallBack = callback;
		}


		public void InitGame(int[] icons)
		{
			DataMgr = new DataMgr ();
			Logic = new GameLogic ();
			DataMgr.setIconDatas (icons);
		}

		public void runGamePlayProcess(int bet, int[] icons, long ServerScore, long GameScore_Server)
		{
			DataMgr.setIconDatas (icons);
			DataMgr.setBet (bet);
			DataMgr.setServerAnswer (ServerScore , GameScore_Server);
			GameAniFormat AniData = Logic.getGameAnswer (DataMgr.getDataFormat ());
			// Without a callback the result is computed and then dropped.
			if (AnswerCallBack != null)
			{
				AnswerCallBack (AniData);
			}
		}
	}
}
