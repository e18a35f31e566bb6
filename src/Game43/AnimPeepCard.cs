/*
 * Plays the squeeze-and-reveal animation for two dealt cards as a per-frame state machine. Update
 * dispatches on the state code int1, int2 counts frames inside the current state, and flag records
 * which of the two PeepCard objects is in front. A run fades the cards in, builds a reveal plan
 * for the player's or banker's first two cards from AnimPeepCardData, and passes it to the cards
 * through setResult. checkFlow then reads each card's scenarioIndex list to choose squeezing,
 * rotating, swapping, fading single cards or covering both. init puts the state back on the
 * fade-in before Play starts ticking, and the last state stops the component and starts the
 * ePeepResult flow mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Game43{
	public class AnimPeepCard : UISpriteAnimatorExtend{
		
		/// <summary>
		/// State code that Update dispatches on. 10 starts the fade-in, and 0, set by hide, matches
		/// no state, so nothing further runs.
		/// </summary>
		[HideInInspector]
		public int int1=10;
		/// <summary>
		/// Frame counter inside the current state; each state change resets it to 0.
		/// </summary>
		[HideInInspector]
		public int int2=0;
		/// <summary>
		/// Element 0 is the left card and element 1 the right card. Both are indexed directly, so
		/// the array needs at least two entries.
		/// </summary>
		public PeepCard[] peepCards;
		/// <summary>
		/// Which card is in front: 1 for card 0, 2 for card 1. exchangeCard sets it when a swap
		/// settles, and checkFlow reads it.
		/// </summary>
		[HideInInspector]
		public int flag=1;
		/// <summary>
		/// Separate sprite shown while a card rotates; its sprite name is a fixed prefix followed
		/// by rotateCardFlag, which runs from 1 to 9.
		/// </summary>
		public UISprite rotateCard;
		[HideInInspector]
		public int rotateCardFlag=0;
		/// <summary>
		/// Whose cards are peeped. 1 takes card records 3 and 4 and the player rules in
		/// isContinuePeep; 2 takes records 0 and 1 and the banker rules. Any other value builds no
		/// plan.
		/// </summary>
		[HideInInspector]
		public int flag1;
		/// <summary>
		/// Counts Update frames since Play, used only to schedule the dealer's wink.
		/// </summary>
		private int ticks=0;
		public bool playing=false;
		/// <summary>
		/// Distinct totals (0 to 9) the two cards can still make, rebuilt by countMayTotalPoints.
		/// </summary>
		private List<int> mayTotalPoints=new List<int>();
		/// <summary>
		/// Totals that keep a peep going in isContinuePeep.
		/// </summary>
		private List<int> targetTotalPoints=new List<int>();
		/// <summary>
		/// Point of the first pair card that reaches its last stage; -1 means none yet.
		/// </summary>
		private int targetPoint=-1;
		private AnimPeepCardData.cardData card1;
		private AnimPeepCardData.cardData card2;
		public int test1;
		public int test2;
		public int testPlayer;
		private int playerTotalPoint;
		void Update(){
			if(!playing){
				return;
			}
			ticks++;
			// Equality test: the wink fires once when ticks hits winkCount, and the next one is
			// set 200 to 299 frames later because integer Random.Range excludes 100.
			if(ticks==GameCenter.instance.gamePanel.dealer.winkCount){
				GameCenter.instance.gamePanel.dealer.wink(1);
				GameCenter.instance.gamePanel.dealer.winkCount=ticks+200+UnityEngine.Random.Range(0,100);
			}
			// Each state method does one frame's work and sets int1 to the next code when its step
			// ends.
			if(int1==10){
				do10();
			}else if(int1==11){
				do11();
			}else if(int1==20){
				exchangeCard(false);
			}else if(int1==30){
				exchangeCard(true);
			}else if(int1==40){
				peep(true);
			}else if(int1==41){
				delay(true);
			}else if(int1==50){
				peep(false);
			}else if(int1==51){
				delay(false);
			}else if(int1==60){
				coverCard();
			}else if(int1==70){
				hide();
			}else if(int1==110){
				coverBeforeRotate(true);
			}else if(int1==111){
				rotate(true);
			}else if(int1==120){
				coverBeforeRotate(false);
			}else if(int1==121){
				rotate(false);
			}else if(int1==300){
				fadeOut(true);
			}else if(int1==301){
				staySomeTime(true);
			}else if(int1==400){
				fadeOut(false);
			}else if(int1==401){
				staySomeTime(false);
			}else if(int1==500){
				fadeOut2(true);
			}else if(int1==501){
				staySomeTime2(true);
			}else if(int1==600){
				fadeOut2(false);
			}else if(int1==601){
				staySomeTime2(false);
			}else if(int1==700){
				fadeOutAll();
			}
		}
		/// <summary>
		/// Leaves flag1, the targets and the card alpha as they are.
		/// </summary>
		public override void init(){
			this.playing=false;
			this.ticks=0;
			for(int i=0;i<peepCards.Length;i++){
				peepCards[i].init();
			}
			this.int1=10;
			this.int2=0;
			this.flag=1;
		}
		/// <summary>
		/// Resumes ticking at the current state; ticks restarts at 0, so the wink schedule is
		/// measured from here.
		/// </summary>
		public override void Play(){
			this.playing=true;
			this.ticks=0;
		}
		public void Stop(){
			this.playing=false;
			for(int i=0;i<peepCards.Length;i++){
				peepCards[i].stop();
			}
		}
		/// <summary>
		/// Builds the plan from records 3 and 4. Equal side types use the pair rules, and exactly
		/// one public card uses the public rules. Other mixes use the remaining rules. Only the
		/// last two set target totals first.
		/// </summary>
		private void peepPlayerFirstTwoCard(){
			card1=AnimPeepCardData.createCard(1,GameCenter.instance.gamePanel.getCardRecord(3));
			card2=AnimPeepCardData.createCard(2,GameCenter.instance.gamePanel.getCardRecord(4));
			if(card1.sideType==card2.sideType){//兩私 或兩公
				doPeepPairStage();
			}else if(card1.sideType==AnimPeepCardData.enumSideType.ePublic||card2.sideType==AnimPeepCardData.enumSideType.ePublic){//其中一張 私 且其中一張 公
				setPlayerTarget();
				doPeepPublicStage();
			}else{
				setPlayerTarget();
				doPeepOtherStage();
			}
			peepCards[0].setResult(card1);
			peepCards[1].setResult(card2);
		}
		private void peepBankerFirstTwoCard(){
			card1=AnimPeepCardData.createCard(1,GameCenter.instance.gamePanel.getCardRecord(0));
			card2=AnimPeepCardData.createCard(2,GameCenter.instance.gamePanel.getCardRecord(1));
			// Read before setBankerTarget and isContinuePeep, which pick targets and stop rules
			// from it.
			playerTotalPoint=GameCenter.instance.gamePanel.dealer.player.point;
			if(card1.sideType==card2.sideType){//兩私 或兩公
				doPeepPairStage();
			}else if(card1.sideType==AnimPeepCardData.enumSideType.ePublic||card2.sideType==AnimPeepCardData.enumSideType.ePublic){//其中一張私 且其中一張 公
				setBankerTarget();
				doPeepPublicStage();
			}else{
				setBankerTarget();
				doPeepOtherStage();
			}
			peepCards[0].setResult(card1);
			peepCards[1].setResult(card2);
		}
		/// <summary>
		/// Player targets are fixed: any total from 6 to 9 keeps the peep going.
		/// </summary>
		private void setPlayerTarget(){
			targetTotalPoints.Clear();
			targetTotalPoints.Add(6);
			targetTotalPoints.Add(7);
			targetTotalPoints.Add(8);
			targetTotalPoints.Add(9);
		}
		/// <summary>
		/// Targets are every total from the player's point upward, starting no lower than 6. A
		/// player on 4 gives 6 to 9, and a player on 8 gives 8 and 9. A point above 9 leaves the
		/// list empty.
		/// </summary>
		private void setBankerTarget(){
			targetTotalPoints.Clear();
			if(playerTotalPoint<=5||playerTotalPoint==6){
				targetTotalPoints.Add(6);
				targetTotalPoints.Add(7);
				targetTotalPoints.Add(8);
				targetTotalPoints.Add(9);
			}else if(playerTotalPoint==7){
				targetTotalPoints.Add(7);
				targetTotalPoints.Add(8);
				targetTotalPoints.Add(9);
			}else if(playerTotalPoint==8){
				targetTotalPoints.Add(8);
				targetTotalPoints.Add(9);
			}else if(playerTotalPoint==9){
				targetTotalPoints.Add(9);
			}
		}

		/// <summary>
		/// Combines every possible point of card1 with every possible point of card2. Points of 10
		/// or more count as 0, and each sum keeps only its last digit. Example: card1 may be 3 or
		/// 12 and card2 7 or 8, giving 0, 1, 7 and 8.
		/// </summary>
		private void countMayTotalPoints(){//算出可能的總點數
			int p1=0;
			int p2=0;
			int p3=0;
			mayTotalPoints.Clear();
			for(int i=0;i<card1.mayPoints.Count;i++){
				if(card1.mayPoints[i]>=10){
					p1=0;
				}else{
					p1=card1.mayPoints[i];
				}
				for(int j=0;j<card2.mayPoints.Count;j++){
					if(card2.mayPoints[j]>=10){
						p2=0;
					}else{
						p2=card2.mayPoints[j];
					}
					p3=p1+p2;
					if(p3>=10){
						p3=p3%10;
					}
					if(!mayTotalPoints.Contains(p3)){
						mayTotalPoints.Add(p3);
					}
				}
			}
		}
		/// <summary>
		/// Pair rule: a card keeps rotating while no target exists or the target is still among its
		/// possible points. The first card to reach its last stage with no target set fixes
		/// targetPoint, and card1 is handled before card2 in each stage.
		/// </summary>
		private void doPeepPair(AnimPeepCardData.cardData card,int stage){
			card.setAndCheckStage(stage);
			card.setMayPoint();
			if(card.canRotate()){
				if(targetPoint==-1){
					card.setRotate();	
				}else if(card.mayPoints.Contains(targetPoint)){
					card.setRotate();	
				}
			}
			if(card.isMaxStage()&&targetPoint==-1){
				targetPoint=card.point;
			}
		}
		/// <summary>
		/// Recomputes the combined totals after narrowing this card, so the rotate decision sees
		/// both cards' current state.
		/// </summary>
		private void doPeepCard(AnimPeepCardData.cardData card,int stage){
			card.setAndCheckStage(stage);
			card.setMayPoint();
			countMayTotalPoints();
			if(card.canRotate()){
				bool isRotate=false;
				isRotate=isContinuePeep();
				if(isRotate){
					card.setRotate();	
				}
			}
		}
		/// <summary>
		/// Returns true when any still-possible total is a target, except for some exact sets,
		/// which return false. For the player, totals {8, 9} stop, while {5, 8, 9} continue because
		/// 8 is a target. flag1 values other than 1 and 2 always give false.
		/// </summary>
		private bool isContinuePeep(){
			bool isRotate=false;
			if(flag1==1){//閒開始
				if(mayTotalPoints.Count==2&&mayTotalPoints.Contains(6)&&mayTotalPoints.Contains(7)){
					isRotate=false;
				}else if(mayTotalPoints.Count==2&&mayTotalPoints.Contains(8)&&mayTotalPoints.Contains(9)){
					isRotate=false;
				}else{
					for(int i=0;i<mayTotalPoints.Count;i++){
						if(targetTotalPoints.Contains(mayTotalPoints[i])){
							isRotate=true;
						}
					}
				}
			}else if(flag1==2){//莊開始
				// With the player on 5 or less, the same exceptions as the player side apply.
				if(playerTotalPoint<=5){//儘量和其他牌補齊點數(咪牌為分牌)
					if(mayTotalPoints.Count==2&&mayTotalPoints.Contains(6)&&mayTotalPoints.Contains(7)){
						isRotate=false;
					}else if(mayTotalPoints.Count==2&&mayTotalPoints.Contains(8)&&mayTotalPoints.Contains(9)){
						isRotate=false;
					}else{
						for(int i=0;i<mayTotalPoints.Count;i++){
							if(targetTotalPoints.Contains(mayTotalPoints[i])){
								isRotate=true;
							}
						}
					}
				}else if(playerTotalPoint==6){
					// With the player on 6, the sets {8, 9}, {7, 8} and {7, 8, 9} stop.
					if(mayTotalPoints.Count==2&&mayTotalPoints.Contains(8)&&mayTotalPoints.Contains(9)){
						isRotate=false;
					}else if(mayTotalPoints.Count==2&&mayTotalPoints.Contains(7)&&mayTotalPoints.Contains(8)){
						isRotate=false;
					}else if(mayTotalPoints.Count==3&&mayTotalPoints.Contains(7)&&mayTotalPoints.Contains(8)&&mayTotalPoints.Contains(9)){
						isRotate=false;
					}else{
						for(int i=0;i<mayTotalPoints.Count;i++){
							if(targetTotalPoints.Contains(mayTotalPoints[i])){
								isRotate=true;
							}
						}
					}
				}else if(playerTotalPoint==7){
					if(mayTotalPoints.Count==2&&mayTotalPoints.Contains(8)&&mayTotalPoints.Contains(9)){
						isRotate=false;
					}else{
						for(int i=0;i<mayTotalPoints.Count;i++){
							if(targetTotalPoints.Contains(mayTotalPoints[i])){
								isRotate=true;
							}
						}
					}
				}else if(playerTotalPoint==8||playerTotalPoint==9){
					// On 8 or 9 there are no exceptions: any remaining total in the target list
					// continues.
					for(int i=0;i<mayTotalPoints.Count;i++){
						if(targetTotalPoints.Contains(mayTotalPoints[i])){
							isRotate=true;
						}
					}
				}
			}
			return isRotate;
		}
		/// <summary>
		/// When only card2 has finished and card1 can no longer match the target, both cards get
		/// setShow(4) together. Otherwise each open card is shown with 0 once it reaches its last
		/// stage, or with 3 when it can no longer match.
		/// </summary>
		private void checkPairShow(){
			if(!card1.isMaxStage()&&card2.isMaxStage()){
				if(!card1.mayPoints.Contains(targetPoint)){
					card1.setShow(4);
					card2.setShow(4);
				}
			}else{
				if(!card1.show){
					if(card1.isMaxStage()){
						card1.setShow(0);
					}else if(!card1.mayPoints.Contains(targetPoint)){
						card1.setShow(3);
					}
				}
				if(!card2.show){
					if(card2.isMaxStage()){
						card2.setShow(0);
					}else if(!card2.mayPoints.Contains(targetPoint)){
						card2.setShow(3);
					}
				}
			}
		}
		/// <summary>
		/// Runs stages 1 to 4 for the pair rules, stopping early once both cards are shown.
		/// targetPoint is cleared first so an earlier run cannot carry over.
		/// </summary>
		private void doPeepPairStage(){
			this.targetPoint=-1;
			for(int i=1;i<5;i++){
				if(card1.show&&card2.show){
					break;
				}
				if(!card1.show){
					doPeepPair(card1,i);
				}
				if(!card2.show){
					doPeepPair(card2,i);
				}
				// checkPairShow compares against targetPoint, so it waits until one card has fixed
				// it.
				if(targetPoint!=-1){
					checkPairShow();
				}
			}
		}
		/// <summary>
		/// Public-side rules, stages 1 to 4; a card's stage is only advanced while it is not yet
		/// shown.
		/// </summary>
		private void doPeepPublicStage(){
			for(int i=1;i<5;i++){
				if(card1.show&&card2.show){
					break;
				}
				if(!card1.show){
					doPeepCard(card1,i);
				}
				if(!card2.show){
					doPeepCard(card2,i);
				}
				// After the first stage, a card whose point is above 10 is decided at once. It is
				// shown with 2 (card1) or 3 (card2) if the peep should go on; otherwise both cards
				// get 4.
				if(i==1){
					if(card1.point>10){
						if(isContinuePeep()){
							card1.setShow(2);
						}else{
							card1.setShow(4);
							card2.setShow(4);
						}
					}
					if(card2.point>10){
						if(isContinuePeep()){
							card2.setShow(3);
						}else{
							card1.setShow(4);
							card2.setShow(4);
						}
					}
				}
				// A card that has reached its last stage is shown with 0.
				if(!card1.show){
					if(card1.isMaxStage()){
						card1.setShow(0);
					}
				}
				if(!card2.show){
					if(card2.isMaxStage()){
						card2.setShow(0);
					}
				}
				// If the totals no longer call for peeping, each open card not at its last stage
				// is shown with 3.
				if(!card1.show||!card2.show){
					if(!isContinuePeep()){
						if(!card1.show){
							if(!card1.isMaxStage()){
								card1.setShow(3);
							}
						}
						if(!card2.show){
							if(!card2.isMaxStage()){
								card2.setShow(3);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Rules for mixed side types. Stage 1 narrows both cards. From stage 2 the cards are
		/// narrowed one at a time, and the stop test is repeated after each, so card2 is not
		/// narrowed once the totals already stop the peep.
		/// </summary>
		private void doPeepOtherStage(){
			for(int i=1;i<5;i++){
				if(card1.show&&card2.show){
					break;
				}
				if(i==1){
					if(!card1.show){
						doPeepCard(card1,i);
					}
					if(!card2.show){
						doPeepCard(card2,i);
					}
				}else{
					if(!card1.show){
						doPeepCard(card1,i);
					}
					if(!card1.show&&!card2.show){
						if(!isContinuePeep()){
							card1.setShow(4);
							card2.setShow(4);
						}
					}
					
					// Card1 at its last stage: its possible points and the totals are refreshed.
					// Both cards end with 4 if the peep should stop; otherwise card1 is shown with
					// 0.
					if(!card1.show){
						if(card1.isMaxStage()){
							card1.setMayPoint();
							countMayTotalPoints();
							if(!card1.show&&!card2.show&&!isContinuePeep()){
								card1.setShow(4);
								card2.setShow(4);
							}else{
								card1.setShow(0);
							}
						}
					}
					if(!card2.show){
						doPeepCard(card2,i);
					}
					if(!card1.show&&!card2.show){
						if(!isContinuePeep()){
							card1.setShow(4);
							card2.setShow(4);
						}
					}
					if(!card2.show){
						if(card2.isMaxStage()){
							card2.setMayPoint();
							countMayTotalPoints();
							if(!card1.show&&!card2.show&&!isContinuePeep()){
								card1.setShow(4);
								card2.setShow(4);
							}else{
								card2.setShow(0);
							}
						}
					}
				}
				// Same closing checks as the public rules. Any card now at its last stage is also
				// shown with 0 after its points and the totals are refreshed.
				if(!card1.show||!card2.show){
					if(!isContinuePeep()){
						if(!card1.show){
							if(!card1.isMaxStage()){
								card1.setShow(3);
							}
						}
						if(!card2.show){
							if(!card2.isMaxStage()){
								card2.setShow(3);
							}
						}
					}
					if(!card1.show&&card1.isMaxStage()){
						card1.setMayPoint();
						countMayTotalPoints();
						card1.setShow(0);
					}
					if(!card2.show){
						if(card2.isMaxStage()){
							card2.setMayPoint();
							countMayTotalPoints();
							card2.setShow(0);
						}
					}
				}
			}
		}
		/// <summary>
		/// Fade-in: both cards move together by 0.08 alpha per frame. When the next step would
		/// reach 1, the alpha is set to 1, the plan is built once and state 11 waits.
		/// </summary>
		private void do10(){
			if(peepCards[0].main.alpha+0.08f>=1){
				peepCards[0].main.alpha=1;
				if(flag1==1){
					peepPlayerFirstTwoCard();
				}else if(flag1==2){
					peepBankerFirstTwoCard();
				}
				int1=11;
				int2=0;
			}else{
				peepCards[0].main.alpha+=0.08f;
			}
			peepCards[1].main.alpha=peepCards[0].main.alpha;
		}	
		/// <summary>
		/// Records 21 to 32 get a random flipFlag of 1 or 2 before the result is set, because
		/// integer Random.Range excludes 3. Other records are set unchanged.
		/// </summary>
		private void setCardResult(int cardIndex,int peepCardIndex){
			if(GameCenter.instance.gamePanel.getCardRecord(cardIndex)>=21&&GameCenter.instance.gamePanel.getCardRecord(cardIndex)<=32){
				peepCards[peepCardIndex].flipFlag=UnityEngine.Random.Range(1,3);
				peepCards[peepCardIndex].setResult(GameCenter.instance.gamePanel.getCardRecord(cardIndex),cardIndex);
			}else{
				peepCards[peepCardIndex].setResult(GameCenter.instance.gamePanel.getCardRecord(cardIndex),cardIndex);
			}
		}
		/// <summary>
		/// Holds 20 frames after the fade-in, then lets checkFlow pick the first step.
		/// </summary>
		private void do11(){
			int2++;
			if(int2==20){
				checkFlow();
			}
		}
		/// <summary>
		/// Swaps the two cards' places: false moves card 1 to the front, and true moves card 0
		/// back. Each of the first frames covers a third of the remaining distance.
		/// </summary>
		private void exchangeCard(bool exchangeBack){
			float x=peepCards[0].curPos.x;
			float y=peepCards[0].curPos.y;
			// Example: a card at x 0 heading to x 90 goes to 30, then 50, then about 63, easing
			// in.
			peepCards[0].curPos=new Vector3(x+(peepCards[exchangeBack?0:1].startPos.x-x)/3,y+(peepCards[exchangeBack?0:1].startPos.y-y)/3,1);
			x=peepCards[1].curPos.x;
			y=peepCards[1].curPos.y;
			peepCards[1].curPos=new Vector3(x+(peepCards[exchangeBack?1:0].startPos.x-x)/3,y+(peepCards[exchangeBack?1:0].startPos.y-y)/3,1);
			// Scale changes by 0.05 per frame until the snap to 1.1 and 0.55.
			peepCards[0].scale+=exchangeBack?0.05f:-0.05f;
			peepCards[1].scale+=exchangeBack?-0.05f:0.05f;
			int2++;
			// From frame 10 the positions and scales are held at their end values. Frame 30 hands
			// control on, so a swap lasts 30 frames.
			if(int2>=10){
				peepCards[0].curPos=peepCards[exchangeBack?0:1].startPos;
				peepCards[1].curPos=peepCards[exchangeBack?1:0].startPos;
				peepCards[0].scale=exchangeBack?1.1f:0.55f;
				peepCards[1].scale=exchangeBack?0.55f:1.1f;
				// Setting flag before checkFlow makes the card just moved to the front the one
				// checkFlow reads.
				if(int2==30){
					flag=exchangeBack?1:2;
					checkFlow();
				}
			}
		}
		
		/// <summary>
		/// Squeezes the card one frame forward every flowSpeed frames. With flowSpeed 3, going from
		/// frame 2 to a target frame 5 takes 9 frames.
		/// </summary>
		private void peep(bool isLeft){
			int2++;
			if(int2%GameCenter.instance.gamePanel.flowSpeed==0){
				// The sound plays on the step from frame 5 to frame 6.
				if(peepCards[isLeft?0:1].mainFlag==5){
					GameCenter.instance.playOnceSound("card_c_1");
				}
				peepCards[isLeft?0:1].mainFlag++;
				peepCards[isLeft?0:1].setFrame(peepCards[isLeft?0:1].mainFlag);
				// Stops when the frame equals the head of scenarioIndex. The public-card overlay
				// is enabled only when its alpha is already 1.
				if(peepCards[isLeft?0:1].mainFlag==peepCards[isLeft?0:1].scenarioIndex[0]){
					if(peepCards[isLeft?0:1].publicCard.alpha==1){
						peepCards[isLeft?0:1].publicCard.enabled=true;
					}
					int1=isLeft?41:51;
					int2=0;
				}
			}
		}
		/// <summary>
		/// After 45 frames the reached entry is removed, and the new heads of the lists pick the
		/// next state.
		/// </summary>
		private void delay(bool isLeft){
			int2++;
			if(int2==45){
				peepCards[isLeft?0:1].scenarioIndex.RemoveAt(0);
				if(peepCards[isLeft?0:1].scenarioIndex.Count==0){
					int2=0;
					int1=isLeft?300:400;
				}else{
					// If both cards are left with only the entry 99, both are cleared and faded
					// together in state 700.
					if(peepCards[0].scenarioIndex.Count==1){
						if(peepCards[0].scenarioIndex[0]==99){//閒左右兩張牌尚未翻開
							if(peepCards[1].scenarioIndex.Count==1){
								if(peepCards[1].scenarioIndex[0]==99){
									peepCards[0].scenarioIndex.RemoveAt(0);
									peepCards[1].scenarioIndex.RemoveAt(0);
									int1=700;
									int2=0;
									return;
								}
							}
						}
					}
					// If this card's only entry is 98, it is cleared and this card fades out.
					if(peepCards[isLeft?0:1].scenarioIndex.Count==1){
						if(peepCards[isLeft?0:1].scenarioIndex[0]==98){//單張右牌 且 先蓋牌
							peepCards[isLeft?0:1].scenarioIndex.RemoveAt(0);
							int1=isLeft?300:400;
							int2=0;
							return;
						}
					}
					// If the other card's only entry is 97, it is cleared and that card fades
					// through fadeOut2, which returns through checkFlow.
					if(peepCards[isLeft?1:0].scenarioIndex.Count==1){
						if(peepCards[isLeft?1:0].scenarioIndex[0]==97){//單張左 且 先蓋牌
							peepCards[isLeft?1:0].scenarioIndex.RemoveAt(0);
							int1=isLeft?600:500;
							int2=0;
							return;
						}
					}
					// A head of 100 on this card goes through checkFlow to the rotate states.
					// Otherwise the cards swap while the other card still has entries.
					if(peepCards[isLeft?0:1].scenarioIndex[0]==100){
						checkFlow();
					}else if(peepCards[isLeft?1:0].scenarioIndex.Count>0){
						GameCenter.instance.playOnceSound("card_e");
						int1=isLeft?20:30;
						int2=0;
					}else{
						checkFlow();
					}
				}
			}
		}

		/// <summary>
		/// Unsqueezes both cards a frame at a time, hiding the public overlay when a card reaches
		/// frame 8 with it fully opaque. Once both reach frame 1 they are deactivated, and state 70
		/// fades the rest.
		/// </summary>
		private void coverCard(){
			for(int i=0;i<2;i++){
				if(peepCards[i].mainFlag>1){
					peepCards[i].mainFlag--;
				}
				if(peepCards[i].publicCard.alpha==1&&peepCards[i].mainFlag==8){
					peepCards[i].publicCard.alpha=0;
					peepCards[i].publicCard.enabled=false;
				}
				peepCards[i].setFrame(peepCards[i].mainFlag);
			}
			if(peepCards[0].mainFlag==1&&peepCards[1].mainFlag==1){
				int1=70;
				int2=0;
				peepCards[0].gameObject.SetActive(false);
				peepCards[1].gameObject.SetActive(false);
			}
		}	
		/// <summary>
		/// Fades card 0's alpha and copies it to card 1. At the end the cards stop, the component
		/// stops and the flow control moves to ePeepResult.
		/// </summary>
		private void hide(){
			if(peepCards[0].main.alpha-0.08f<=0.6f){
				peepCards[0].main.alpha=0;
				int1=0;
				int2=0;
				peepCards[0].stop();
				peepCards[1].stop();
				Stop();
				GameCenter.instance.flowControl.Play((int)FlowControl.enumMode.ePeepResult);
			}else{
				peepCards[0].main.alpha-=0.08f;
			}
			peepCards[1].main.alpha=peepCards[0].main.alpha;
		}
		/// <summary>
		/// Unsqueezes the card to frame 1, then hides it and shows frame 1 of the rotate sprite;
		/// state 111 or 121 plays the rest.
		/// </summary>
		private void coverBeforeRotate(bool isLeft){
			if(peepCards[isLeft?0:1].mainFlag>1){
				peepCards[isLeft?0:1].mainFlag--;
			}
			peepCards[isLeft?0:1].setFrame(peepCards[isLeft?0:1].mainFlag);
			if(peepCards[isLeft?0:1].mainFlag==1){
				rotateCardFlag=1;
				rotateCard.spriteName="a_002"+rotateCardFlag.ToString();
				rotateCard.enabled=true;
				GameCenter.instance.playOnceSound("card_d");
				peepCards[isLeft?0:1].gameObject.SetActive(false);
				int1=isLeft?111:121;
				int2=0;
			}
		}
		/// <summary>
		/// Advances the rotate sprite one frame per frame. At frame 9 the card returns, and its
		/// result is set under a toggled flipFlag (1 becomes 2, anything else 1), which is reset to
		/// 0 afterwards.
		/// </summary>
		private void rotate(bool isLeft){
			rotateCardFlag++;
			rotateCard.spriteName="a_002"+rotateCardFlag.ToString();
			if(rotateCardFlag==9){
				rotateCard.enabled=false;
				peepCards[isLeft?0:1].gameObject.SetActive(true);
				if(flag1==1){
					peepCards[isLeft?0:1].flipFlag=(peepCards[isLeft?0:1].flipFlag==1)?2:1;
					peepCards[isLeft?0:1].setResult(GameCenter.instance.gamePanel.getCardRecord(isLeft?3:4),isLeft?0:1);
					peepCards[isLeft?0:1].flipFlag=0;
				}else if(flag1==2){
					peepCards[isLeft?0:1].flipFlag=(peepCards[isLeft?0:1].flipFlag==1)?2:1;
					peepCards[isLeft?0:1].setResult(GameCenter.instance.gamePanel.getCardRecord(isLeft?0:1),isLeft?0:1);
					peepCards[isLeft?0:1].flipFlag=0;
				}
				// Removes the rotate entry at the head of the list before checkFlow reads it
				// again.
				peepCards[isLeft?0:1].scenarioIndex.RemoveAt(0);
				checkFlow();
			}
		}

		/// <summary>
		/// Fades the single card by 0.08 per frame and sets it to 0 once the next step would be 0.6
		/// or less. The dealer then flips the matching table card.
		/// </summary>
		private void fadeOut(bool isLeft){
			if(peepCards[isLeft?0:1].main.alpha-0.08f<=0.6f){
				peepCards[isLeft?0:1].main.alpha=0;
				peepCards[isLeft?0:1].hideAll();
				GameCenter.instance.gamePanel.dealer.directFlip(isLeft?0:1);
				int2=0;
				int1=isLeft?301:401;
			}else{
				peepCards[isLeft?0:1].main.alpha-=0.08f;
			}
		}
		/// <summary>
		/// Same fade as fadeOut, but it continues to staySomeTime2, which only waits and calls
		/// checkFlow.
		/// </summary>
		private void fadeOut2(bool isLeft){
			if(peepCards[isLeft?0:1].main.alpha-0.08f<=0.6f){
				peepCards[isLeft?0:1].main.alpha=0;
				peepCards[isLeft?0:1].hideAll();
				GameCenter.instance.gamePanel.dealer.directFlip(isLeft?0:1);
				int2=0;
				int1=isLeft?501:601;
			}else{
				peepCards[isLeft?0:1].main.alpha-=0.08f;
			}
		}

		/// <summary>
		/// Fades both cards together, calls the dealer's directFlip with 2, then covers both cards
		/// through state 60.
		/// </summary>
		private void fadeOutAll(){
			if(peepCards[0].main.alpha-0.08f<=0.6f){
				peepCards[0].main.alpha=0;
				peepCards[0].hideAll();
				peepCards[1].main.alpha=0;
				peepCards[1].hideAll();
				GameCenter.instance.gamePanel.dealer.directFlip(2);
				int1=60;
				int2=0;
			}else{
				peepCards[0].main.alpha-=0.08f;
			}
			peepCards[1].main.alpha=peepCards[0].main.alpha;
		}

		/// <summary>
		/// If the other card still has entries, waits 45 frames, then swaps the cards, or fades the
		/// other card at once if its only entry is 96. With no entries left, checkFlow decides
		/// immediately.
		/// </summary>
		private void staySomeTime(bool isLeft){
			if(peepCards[isLeft?1:0].scenarioIndex.Count>0){
				int2++;
				if(int2==45){
					GameCenter.instance.playOnceSound("card_e");
					if(peepCards[isLeft?1:0].scenarioIndex.Count==1){
						if(peepCards[isLeft?1:0].scenarioIndex[0]==96){//單張右牌 且 要再翻牌
							peepCards[isLeft?1:0].scenarioIndex.RemoveAt(0);
							int1=isLeft?400:300;
							int2=0;
							return;
						}
					}
					int1=isLeft?20:30;
					int2=0;
				}
			}else{
				checkFlow();
			}
		}
		private void staySomeTime2(bool isLeft){
			int2++;
			if(int2==45){
				checkFlow();
			}
		}
		
		private void checkFlow(){
			// Picks the next step for the front card: 100 means rotate, any other value means
			// squeeze. Once the front card is finished, control swaps to the other card. When
			// neither card has steps left, both are covered. If the other card's next entry is
			// 100, the cards are swapped so the rotate runs with that card in front.
			if(peepCards[flag==1?0:1].scenarioIndex.Count>0){
				if(peepCards[flag==1?0:1].scenarioIndex[0]==100){
					int1=flag==1?110:120;//穿場
					int2=0;
				}else{
					int1=flag==1?40:50;
					int2=0;
				}
			}else{
				// The front card is done. Either head value leads to the same swap: 20 when card 0
				// is in front, 30 when card 1 is. exchangeCard then sets flag and calls checkFlow,
				// so the other card's entries are read as the front card's.
				if(peepCards[flag==1?1:0].scenarioIndex.Count>0){
					if(peepCards[flag==1?1:0].scenarioIndex[0]==100){
						GameCenter.instance.playOnceSound("card_e");
						int1=flag==1?20:30;
						int2=0;
					}else{
						GameCenter.instance.playOnceSound("card_e");
						int1=flag==1?20:30;
						int2=0;
					}
				}else{
					// Neither card has entries, so both are covered in state 60.
					int1=60;
					int2=0;
				}
			}
		}
	}
}
