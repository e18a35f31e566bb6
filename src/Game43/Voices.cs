/*
 * Sequences dealer voice lines over frames. Play(flag) selects a handler from the updates table
 * filled in Start and zeroes ticks. Update then increments ticks and calls that handler every
 * frame until Stop or reset sets _flag to -1. Handlers play sounds at fixed tick counts, then stop
 * and hand off, either to GameCenter.instance.flowControl.Play or through flowTo. flowTo sets
 * gamePanel.stepFlag from card records and either restarts this class on DEAL_NEED_ADD_CARD or
 * passes control on. Ticks count frames, so the pacing depends on frame rate.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game43
{
	public class Voices  : MonoBehaviour
	{
		private const int DEAL_PLAYER_PEEP=10;
		private const int DEAL_BANKER_PEEP=11;
		private const int DEAL_PLAYER_FLIP_CARD_FINISHED=20;
		private const int DEAL_BANKER_FLIP_CARD_FINISHED=30;
		private const int DEAL_NEED_ADD_CARD=40;
		private const int DEAL_PEEP_ADD_CARD=50;
		
		private delegate void updateDelegate();
		
		/// <summary>
		/// Incremented before the handler runs, so a handler first sees 1 after Play.
		/// </summary>
		private int ticks=0;
		private Dictionary<int,updateDelegate> updates=new Dictionary<int, updateDelegate>();
		/// <summary>
		/// -1 means idle.
		/// </summary>
		private int _flag=-1;
		#region 生命周期
		// Use this for initialization
		void Start () {
			updates.Add(DEAL_PLAYER_PEEP,doPlayerPeepCard);
			updates.Add(DEAL_BANKER_PEEP,doBankerPeepCard);
			updates.Add(DEAL_PLAYER_FLIP_CARD_FINISHED,doPlayerFlipCardFinished);
			updates.Add(DEAL_BANKER_FLIP_CARD_FINISHED,doBankerFlipCardFinished);
			updates.Add(DEAL_NEED_ADD_CARD,doNeedAddCard);
			updates.Add(DEAL_PEEP_ADD_CARD,doPeepAddCard);
		}
		
		// Update is called once per frame
		void Update () {
			if(_flag==-1)
				return;
			// An unknown flag is ignored and ticks does not advance.
			if(!updates.ContainsKey(_flag))
				return;
			ticks++;
			// The handler may call Stop or Play itself; Update picks up the new flag on the next
			// frame.
			updates[_flag]();
		}
		#endregion
		
		public void reset(){
			_flag=-1;
			ticks=0;
		}
		
		/// <summary>
		/// Calling this while a sequence is running restarts it at tick 0 with the new flag.
		/// </summary>
		public void Play(int flag)
		{
			_flag=flag;
			ticks=0;
		}
		public void Stop()
		{
			_flag=-1;
		}
		
		//玩家扣牌
		private void doPlayerPeepCard()
		{
			// The first call always has ticks 1, so this handler runs once: the sound plays only
			// when stepFlag is 4, but the handoff always happens.
			if (ticks==1)
			{
				if(GameCenter.instance.gamePanel.stepFlag==4)
				{
					GameCenter.instance.playDealerSound("playerPeep");
				}
			}
			Stop();
			GameCenter.instance.flowControl.Play(DEAL_PLAYER_PEEP);
		}
		//庄闲扣牌
		private void doBankerPeepCard()    
		{
			if (ticks==1)
			{
				if(GameCenter.instance.gamePanel.stepFlag==4)
				{
					GameCenter.instance.playDealerSound("bankerPeep");
				}
			}
			Stop();
			GameCenter.instance.flowControl.Play(DEAL_BANKER_PEEP);
		}
		
		//开牌结束时
		private void doPlayerFlipCardFinished(){
			// For example, point 9 plays "player9". From tick 50, a pair with point 8 or more
			// plays "playerpair" at 50, "king" at 80 and hands off at 125. A pair alone hands off
			// at 95, a point of 8 or more alone plays "king" at 50 and hands off at 95, and
			// anything else hands off at 50. Each handoff plays "bankerPeep" and passes
			// DEAL_BANKER_PEEP.
			if (ticks==1)
			{
				string vb="player"+GameCenter.instance.gamePanel.dealer.player.point;
				GameCenter.instance.playDealerSound(vb);
				
			}else if(ticks>=50){
				if(GameCenter.instance.gamePanel.dealer.player.isPair()){
					if(GameCenter.instance.gamePanel.dealer.player.point>=8){
						if(ticks==50){
							GameCenter.instance.playDealerSound("playerpair");
						}else if(ticks==80){
							GameCenter.instance.playDealerSound("king");
						}else if(ticks==125){
							GameCenter.instance.playDealerSound("bankerPeep");
							Stop();
							GameCenter.instance.flowControl.Play(DEAL_BANKER_PEEP);
						}
					}else{
						if(ticks==50){
							GameCenter.instance.playDealerSound("playerpair");
						}else if(ticks==95){
							GameCenter.instance.playDealerSound("bankerPeep");
							Stop();
							GameCenter.instance.flowControl.Play(DEAL_BANKER_PEEP);
						}
					}
				}else{
					if(GameCenter.instance.gamePanel.dealer.player.point>=8){
						if(ticks==50){
							GameCenter.instance.playDealerSound("king");
						}else if(ticks==95){
							GameCenter.instance.playDealerSound("bankerPeep");
							Stop();
							GameCenter.instance.flowControl.Play(DEAL_BANKER_PEEP);
						}
					}else{
						if(ticks==50){
							GameCenter.instance.playDealerSound("bankerPeep");
							Stop();
							GameCenter.instance.flowControl.Play(DEAL_BANKER_PEEP);
						}
					}
				}
			}
		}
		private void doBankerFlipCardFinished(){
			// This has the same timeline as the player version, but the handoff passes
			// DEAL_PEEP_ADD_CARD with no sound.
			if (ticks==1){
				string vb="banker"+GameCenter.instance.gamePanel.dealer.banker.point;
				GameCenter.instance.playDealerSound(vb);
				
			}else if(ticks>=50){
				if(GameCenter.instance.gamePanel.dealer.banker.isPair()){
					if(GameCenter.instance.gamePanel.dealer.banker.point>=8){
						if(ticks==50){
							GameCenter.instance.playDealerSound("bankerpair");
						}else if(ticks==80){
							GameCenter.instance.playDealerSound("king");
						}else if(ticks==125){
							Stop();
							GameCenter.instance.flowControl.Play(DEAL_PEEP_ADD_CARD);
						}
					}else{
						if(ticks==50){
							GameCenter.instance.playDealerSound("bankerpair");
						}else if(ticks==95){
							Stop();
							GameCenter.instance.flowControl.Play(DEAL_PEEP_ADD_CARD);
						}
					}
				}else{
					if(GameCenter.instance.gamePanel.dealer.banker.point>=8){
						if(ticks==50){
							GameCenter.instance.playDealerSound("king");
						}else if(ticks==95){
							Stop();
							GameCenter.instance.flowControl.Play(DEAL_PEEP_ADD_CARD);
						}
					}else{
						if(ticks==50){
							Stop();
							GameCenter.instance.flowControl.Play(DEAL_PEEP_ADD_CARD);
						}
					}
				}
			}
		}
		
		//通知补牌
		private void doNeedAddCard()  
		{
			// After 20 frames, stepFlag 5 or 6 chooses the sound. Any other value still stops and
			// passes 3.
			if (ticks==20)
			{
				if(GameCenter.instance.gamePanel.stepFlag==5)
				{
					GameCenter.instance.playDealerSound("playerMore");
				}else if(GameCenter.instance.gamePanel.stepFlag==6)
				{
					GameCenter.instance.playDealerSound("bankerMore");
				}
				Stop();
				GameCenter.instance.flowControl.Play(3);
			}
		}
		
		//补牌
		private void doPeepAddCard()         
		{
			// At tick 1, the new point is announced for the side chosen by stepFlag.
			if (ticks==1)
			{
				if(GameCenter.instance.gamePanel.stepFlag==5)
				{
					string vb="player"+GameCenter.instance.gamePanel.dealer.player.point;
					GameCenter.instance.playDealerSound(vb);
				}else if(GameCenter.instance.gamePanel.stepFlag==6)
				{
					string vb="banker"+GameCenter.instance.gamePanel.dealer.banker.point;
					GameCenter.instance.playDealerSound(vb);
				}
			}else if (ticks==50)
			{
				// Stop must come before flowTo, because flowTo may call Play, and a later Stop
				// would cancel that restart.
				Stop();
				if(GameCenter.instance.gamePanel.stepFlag==5)
				{
					flowTo(2);
				}else if(GameCenter.instance.gamePanel.stepFlag==6){
					flowTo(3);
				}
			}
			
		}
		
		public void flowTo(int a_type)
		{
			// Case 1 checks card record 5, then 2. Case 2 checks only 2, and case 3 ends directly
			// with stepFlag 7 and flowControl.Play(4). Any other value does nothing.
			switch (a_type)
			{
			case 1:
				if (GameCenter.instance.gamePanel.getCardRecord(5)>0)
				{
					GameCenter.instance.gamePanel.stepFlag = 5;
					GameCenter.instance.gamePanel.wordWaitOthers.SetActive(false);
					GameCenter.instance.gamePanel.dealer.addCardInfo.ShowPlayer(GameCenter.instance.gamePanel.dealer.player.point,GameCenter.instance.gamePanel.dealer.banker.point);
					Play(DEAL_NEED_ADD_CARD);
				}else if (GameCenter.instance.gamePanel.getCardRecord(2)>0){
					GameCenter.instance.gamePanel.stepFlag = 6;
					GameCenter.instance.gamePanel.wordWaitOthers.SetActive(false);
					// This reads player.Cards[2], so the player must hold a card at index 2.
					GameCenter.instance.gamePanel.dealer.addCardInfo.ShowBanker(GameCenter.instance.gamePanel.dealer.banker.point,GameCenter.instance.gamePanel.dealer.player.Cards[2].score);
					Play(DEAL_NEED_ADD_CARD);
				}else{
					GameCenter.instance.gamePanel.stepFlag = 7;
					GameCenter.instance.gamePanel.wordWaitOthers.SetActive(false);
					GameCenter.instance.flowControl.Play(4);
				}
				break;
			case 2:
				if (GameCenter.instance.gamePanel.getCardRecord(2)>0){
					GameCenter.instance.gamePanel.stepFlag = 6;
					GameCenter.instance.gamePanel.wordWaitOthers.SetActive(false);
					GameCenter.instance.gamePanel.dealer.addCardInfo.ShowBanker(GameCenter.instance.gamePanel.dealer.banker.point,GameCenter.instance.gamePanel.dealer.player.Cards[2].score);
					Play(DEAL_NEED_ADD_CARD);
				}else{
					GameCenter.instance.gamePanel.stepFlag = 7;
					GameCenter.instance.gamePanel.wordWaitOthers.SetActive(false);
					GameCenter.instance.flowControl.Play(4);
				}
				break;
			case 3:
				GameCenter.instance.gamePanel.stepFlag = 7;
				GameCenter.instance.gamePanel.wordWaitOthers.SetActive(false);
				GameCenter.instance.flowControl.Play(4);
				break;
			}
		}
	}
}
