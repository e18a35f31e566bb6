/*
 * Builds a ring of 24 SingleFrame lights and lights them as the big pin passes. Start instantiates
 * the frames, lays them round a square, gives each an icon and fills the slot-angle table. During
 * a spin, RotatePin reports the current angle to bigPinNowAt, which lights the nearest slot plus
 * any slots skipped since the last call. At the end it reports the final angle to bigPointSbark,
 * which makes that slot blink. findnearest turns an angle into a slot index, and the scratch
 * fields pv, gv, ss, startAt and endAt are shared between these methods.
 */
using UnityEngine;

namespace Game45 {
  public class OutFrame : MonoBehaviour {
      public GameObject singleObject;   
      SingleFrame[] frames;
      void Start()
      {
          fixedDegrees [0] = 0f;
          fixedDegrees [1] = 18f;
          fixedDegrees [2] = 35f;
          fixedDegrees [3] = 45f;
          fixedDegrees [4] = 55f;
          fixedDegrees [5] = 72f;
          fixedDegrees [6] = 90f;
          fixedDegrees [7] = 108f;
          fixedDegrees [8] = 125f;
          fixedDegrees [9] = 135f;
          fixedDegrees [10] = 145f;
          fixedDegrees [11] = 160f;
          fixedDegrees [12] = 180f;
          fixedDegrees [13] = 198f;
          fixedDegrees [14] = 215f;
          fixedDegrees [15] = 225f;
          fixedDegrees [16] = 235f;
          fixedDegrees [17] = 252f;
          fixedDegrees [18] = 270f;
          fixedDegrees [19] = 288f;
          fixedDegrees [20] = 305f;
          fixedDegrees [21] = 315f;
          fixedDegrees [22] = 325f;
          fixedDegrees [23] = 342f;

          // This is the spacing between frame centres. The 24 frames form a 7-by-7 ring (x from
          // -201 to 201, y from 0 to -402), starting with frame 0 at the origin, and indices rise
          // going left, down, right and back up.
          int singleShow = 67;
          frames = new SingleFrame[24];
          for (int i = 0; i < frames.Length; i++) {
              // Each frame is a new child instantiated from singleObject, which must carry a
              // SingleFrame component.
              frames [i] = NGUITools.AddChild (this.gameObject, singleObject).GetComponent<SingleFrame> ();
          }
          //0.~90
          for (int i = 0; i < 4; i ++) {
              frames [i].gameObject.transform.localPosition = new Vector3 (0 - singleShow * i, 0, 0);
          }
          //90-180
          for (int i = 4; i < 10; i ++) {
              frames [i].gameObject.transform.localPosition = new Vector3 (0 - singleShow * 3, 0 - singleShow * (i - 3), 0);
          }
          //180 -- 270
          for (int i = 10; i < 16; i ++) {
              frames [i].gameObject.transform.localPosition = new Vector3 (0 - singleShow * 3 + singleShow * (i - 9), 0 - singleShow * 6, 0);
          }

          //270 -- 360
          for (int i = 16; i < 22; i ++) {
              frames [i].gameObject.transform.localPosition = new Vector3 (0 + singleShow * 3, 0 - singleShow * 6 + singleShow * (i - 15), 0);
          }
          //360
          frames [22].gameObject.transform.localPosition = new Vector3 (singleShow * 2, 0, 0);
          //0
          frames [23].gameObject.transform.localPosition = new Vector3 (singleShow, 0, 0);

          // Icon numbers match BonusPlate's outer groups, so the frames with "bonusk" are exactly
          // the slots listed in group k.
          frames [2].setIcon("bonus0");
          frames [8].setIcon("bonus0");
          frames [14].setIcon("bonus0");
          frames [19].setIcon("bonus0");
          frames [5].setIcon("bonus1");
          frames [11].setIcon("bonus1");
          frames [17].setIcon("bonus1");
          frames [23].setIcon("bonus1");
          frames [1].setIcon("bonus2");
          frames [7].setIcon("bonus2");
          frames [13].setIcon("bonus2");
          frames [20].setIcon("bonus2");
          frames [16].setIcon("bonus3");
          frames [4].setIcon("bonus4");
          frames [10].setIcon("bonus5");
          frames [22].setIcon("bonus6");
          frames [6].setIcon("bonus7");
          frames [18].setIcon("bonus7");
          frames [0].setIcon("bonus8");
          frames [12].setIcon("bonus8");
          frames [3].setIcon("bonus9");
          frames [9].setIcon("bonus9");
          frames [15].setIcon("bonus9");
          frames [21].setIcon("bonus9");
      }

      private int currentTouch;
      private int lastTouch;
      private int div;
      private int pv;
      private int gv;
      private int ss;
      private int startAt;
      private int endAt;
      public void bigPinNowAt(float degree)
      {
          // 99 means the angle is not within reach of any slot. Nothing is lit and lastTouch keeps
          // its value.
          gv = findnearest (degree);
          if (gv == 99)
              return;
          currentTouch = gv;
          if (currentTouch >= frames.Length) {
              currentTouch = 0;
          }
          // The reported angle falls as the pin spins, so indices normally go down. div > 1 means
          // slots were skipped between calls, and div < -1 means the count wrapped past 0.
          div = lastTouch - currentTouch;
          if (div == 0) {//touch already
              return;
          } else if (div > 1) {//clock ,but, big step
              pv = lastTouch - 1;
              while (pv > currentTouch) {
                  frames [pv].touch ();
                  pv--;
              }
          } else if (div < -1) {
              if (lastTouch > 0) {
                  pv = lastTouch - 1;
                  while (pv >= 0) {
                      frames [pv].touch ();
                      pv--;
                  }
              }
              if (currentTouch < 23) {
                  pv = currentTouch + 1;
                  while (pv < 24) {
                      frames [pv].touch ();
                      pv++;
                  }
              }
          }
          // A step of one (div 1 or -1) lights only the current frame. A repeated slot returned
          // early above, so it is not re-lit every frame.
          frames [currentTouch].touch ();
          lastTouch = currentTouch;
      }
    
      public void bigPointSbark(float degree)
      {
          // Makes the slot at the final angle blink, after which it keeps breathing until it is
          // touched again.
          gv = findnearest (degree);
          if (gv == 99)
              return;
          frames [gv].sbark ();
      }

      public void allTouch()
      {
          // frames is built in Start, so calls made before then do nothing.
          if (frames == null)
              return;
          pv = 0;
          while (pv < frames.Length) {
              frames [pv].touch ();
              pv++;
          }
      }
      private float[] fixedDegrees = new float[24];
      /// <summary>
      /// Narrows the angle to a group of three slots by comparing it against slots 12, 18, 21, 15,
      /// 6, 9 and 3, then scans that group in order.
      /// </summary>
      int findnearest(float degree) {
          if (degree >= fixedDegrees [12]) {
              if (degree >= fixedDegrees [18]) {
                  if (degree >= fixedDegrees [21]) {
                      startAt = 21;
                      endAt = 23;
                  } else {
                      startAt = 18;
                      endAt = 20;
                  }
              } else if (degree >= fixedDegrees [15]) {
                  startAt = 15;
                  endAt = 17;
              } else {
                  startAt = 12;
                  endAt = 14;
              }
          } else if (degree >= fixedDegrees [6]) {
              if (degree >= fixedDegrees [9]) {
                  startAt = 9;
                  endAt = 11;
              } else {// [6] == 90
                  startAt = 6;
                  endAt = 8;
              } 
          } else if (degree >= fixedDegrees [3]) {
              startAt = 3;
              endAt = 5;
          } else {
              startAt = 0;
              endAt = 2;
          }
          for (ss = startAt; ss <= endAt; ss ++)
          {
              // The first slot whose angle is less than 10° below degree wins, and a slot above
              // degree also passes. So 95 gives 6 (90°), but 100 gives 7 (108°).
              if( degree - fixedDegrees[ss] < 10)
                  return ss;
          }
          // 360 lies 18° past the last slot and is mapped to slot 0 here. Angles such as 355 still
          // return 99.
          if( degree == 360 )
              return 0;
          return 99;
      }
  }
}
