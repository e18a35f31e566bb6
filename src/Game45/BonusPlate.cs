/*
 * Drives a two-pin bonus wheel and its displays. playOneScene picks a random outer angle from the
 * group for outerType and an inner angle from the level's quarters, then starts both RotatePins.
 * Update then waits, in status 9, until both pins report status 0 before calling
 * mother.callBackBonusEnded. Update also runs the other timed effects: status 7 and 8 slide the
 * plate out or in along x, and status 10 is the spin-and-resize animation started by changeLevel.
 * Round counters and the best round are updated per scene and shown through the
 * RoundNumberDisplayers.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Game45 {
  public class BonusPlate : MonoBehaviour {
      //rate_01
      //rate_02
      //rate_03

      #region PUBLIC FIELD
      public GameControler mother;
      public RotatePin outerPin;
      public RotatePin innerPin;
      public UISprite ratePic;
      public RoundNumberDisplayer topRound;
      public RoundNumberDisplayer level;
      public RoundNumberDisplayer round;
      public int topRoundData = 0;
      int currentLevel = 0;
      int currentRound = 0;

      public GameControler grandmom;
      public AudioSource rollingbg;
      #endregion
      private int animateCount;
      private int gameStatus = 0;
      /// <summary>
      /// One list of candidate angles per outerType, 0 to 9, filled in Start.
      /// </summary>
      private BetterList<BetterList<float>> outerDegrees = new BetterList<BetterList<float>> ();
      private BetterList<BetterList<float>> rateDegrees = new BetterList<BetterList<float>> ();
      int[,] rateIndex = new int[5,31];
      /// <summary>
      /// Slot angles for the 24 ring positions. Each equals 360 minus OutFrame's angle for the same
      /// index.
      /// </summary>
      float[] fixedDegrees = new float[24];

      void Start() {
          innerPin.mother = this;
          fixedDegrees [0] = 0f;
          fixedDegrees [1] = 342f;
          fixedDegrees [2] = 325f;
          fixedDegrees [3] = 315f;
          fixedDegrees [4] = 305f;
          fixedDegrees [5] = 288f;
          fixedDegrees [6] = 270f;
          fixedDegrees [7] = 252f;
          fixedDegrees [8] = 235f;
          fixedDegrees [9] = 225f;
          fixedDegrees [10] = 215f;
          fixedDegrees [11] = 200f;
          fixedDegrees [12] = 180f;
          fixedDegrees [13] = 162f;
          fixedDegrees [14] = 145f;
          fixedDegrees [15] = 135f;
          fixedDegrees [16] = 125f;
          fixedDegrees [17] = 108f;
          fixedDegrees [18] = 90f;
          fixedDegrees [19] = 72f;
          fixedDegrees [20] = 55f;
          fixedDegrees [21] = 45f;
          fixedDegrees [22] = 35f;
          fixedDegrees [23] = 18f;

          // Group k holds the slots whose OutFrame frame shows icon "bonusk". For example, group 0
          // uses slots 2, 8, 14 and 19, matching the four "bonus0" frames.
          BetterList<float> each0 = new BetterList<float> ();
          each0.Add (fixedDegrees [2]);  
          each0.Add (fixedDegrees [8]);
          each0.Add (fixedDegrees [14]);
          each0.Add (fixedDegrees [19]);
          BetterList<float> each1 = new BetterList<float> ();
          each1.Add (fixedDegrees [5]);  
          each1.Add (fixedDegrees [11]); 
          each1.Add (fixedDegrees [17]);
          each1.Add (fixedDegrees [23]);  
          BetterList<float> each2 = new BetterList<float> ();
          each2.Add (fixedDegrees [1]);  
          each2.Add (fixedDegrees [7]);
          each2.Add (fixedDegrees [13]);
          each2.Add (fixedDegrees [20]);
          BetterList<float> each3 = new BetterList<float> ();
          each3.Add (fixedDegrees [16]);
          BetterList<float> each4 = new BetterList<float> ();
          each4.Add (fixedDegrees [4]);
          BetterList<float> each5 = new BetterList<float> ();
          each5.Add (fixedDegrees [10]);
          BetterList<float> each6 = new BetterList<float> ();
          each6.Add (fixedDegrees [22]);
          BetterList<float> each7 = new BetterList<float> ();  
          each7.Add (fixedDegrees [6]);
          each7.Add (fixedDegrees [18]);
          BetterList<float> each8 = new BetterList<float> ();  
          each8.Add (0);//fixedDegrees [0]
          each8.Add (fixedDegrees [12]);
          BetterList<float> each9 = new BetterList<float> ();  
          each9.Add (fixedDegrees [3]);
          each9.Add (fixedDegrees [9]);
          each9.Add (fixedDegrees [15]);
          each9.Add (fixedDegrees [21]);
          //add the list
          outerDegrees.Add (each0);
          outerDegrees.Add (each1);
          outerDegrees.Add (each2);
          outerDegrees.Add (each3);
          outerDegrees.Add (each4);
          outerDegrees.Add (each5);
          outerDegrees.Add (each6);
          outerDegrees.Add (each7);
          outerDegrees.Add (each8);
          outerDegrees.Add (each9);

          float midDegree = 0f;
          for( int i = 0;i < 5;i++)
          {
              // 360/4 is integer division and gives 90. Every one of the five lists therefore
              // holds 45, 135, 225 and 315, the centres of four quarters.
              midDegree = 360/4;
              BetterList<float> each = new BetterList<float> ();
              for(int j = 0;j < 4; j ++)
              {
                  each.Add(midDegree*(j+1) - (midDegree / 2));
              }
              rateDegrees.Add(each);
          }

          // Row l, for 0-based levels 0 to 4, maps innerRate l+1 to l+4 onto a quarter index. For
          // example, level 0 with innerRate 4 gives index 0, which is 45°. Entries not set here
          // stay 0 and select the first quarter.
          rateIndex[0,4] = 0; rateIndex[0,2] = 1; rateIndex[0,3] = 2; rateIndex[0,1] = 3;
          rateIndex[1,5] = 0; rateIndex[1,3] = 1; rateIndex[1,4] = 2; rateIndex[1,2] = 3;
          rateIndex[2,6] = 0; rateIndex[2,4] = 1; rateIndex[2,5] = 2; rateIndex[2,3] = 3;
          rateIndex[3,7] = 0; rateIndex[3,5] = 1; rateIndex[3,6] = 2; rateIndex[3,4] = 3;
          rateIndex[4,8] = 0; rateIndex[4,6] = 1; rateIndex[4,7] = 2; rateIndex[4,5] = 3;
      }

      private Vector3 animatePostion = new Vector3();
      private float rateRadius = 240f;
      /// <summary>
      /// gameStatus 0 is idle. Status 7, 8, 9 and 10 are set by moveOut, moveIn, playOneScene and
      /// changeLevel.
      /// </summary>
      void Update() {
          if( gameStatus == 0 )
              return;
          if( gameStatus == 7 )
          {
              // The plate slides 50 units right per frame. From 0 it reaches 960 on the 20th frame
              // (clamped from 1000), and then the plate is hidden.
              animatePostion.x += 50;
              if( animatePostion.x >= 960){
                  animatePostion.x = 960;
                  this.gameObject.SetActive(false);
                  gameStatus = 0;
              }
              this.gameObject.transform.localPosition = animatePostion;
          }
          else if( gameStatus == 8 )
          {
              animatePostion.x -= 50;
              if( animatePostion.x <= 0){
                  animatePostion.x = 0;
                  gameStatus = 0;
              }
              this.gameObject.transform.localPosition = animatePostion;
          }
          else if( gameStatus == 9 )//start
          {
              // Both pins must be back at status 0, after their spin and settle-shake, before the
              // callback fires.
              if( canStart()){
                  gameStatus= 0;
                  mother.callBackBonusEnded();
              }
          }
          else if( gameStatus == 10 )
          {
              // Over 31 frames, frames 1 to 15 turn ratePic 24° each (360° in all) while its size
              // falls 5% per frame, from 276 to about 128. Frame 16 resets the angle, switches to
              // the new level's sprite and sets size 80. Frames 17 to 30 turn again while the size
              // grows 9% per frame to about 267. Frame 31 snaps the size to rateRadius (240) and
              // ends the animation.
              animateCount++;
              if( animateCount == 1){
                  level.showNumber(destinationLevel);
              }
              if( animateCount < 16)
              {
                  tempVector.z += 24;
                  currentRadius *= 0.95f;
              }
              else if(animateCount == 16 )
              {
                  tempVector.z = 0;
                  ratePic.spriteName = "rate_0" + destinationLevel;
                  currentRadius = 80;
              }
              else if( animateCount < 31)
              {
                  tempVector.z += 24;
                  currentRadius *= 1.09f;
              }
              else
              {
                  tempVector.z = 0;
                  currentRadius = rateRadius;
              }
              ratePic.transform.localEulerAngles = tempVector;
              ratePic.width = (int)currentRadius;
              ratePic.height = (int)currentRadius;

              if( animateCount == 31 ){
                  gameStatus = 0;
              }
          }
      }

      public bool canStart() {
          return (outerPin.getCurrentStatus() == 0 && innerPin.getCurrentStatus() == 0);
      }

      public bool playOneScene(int outerType, int innerRate, int level) {
          // level arrives 1-based and is used 0-based from here on, so callers must pass 1 to 5 to
          // index rateDegrees and rateIndex.
          level --;
          // Invalid outerType or innerRate returns false before any pin or counter changes.
          if( outerType < 0 || outerType > 9 || innerRate <=0 )
              return false;
          outerPin.outerFrame.allTouch();

          ratePic.spriteName = "rate_0" + (level+1);
          //rate_01 /rate_02/rate_03
          float outerDesrinationDegree = this.outerDegrees[outerType][next(this.outerDegrees[outerType].size)];
          //counter-clock wise, must add 
          float tempDegree = 360-outerDesrinationDegree;
          currentLevel = level;
          float innerDestination = this.rateDegrees[currentLevel][this.rateIndex[currentLevel,innerRate]];
          outerPin.startRotate (outerDesrinationDegree);
          // The inner target is the quarter angle offset by 360 minus the outer angle. For
          // example, outer 342 and quarter 45 give (18 + 45) % 360 = 63.
          innerPin.startRotate ((tempDegree +innerDestination ) % 360);
          rollingbg = grandmom.playSound(8,false);
          // Status 9 makes Update poll canStart until both pins rest.
          gameStatus = 9;
          // currentRound counts scenes since the last reset. topRoundData keeps the highest count
          // seen and is redrawn only when it rises.
          currentRound ++;

          round.showNumber(currentRound);
          if( topRoundData < currentRound){
              topRoundData = currentRound;
              topRound.showNumber(topRoundData);
          }
          return true;
      }
      private int next(int max)
      {
          // Scales Random.value by max and truncates the result, giving an index into a list of
          // max entries.
          return (int)(UnityEngine.Random.value * max);
      }

      public void directSetPin(int l1, int l2)
      {
          // Uses the same 360-minus conversion as playOneScene. l1 picks the group and l2 the
          // entry within it, and only the outer pin moves.
          outerPin.directRotateTo(360f - this.outerDegrees[l1][l2]);
      }

      public void moveOut()
      {
          this.gameObject.SetActive(true);
          animatePostion.x = 0;
          this.gameObject.transform.localPosition = animatePostion;
          animateCount = 0;
          gameStatus = 7 ;
      }
      
      public void moveIn()
      {
          this.gameObject.SetActive(true);
          animatePostion.x = 960;
          this.gameObject.transform.localPosition = animatePostion;
          animateCount = 0;
          gameStatus = 8;
      }

      private int destinationLevel;
      private Vector3 tempVector = new Vector3(0,0,0);
      private float currentRadius;
      public void changeLevel(int idestinationLevel)
      {
          destinationLevel = idestinationLevel;
          tempVector.z = 0;
          // Sets the starting size and counter that Update's status 10 uses. Level 5 uses a
          // different sound index from the other levels.
          currentRadius = 276;
          animateCount = 0;
          gameStatus = 10;
          if(destinationLevel == 5){
              AudioSource temp = grandmom.playSound(11,false);
          }
          else
          {
              AudioSource temp = grandmom.playSound(2,false);
          }
      }

      public void reset()
      {

          // Restores the level-1 display and both pins to 0. topRoundData is kept, so the best
          // round survives a reset.
          ratePic.spriteName = "rate_01";

          outerPin.directRotateTo(0);
          innerPin.directRotateTo(0);
          outerPin.outerFrame.allTouch();
          level.showNumber(1);
          round.showNumber(0);
          topRound.showNumber(topRoundData);
          currentRound = 0;
      }

      public void test()
      {
          outerPin.startRotate (180f);
          innerPin.startRotate (180f);
      }
  }
}
