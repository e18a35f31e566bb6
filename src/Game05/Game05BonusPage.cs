/*
 * Runs a bonus round of up to five duels between two characters, using battleResult values that
 * are filled in outside this class. Init caches the child objects and hides the page. StartBonus
 * plays the dragon animation, then enables the movement buttons and, after five idle seconds,
 * picks a movement by itself. A button click or that automatic pick starts BonusScenario, which
 * reads battleResult for the current part. A positive value wins: it pays a multiplier or plays
 * the card animation, then moves to the next part or, after the fifth part, pays the final bonus.
 * Any other value loses and ends the round, and both endings finish with BonusReset.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Game05
{
	public class Game05BonusPage : MonoBehaviour 
	{
		public Sprite liuBounsSprite;
		public Sprite xiangBounsSprite;
		/// <summary>
		/// Indexed by movement minus one in ChangeLiuBouns, which is called with values up to 7, so
		/// this array needs at least seven entries.
		/// </summary>
		public Texture2D[] liuBouns1Texture;
		/// <summary>
		/// Indexed by movement minus one in ChangeXiangBouns, which is called with values up to 5,
		/// so this array needs at least five entries.
		/// </summary>
		public Texture2D[] xiangBouns1Texture;

		private Transform personAni;
		private Transform xiangBouns;
		private Transform liuBouns;
		private CharacterAni2DSprite xiangCharacterAni;
		private CharacterAni2DSprite liuCharacterAni;
		private Transform textAni;
		private Transform bonusPart;
		private MovementButtonManager movementButton;
		

		private UI2DSprite xiangBouns0;
		private UI2DSprite liuBouns0;
		private UITexture xiangBouns1;
		private UITexture liuBouns1;
		private Animation XiangBounsAni;
		private Animation LiuBouns1Ani;
		private ParticleSystem xiangHit;
		private DragonAni dragonAni; 
		private BonusRate bonusRate;
		private Transform movementAniObj;
		private MovementTxtAni movement1;
		private MovementTxtAni movement2;
		private BlowUpText youWinText;
		private BlowUpText gameOverText;
		private UILabel txtBonus;
		private UIWidget bonusNumAni;
		private BonusMoney pKBonus;
		private ShowScore bonusNum;

		private Transform cardAni;
		private Transform cardEffect;
		private ParticleSystem sparkle1;
		private ParticleSystem sparkle2;
		private bool isCardAniPlay = false;
		[HideInInspector] public CardAni cardAniF;
		[HideInInspector] public CardAni cardAniB;

		
		/// <summary>
		/// Set when BonusScenario starts, so a DragonAniPlay that is still waiting will not start a
		/// second scenario.
		/// </summary>
		private bool isDuel;//是否在打架中
		/// <summary>
		/// Bumped by every DragonAniPlay run and by every BonusScenario. A waiting DragonAniPlay
		/// only makes its automatic pick if its captured value is still current.
		/// </summary>
		private int dragonAniSerial;
		/// <summary>
		/// Movement 1..6 from a click or the automatic pick; MovementButtonConcentrate passes it to
		/// the button manager.
		/// </summary>
		private int triggerButtonIndex;

		/// <summary>
		/// Player poses: 0 is idle with the animated sprite, 1 is the pose after a loss, 2 and 3
		/// are losing poses, and 4 and 5 are hit poses on a win.
		/// </summary>
		private List<Vector2> xiangBounsPos = new List<Vector2> ()
		{
			new Vector2 (-299.5f, 50f),
			new Vector2 (-619.5f, 47f),
			new Vector2 (-534.5f, 41f),
			new Vector2 (-605f, 51f),
			new Vector2 (-539f, 26.5f),
			new Vector2 (-558.5f, 47f)
		};

		/// <summary>
		/// Opponent poses: 0 is idle, 1..6 match the chosen movement, and 7 is used after the
		/// player loses.
		/// </summary>
		private List<Vector2> liuBounsPos = new List<Vector2> () 
		{
			new Vector2(204f, 25f),
			new Vector2(16f, 24.5f),
			new Vector2(40.5f, 38f),
			new Vector2(75f, 34f),
			new Vector2(46f, 54.5f),
			new Vector2(10f, 40f),
			new Vector2(82f, 16f),
			new Vector2(-15f, 43.5f)
		};
		
		/// <summary>
		/// Reused for each pose change; only x and y are overwritten, so z stays 0.
		/// </summary>
		private Vector3 currentLiuBounsPos = Vector3.zero;
		private Vector3 currentXiangBounsPos = Vector3.zero;

		public int movementNum = 6;

		/// <summary>
		/// Entry i is the child "part{i+2}", so these cover parts 2..5 and each is shown when
		/// partIndex reaches that part.
		/// </summary>
		private UIWidget[] partNum = new UIWidget[4];
		/// <summary>
		/// Entry i is "part{i+1}/fire"; it is switched on after the duel of that part is won.
		/// </summary>
		private GameObject[] bonusFire = new GameObject[5];
		
		

		/// <summary>
		/// One-based number of the current duel, 1..5 while playing; it becomes 6 after the fifth
		/// win, which starts the payout.
		/// </summary>
		private int partIndex = 1;

		/// <summary>
		/// Outcome for each part: 0 or below loses, 1..20 is a multiplier, and 21 or 22 plays the
		/// card animation. BonusReset clears it to zeros.
		/// </summary>
		public int[] battleResult = new int[5];

		/// <summary>
		/// Looks children up by fixed hierarchy paths, so renaming one in the scene makes Init
		/// throw. It must run before any other method here, and it leaves the page inactive.
		/// </summary>
		public void Init()
		{
			personAni = transform.Find ("PersonAni");
			xiangBouns = personAni.transform.Find ("XiangBouns");
			liuBouns = personAni.transform.Find ("LiuBouns");

			textAni = transform.Find ("TextAni");
			
			movementButton = transform.Find ("Button").GetComponent<MovementButtonManager> ();
			movementButton.Init ();

			xiangCharacterAni = xiangBouns.GetComponent<CharacterAni2DSprite> ();
			liuCharacterAni = liuBouns.GetComponent<CharacterAni2DSprite> ();

			xiangBouns0 = xiangBouns.transform.Find ("XiangBouns0").GetComponent<UI2DSprite> ();
			liuBouns0 = liuBouns.transform.Find ("LiuBouns0").GetComponent<UI2DSprite> ();

			xiangBouns1 = xiangBouns.transform.Find ("XiangBouns1").GetComponent<UITexture> ();
			liuBouns1 = liuBouns.transform.Find ("LiuBouns1").GetComponent<UITexture> ();

			LiuBouns1Ani = liuBouns1.GetComponent<Animation>();
			XiangBounsAni = xiangBouns.GetComponent<Animation> ();
			xiangHit = xiangBouns.Find ("hit/circle").GetComponent<ParticleSystem> ();
			xiangHit.gameObject.SetActive (false);

			txtBonus = transform.Find("Label/txtBonus").GetComponent<UILabel> ();

			dragonAni = textAni.transform.Find ("DragonAni").GetComponent<DragonAni> ();
			bonusRate = textAni.transform.Find ("BonusRate").GetComponent<BonusRate> ();

			movementAniObj = textAni.transform.Find ("MovementTxt");
			movement1 = movementAniObj.transform.Find ("Movement1").GetComponent<MovementTxtAni> ();
			movement2 = movementAniObj.transform.Find ("Movement2").GetComponent<MovementTxtAni> ();

			youWinText = textAni.transform.Find ("YouWin").GetComponent<BlowUpText> ();
			gameOverText = textAni.transform.Find ("GameOver").GetComponent<BlowUpText> ();

			bonusNumAni = this.gameObject.transform.Find ("BonusNumAni").GetComponent<UIWidget> ();
			bonusNum = bonusNumAni.transform.Find ("BonusNum").GetComponent<ShowScore> ();
			pKBonus = bonusNumAni.transform.Find ("PKBonus").GetComponent<BonusMoney>();
			pKBonus.Init();

			cardAni = transform.Find("CardAni");
			cardEffect = cardAni.Find("CardEffect");
			cardAniF = cardAni.Find("cardF").GetComponent<CardAni>();
			cardAniF.Init();
			cardAniB = cardAni.Find("cardB").GetComponent<CardAni>();
			cardAniB.Init();
			sparkle1 = cardEffect.Find("sparkle1").GetComponent<ParticleSystem>();
			sparkle2 = cardEffect.Find("sparkle2").GetComponent<ParticleSystem>();
			cardEffect.gameObject.SetActive(false);


			bonusPart = transform.Find ("BonusPart");
			// part2..part5 go into partNum[0..3]; the next loop takes the fire from part1..part5.
			for (int i = 0; i < 4; i++)
			{
				partNum[i] = bonusPart.transform.Find (string.Format ("part{0}", i + 2)).GetComponent<UIWidget>();
			}
			for (int i = 0; i < 5; i++) 
			{
				Transform trans = bonusPart.transform.Find (string.Format ("part{0}", i + 1));
				bonusFire[i] = trans.Find ("fire").gameObject;
				bonusFire[i].SetActive (false);
			}

			dragonAni.Init ();
			bonusRate.Init ();
			xiangCharacterAni.Init (xiangBouns0.gameObject);
			liuCharacterAni.Init (liuBouns0.gameObject);
			// Disabling goes straight to the button manager; enabling would play the spread-out
			// animation instead.
			SetButtonEnabled (false);
			this.gameObject.SetActive (false);
			
		}

		/// <summary>
		/// Starts both idle sprite animations with the same argument that the pose-0 branches use.
		/// </summary>
		public void CharacterAniFirstPlay()
		{
			xiangCharacterAni.SpriteAniPlay (false);
			liuCharacterAni.SpriteAniPlay (false);
		}

		public void StartBonus()
		{
			// Runs on CoroutineMgr rather than on this component, so deactivating this page does
			// not stop the coroutine.
			Coroutine coroutine = CoroutineMgr.GetInstance.StartCoroutine (DragonAniPlay ());
		}

		public void BonusFirePlay(int index, bool show)
		{
			bonusFire[index].SetActive (show);
		}

		/// <summary>
		/// 飛龍播動畫後5秒，會再啟動自動按鈕
		/// </summary>
		IEnumerator DragonAniPlay()
		{
			// Capturing the serial lets a later click or dragon run cancel this coroutine's
			// pending automatic pick.
			int serial = ++dragonAniSerial;
			SoundManager.GetInstance.PlayOnce (12);
			dragonAni.AniPlay (partIndex);
			while (dragonAni.isAnimationPlay)
			{
				yield return new WaitForSeconds (0.1f);
			}
			SetButtonEnabled (true);
			yield return new WaitForSeconds (5f);
			// For example, if the player clicks during the five seconds, BonusScenario has set
			// isDuel and bumped the serial, so no second scenario starts.
			if (isDuel == false && serial == dragonAniSerial)
			{
				// Range with ints excludes the maximum, so this gives 1..6, the same range as the
				// buttons.
				triggerButtonIndex = UnityEngine.Random.Range (1, 7);
				
				Coroutine coroutine = CoroutineMgr.GetInstance.StartCoroutine (BonusScenario (triggerButtonIndex));
			}

		}

		/// <summary>
		/// btnMovement0..5 map to movements 1..6; any other name does nothing.
		/// </summary>
		public void OnMovementButtonClick(GameObject _btnObj)
		{
			switch (_btnObj.name) 
			{
				case "btnMovement0":
				triggerButtonIndex = 1;
				Coroutine coroutine = CoroutineMgr.GetInstance.StartCoroutine (BonusScenario (1));
				break;
				case "btnMovement1":
				triggerButtonIndex = 2;
				Coroutine coroutine1 = CoroutineMgr.GetInstance.StartCoroutine (BonusScenario (2));
				break;
				case "btnMovement2":
				triggerButtonIndex = 3;
				Coroutine coroutine2 = CoroutineMgr.GetInstance.StartCoroutine (BonusScenario (3));
				break;
				case "btnMovement3":
				triggerButtonIndex = 4;
				Coroutine coroutine3 = CoroutineMgr.GetInstance.StartCoroutine (BonusScenario (4));
				break;
				case "btnMovement4":
				triggerButtonIndex = 5;
				Coroutine coroutine4 = CoroutineMgr.GetInstance.StartCoroutine (BonusScenario (5));
				break;
				case "btnMovement5":
				triggerButtonIndex = 6;
				Coroutine coroutine5 = CoroutineMgr.GetInstance.StartCoroutine (BonusScenario (6));
				break;
			}
			
		}

		public void SetSwordBonusLabel(string SwordBonus)
		{
			txtBonus.text = SwordBonus;
		}

		private void SetButtonEnabled(bool isEnabled)
		{
			if (isEnabled)
			{
				MovementButtonSpreadOut ();
			}
			else
			{
				movementButton.SetButtonEnabled (isEnabled);
			}
		}

		private void MovementButtonSpreadOut()
		{
			movementButton.Ani1Play ();
		}

		private void MovementButtonConcentrate()
		{
			movementButton.Ani3Play (triggerButtonIndex);
		}

		/// <summary>
		/// Plays one duel for movementIndex 1..6, then either continues to the next part, pays the
		/// final bonus, or ends the round on a loss.
		/// </summary>
		IEnumerator BonusScenario(int movementIndex)
		{
			isDuel = true;
			// Invalidates any DragonAniPlay still counting down to its automatic pick.
			dragonAniSerial++;
			movementButton.Reset ();
			SetButtonEnabled (false);
			MovementButtonConcentrate ();
			SoundManager.GetInstance.PlayOnce (3);
			movement1.SetSprite (movementIndex);
			movement2.SetSprite (movementIndex);
			movement2.Ani1Play (true);
			// Small delay so the second text animation starts just after the first.
			yield return new WaitForSeconds (0.08f);

			movement1.Ani1Play (false);
			while (movement1.isAnimationPlay)
			{
				yield return new WaitForSeconds (0.1f);
			}
			yield return new WaitForSeconds (0.35f);

			int randomNum;

			// Range(0, 2) gives 0 or 1, which picks one of two sounds at random.
			randomNum = UnityEngine.Random.Range (0, 2);
			if (randomNum == 0)
			{
				SoundManager.GetInstance.PlayOnce (14);
			}
			else
			{
				SoundManager.GetInstance.PlayOnce (15);
			}
			ChangeLiuBouns (movementIndex);
			movement2.Ani3Play ();
			// The partIndex <= 5 check keeps the array index in range; a positive result is a win.
			if (partIndex <= 5 && battleResult[partIndex - 1] > 0)
			{	
				SoundManager.GetInstance.PlayOnce (16);
				// Random pose 4 or 5, which also starts the hit particle and the hit_preview clip.
				ChangeXiangBouns (UnityEngine.Random.Range (4, 6));
				while (movement2.isAnimationPlay)
				{
					yield return new WaitForSeconds (0.1f);
				}
				yield return new WaitForSeconds (0.5f);
				movement1.Reset ();
				movement2.Reset ();
				SoundManager.GetInstance.PlayOnce (25);
				youWinText.Ani1Play ();
				yield return new WaitForSeconds (0.5f);
				while (youWinText.isAnimationPlay)
				{
					yield return new WaitForSeconds (0.1f);
				}
				// Lights the fire of the part that was just won, index partIndex - 1.
				BonusFirePlay (partIndex - 1, true);
				youWinText.Ani2Play ();
				
				//對xx倍
				if (battleResult[partIndex - 1] >= 1 && battleResult[partIndex - 1] <= 20)
				{
					// Multiplier results 1..20 add singleLineBet * 9 * result; for example a bet
					// of 10 with result 3 adds 270.
					SoundManager.GetInstance.PlayOnce (0);
					bonusRate.Ani1Play (battleResult[partIndex - 1]);
					while (bonusRate.isAnimationPlay)
					{
						yield return new WaitForSeconds (0.1f);
					}
				
					Game05Main.GetInstance.AddTotalScore (Game05Main.GetInstance.singleLineBet * 9L * battleResult[partIndex - 1]);
				}
				//進牌屋抽牌
				else if (battleResult[partIndex - 1] == 21 )
				{
					SoundManager.GetInstance.PlayOnce (0);
					// Cleared only by CardAniStop, which is called from outside, so this loop
					// waits until that call arrives.
					isCardAniPlay = true;
					CardAniPlay(21);
					while(isCardAniPlay)
					{
						yield return new WaitForSeconds (0.1f);
					}
					// Once the card animation has been stopped, a one-byte message is sent over
					// the game network; result 22 sends the same message below.
					var s1 = new byte[1]{30};
					var ok = GameNetworkMgr.Current.Transmit( s1 );
				}
				else if (battleResult[partIndex - 1] == 22 )
				{
					SoundManager.GetInstance.PlayOnce (0);
					isCardAniPlay = true;
					CardAniPlay(22);
					while(isCardAniPlay)
					{
						yield return new WaitForSeconds (0.1f);
					}
					var s1 = new byte[1]{30};
					GameNetworkMgr.Current.Transmit( s1 );
				}
				
				// Results above 22 skip all three branches above but still reach this wait and the
				// advance to the next part.
				while (youWinText.isAnimationPlay)
				{
					yield return new WaitForSeconds (0.1f);
				}
				youWinText.Reset ();

				yield return new WaitForSeconds (0.3f);

				xiangHit.gameObject.SetActive (false);
				// A win moves to the next part; the parts 2..5 branch runs another duel, and
				// reaching 6 pays the final bonus.
				partIndex++;
				if (partIndex > 0 && partIndex <= 5)
				{
					ChangeXiangBouns (0);
					ChangeLiuBouns (0);
					// partIndex 2 shows partNum[0], which is the "part2" widget.
					partNum[partIndex - 2].alpha = 1;
					// The new DragonAniPlay bumps the serial. isDuel is cleared only after the
					// dragon finishes, so the new coroutine's automatic pick works after its own
					// five-second wait.
					CoroutineMgr.GetInstance.StartCoroutine (DragonAniPlay ());
					while (dragonAni.isAnimationPlay)
					{
						yield return new WaitForSeconds (0.1f);
					}
					isDuel = false;
				}
				else
				{
					// Reached after the fifth win, when partIndex is 6.
					bonusNumAni.alpha = 1;
					yield return new WaitForSeconds (0.1f);

					//獎勵分數結算
					Game05Root.GetInstance.BackSoundStop ();
					SoundManager.GetInstance.PlayOnce (2);
					pKBonus.Ani1Play ();
					// The same small bonus value is shown in the label and the counter, then added
					// to the total score after the bonus animation finishes.
					int smallBonus = Game05Main.GetInstance.GetSmallBonus ();
					txtBonus.text = smallBonus.ToString ();
					Game05Main.GetInstance.SetSwordBonusLabel ();
					bonusNum.SetScore (smallBonus);
					while (pKBonus.isAnimationPlay)
					{
						yield return new WaitForSeconds (0.1f);
					}
					
					yield return new WaitForSeconds (1f);
					Game05Main.GetInstance.AddTotalScore (smallBonus);
					yield return new WaitForSeconds (1.5f);
					pKBonus.EffectStop ();
					yield return new WaitForSeconds (2f);
					
					// The page changes first; BonusReset then clears the state and calls Stage10.
					Game05Root.GetInstance.ChangePage (0);
					BonusReset ();
				}
			}//if end
			else
			{
				// Loss branch: random pose 2 or 3 plays the XiangBounsGameOver clip, and the loop
				// below waits for that clip to finish.
				ChangeXiangBouns (UnityEngine.Random.Range (2, 4));
				while (movement2.isAnimationPlay)
				{
					yield return new WaitForSeconds (0.1f);
				}
				movement1.Reset ();
				movement2.Reset ();
				while(XiangBounsAni.isPlaying)
				{
					yield return new WaitForSeconds (0.1f);
				}
				SoundManager.GetInstance.PlayOnce (17);
				// Final loss poses: the player switches to pose 1 and the opponent to pose 7, with
				// the opponent's texture animation played just after.
				ChangeXiangBouns (1);
				ChangeLiuBouns (7);
				yield return new WaitForSeconds (0.05f);
				LiuBouns1Ani.Play ();
				yield return new WaitForSeconds (0.5f);
				SoundManager.GetInstance.PlayOnce (13);
				gameOverText.Ani1Play ();
				while (gameOverText.isAnimationPlay)
				{
					yield return new WaitForSeconds (0.1f);
				}
				while (LiuBouns1Ani.isPlaying)
				{
					yield return new WaitForSeconds (0.1f);
				}
				
				yield return new WaitForSeconds (2f);
				
				Game05Root.GetInstance.ChangePage (0);
				gameOverText.Reset ();
				BonusReset ();
			}
		}
		/// <summary>
		/// 对方
		/// </summary>
		/// <param name="selectMovement">Select movement.</param>
		private void ChangeLiuBouns(int selectMovement)//改對手
		{
			// Pose 0 shows the animated sprite; any other pose hides it and shows
			// liuBouns1Texture[pose - 1]. Valid poses are 0..7 because of the list size.
			currentLiuBounsPos.x = liuBounsPos[selectMovement].x;
			currentLiuBounsPos.y = liuBounsPos[selectMovement].y;
			if (selectMovement == 0)
			{
				liuCharacterAni.SpriteAniPlay (false);
				liuBouns0.alpha = 1;
				liuBouns1.alpha = 0;
				liuBouns0.transform.localPosition = currentLiuBounsPos;
				liuBouns0.nextSprite = liuBounsSprite;
			}
			else
			{
				liuCharacterAni.SpriteAniStop ();
				liuBouns0.alpha = 0;
				liuBouns1.alpha = 1;
				liuBouns1.transform.localPosition = currentLiuBounsPos;
				liuBouns1.mainTexture = liuBouns1Texture[selectMovement - 1];
			}
		}
		/// <summary>
		/// 自己
		/// </summary>
		/// <param name="selectMovement">Select movement.</param>
		private void ChangeXiangBouns(int selectMovement)//改自己
		{
			// Valid poses are 0..5 because of the list size; texture poses use
			// xiangBouns1Texture[pose - 1].
			currentXiangBounsPos.x = xiangBounsPos[selectMovement].x;
			currentXiangBounsPos.y = xiangBounsPos[selectMovement].y;
			if (selectMovement == 0)
			{
				xiangCharacterAni.SpriteAniPlay (false);
				xiangBouns0.alpha = 1;
				xiangBouns1.alpha = 0;
				xiangBouns0.transform.localPosition = currentXiangBounsPos;
				xiangBouns0.nextSprite = xiangBounsSprite;
			}
			else
			{
				xiangCharacterAni.SpriteAniStop ();
				xiangBouns0.alpha = 0;
				xiangBouns1.alpha = 1;
				xiangBouns1.transform.localPosition = currentXiangBounsPos;
				xiangBouns1.mainTexture = xiangBouns1Texture[selectMovement - 1];
			}

			// Hit poses turn on the hit particle, which is hidden again when the next part starts.
			if (selectMovement == 4 || selectMovement == 5)
			{
				xiangHit.gameObject.SetActive (true);
				bool isPlay = XiangBounsAni.Play ("hit_preview");
				xiangHit.Play ();
			}
			if (selectMovement == 2 || selectMovement == 3)
			{
				bool isPlay = XiangBounsAni.Play ("XiangBounsGameOver");
			}
		}

		/// <summary>
		/// Brings every part back to its starting state so the next bonus round begins at part 1,
		/// then hands control back through Stage10.
		/// </summary>
		private void BonusReset()//牌屋回合重置
		{
			isDuel = false;
			partIndex = 1;
			for (int i = 0; i < 5; i++)
			{
				battleResult[i] = 0;
				BonusFirePlay (i, false);
			}
			for (int i = 0; i < 4; i++)
			{
				partNum[i].alpha = 0;
			}
			pKBonus.Reset();
			bonusNum.Reset();
			ChangeLiuBouns(0);
			ChangeXiangBouns (0);
			Game05Main.GetInstance.Stage10 ();
		}

		/// <summary>
		/// Both card faces get the same number, 21 or 22, taken from battleResult.
		/// </summary>
		private void CardAniPlay(int cardNum)
		{
			cardAniF.Ani1Play(cardNum);
			cardAniB.Ani1Play(cardNum);
			cardEffect.gameObject.SetActive(true);
			sparkle1.Play();
			sparkle2.Play();
		}	

		/// <summary>
		/// Public so that outside code can end the card display; clearing isCardAniPlay releases
		/// the wait in BonusScenario. Only the front card gets Ani3Stop before both cards are
		/// reset.
		/// </summary>
		public void CardAniStop()
		{
			cardAniF.Ani3Stop();
			cardAniF.Reset();
			cardAniB.Reset();
			cardEffect.gameObject.SetActive(false);
			sparkle1.Stop();
			sparkle2.Stop();
			isCardAniPlay = false;
		}
	}
}
