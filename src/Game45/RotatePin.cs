/*
 * Animates a pin spin as a small state machine run from Update. startRotate sets status 1: the pin
 * speeds up, holds top speed, then at a fixed frame plans a slowdown that lands on the destination
 * after several whole turns. Status 2 is a damped shake around that final angle, ending at status
 * 0. getCurrentStatus exposes this state to BonusPlate. While spinning, the pin reports its
 * mirrored angle to outerFrame so the ring lights follow it.
 */
using UnityEngine;

namespace Game45 {
  public class RotatePin : MonoBehaviour {
      public float remainForce = 2.0f;
      //speed up at begin
      private float acc = 1.2f;
      private int accTimeUnder = 30;
      private float topSpeed = 45f;
      private int countStopAt = 60;
      public int minimumRotate = 2;

      public GameObject pin;
      public bool ccw = true;

      //finaltouching
      public float shmShakeDegree = 1f;
      public float shmForceDec = 0.9f;//1f must be stop at some point

      private int counter = 0;
      private int status = 0;
      private float destination = 90.0f;
      private float totalSpin = 0f;
      private float force = 0f;
      private float delta = 999;
      private Vector3 oyi = new Vector3 (0, 0, 1);
      private float shmDegree = 0f;
      private float shmForce = 0f;
      private float hopeFinalDestination = 0;

      private float trimedDegree = 0.0f;
      private float difference = 0.0f;

      public BonusPlate mother;
      public OutFrame outerFrame;
      private Vector3 tempVector = new Vector3 (0, 0, 0);
      void Update () {
          if (status == 0)
          {
              return;
          }
          else if( status == 1)
          {
              counter ++;
              // force starts at 1 and grows by 1.2 per frame. 1.2^21 is about 46, so it is capped
              // at topSpeed (45) from frame 21 and stays there through frame 59.
              if( counter < accTimeUnder)
              {
                  force *= acc;
                  if( force > topSpeed)
                  {
                      force = topSpeed;
                  }
              }
              else if( counter == countStopAt)
              {
                  // trimedDegree is in 0 to 360, so the raw difference is above -360. Adding
                  // minimumRotate (2) or more full turns, plus Random.value times 5 truncated,
                  // keeps it positive.
                  trimedDegree = totalSpin % 360;
                  //difference comes with 360 as 1 round
                  difference = destination - trimedDegree;
                  //u must rotate at least user define round
                  difference = difference + ( ((int)(UnityEngine.Random.value * 5)) + minimumRotate) * 360;
                  hopeFinalDestination = totalSpin + difference;
                  // A steady slowdown from force to zero over distance d takes about 2d/force
                  // frames. Adding remainForce frames makes delta slightly smaller, so some speed
                  // is left on arrival. For example, force 45 and d 900 give 45 / (40 + 2) ≈ 1.07
                  // per frame.
                  delta = force/ (difference * 2 /force + remainForce);
              }
              else if( counter > countStopAt )
              {
                  force -= delta;
                  // If the next step would reach the target, the remaining force becomes the shake
                  // amplitude. The step below still applies this frame.
                  if( totalSpin + force >= hopeFinalDestination )
                  {
                      shmForce = force;
                      status = 2;
                  }
              }

              if( force > 0 )
              {
                  if( ccw )
                      oyi.z = force;
                  else
                      oyi.z = force * -1;
                  pin.transform.Rotate (oyi);
                  totalSpin += force;
              }
              else
              {
                  status = 2;
              }
              // The ring is reported 360 minus the spin angle, matching OutFrame's mirrored slot
              // table. Once stopping, the final angle is reported instead.
              if( outerFrame != null ){
                  if( status == 2 )
                      outerFrame.bigPointSbark(360 - hopeFinalDestination % 360);
                  else
                      outerFrame.bigPinNowAt(360 - totalSpin % 360);
              }
          }//status == 1
              //animate
          else if( status == 2 )
          {
              // The pin is set absolutely to the final angle plus a cosine wobble, stepping 1
              // radian per frame. The amplitude decays 0.9 per frame, so an amplitude of 2 drops
              // below 0.1 after 29 frames.
              shmDegree += shmShakeDegree;
              shmForce *= shmForceDec;
              if( ccw ){
                  tempVector.z = hopeFinalDestination + shmForce * Mathf.Cos(shmDegree);
              }else{
                  tempVector.z = hopeFinalDestination*-1 - shmForce * Mathf.Cos(shmDegree);
              }
              pin.transform.localEulerAngles = tempVector;
              if( mother != null && mother.rollingbg != null)
                  mother.rollingbg.Stop();
              if (shmForce < 0.1) {
                  status = 0;
                  totalSpin = hopeFinalDestination;
              }
          }//status == 2
      }

      public void startRotate(float destinationDegree)
      {
          shmDegree = 0f;
          counter = 0;
          force = 1f;
          // Only the angle within one turn is kept, so repeated spins do not grow totalSpin
          // without bound. The pin is placed at that angle before the spin begins.
          totalSpin = totalSpin % 360;
          destination = destinationDegree;
          if (ccw) {
              tempVector.z = totalSpin;
          } else {
              tempVector.z = totalSpin * -1;
          }
          pin.transform.localEulerAngles = tempVector;
          status = 1;
      }

      //status for next action
      public int getCurrentStatus()
      {
          return status;
      }
    
      public void directRotateTo(float degree)
      {
          // totalSpin becomes 0 whatever the degree, so a later startRotate places the pin at 0
          // before spinning.
          totalSpin = 0;
          tempVector.z = degree;
          pin.transform.localEulerAngles = tempVector;
      }
  }
}
