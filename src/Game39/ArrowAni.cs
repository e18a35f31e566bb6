/*
 * Spins one arrow to a chosen digit of a ten-digit dial and lights the dial digit under it.
 * ArrowAniPlay sets the target and starts a state machine that ArrowAniUpdate advances once per
 * frame. The arrow first speeds up, then on a set frame it works out a constant deceleration that
 * brings it to rest on the target after at least two extra turns. Last, it damps a short wobble
 * around the target before going idle. Each frame of motion calls SetClockNumAlpha, which shows
 * the digit under the arrow, hides the one before it and plays a tick when the digit changes.
 * Reset must run before a new play so that counter, force and countStopAt start fresh.
 */
using UnityEngine;

namespace Game39
{
    public class ArrowAni : MonoBehaviour
    {
        bool ccw;
        //這邊滿快的停
        float remainForce = 1;
        //加速度
        float acc = 3;
        //加速多久後隔幾幀後開始減速
        int accTimeUnder = 15;
        float topSpeed = 30;
        /// <summary>
        /// Frame on which the stop is planned. ArrowAniPlay subtracts the stop index from it, and
        /// only Reset puts it back to 60.
        /// </summary>
        long countStopAt = 60;
        //至少轉幾圈
        int minimumRotate = 2;
        /// <summary>
        /// Frames since the play began, compared with accTimeUnder and countStopAt.
        /// </summary>
        int counter;

        /// <summary>
        /// 0 idle, 1 spinning, 2 wobbling to rest, 3 one frame before idle.
        /// </summary>
        int status;
        /// <summary>
        /// Degrees turned so far, counted as positive in either direction.
        /// </summary>
        float totalSpin;
        float force;
        float shmDegree;
        //搖擺時的角度
        float shmShakeDegree = 2f;
        float shmForce;
        //弱減速係數
        float shmForceDec = 0.8f;
        /// <summary>
        /// Target digit index 0–9; digits are 36 degrees apart.
        /// </summary>
        float destination = 90;
        /// <summary>
        /// totalSpin value at which the arrow should stop. Taken mod 360 it equals destination *
        /// 36.
        /// </summary>
        float hopeFinalDestination;
        float trimedDegree;
        float difference;
        float difference1;
        /// <summary>
        /// Amount force drops each frame during deceleration.
        /// </summary>
        float delta = 999;
        Vector3 oyi = new Vector3(0, 0, 1);
        Vector3 tempVector = new Vector3(0.0f, 0.0f, 0.0f);

        UISprite[] clockNum = new UISprite[10];
        Transform clockNumObj;
        int currentIndex;
        bool isLeft = false;      //是否在Left中,轉動時的音效在用
        bool isPlayCompassRoll;
        int beforeIndex,nowIndex;              //指針因有設定每一圈要轉兩圈,這邊是去計算出數值套用在ClockNum上

        public void Init()
        {
            // Expects a sibling named clockNum with children clock0 to clock9, one per array slot.
            clockNumObj = transform.parent.Find("clockNum").transform;
            for (int a = 0; a < clockNum.Length; a++)
            {
                clockNum[a] = clockNumObj.Find(string.Format("clock{0}", a.ToString())).GetComponent<UISprite>();
            }
        }

		//countStopAt = 越小停的越快, 沒有越大不轉
		//remainForce = 停的位置
		//至少轉幾圈
		//最大轉速 topSpeed

        public void ArrowAniUpdate()
        {
            if (status == 0)
            {
                return;
            }
            if (status == 1)
            {
                counter++;
                // Frames 1–14 add acc to force, capped at topSpeed. From Reset's force of 1 it
                // reaches 28 after 9 frames and is capped at 30 on the 10th. After that force
                // stays constant until countStopAt.
                if (counter < accTimeUnder)
                {                   
                    force += acc;
                    if (force > topSpeed)
                    {
                        force = topSpeed;
                    }
                }
                else if (counter == countStopAt)
                {

                    // The stop is planned only on the frame where counter equals countStopAt,
                    // starting from wherever the arrow is at that moment.
                    trimedDegree = totalSpin % 360;
                    if (ccw)
                    {
                        destination = 10.0f - destination;
                    }

                    // Angle still to turn. For example, destination 3 with trimedDegree 100 gives
                    // 108 - 100 + 720 = 728. A negative leftover such as 0 - 350 is absorbed by
                    // the extra turns, giving 370.
                    difference = destination * 36 - trimedDegree;
					difference = difference + minimumRotate * 360;

                    hopeFinalDestination = totalSpin + difference;
                    // A constant deceleration from speed v over distance d is about v*v/(2d),
                    // written here as v/(2d/v), and remainForce enlarges the divisor by 1. With
                    // force 30 and d 728 this gives 30 / (48.53 + 1) ≈ 0.61 per frame.
                    delta = force / (difference * 2 / force + remainForce);
                }
                else if (counter > countStopAt)
                {
                    force -= delta;
					//計算到底有沒有到達hopeFinalDestination，有結束進行shm來調整indicator
                    if (totalSpin + force >= hopeFinalDestination)
                    {
                        isPlayCompassRoll = false;
                        shmForce = force;
                        // Stops whichever looping spin sound isLeft selected and plays the stop
                        // sound. The same happens if force runs out first.
                        if (isLeft)
                            SoundManager.GetInstance.StopLoop(7);
                        else
                            SoundManager.GetInstance.StopLoop(8);
                        SoundManager.GetInstance.PlayOnce(64);
                        status = 2;
                    }
                }
                // Clockwise turns are negative z rotations, while totalSpin grows in either
                // direction.
                if (force > 0f)
                {
                    if (ccw)
                    {
                        oyi.z = force;
                    }
                    else
                    {
                        oyi.z = force * -1f;
                    }
                    gameObject.transform.Rotate(oyi);
                    totalSpin += force;
                    // localEulerAngles reports z in 0–360, which the digit mapping relies on.
                    SetClockNumAlpha(gameObject.transform.localEulerAngles.z);
                }
                else
                {
                    //有Force小於0的狀況
                    if (isLeft)
                        SoundManager.GetInstance.StopLoop(7);
                    else
                        SoundManager.GetInstance.StopLoop(8);
                    SoundManager.GetInstance.PlayOnce(64);
                    isPlayCompassRoll = false;
                    status = 2;
                }
            }
            else if (status == 2)
            {
                // The wobble phase advances 2 radians per frame and the amplitude shrinks by 0.8,
                // so an amplitude of 1 drops below 0.5 after four frames. The angle is set
                // absolutely around the target, not added.
                shmDegree += shmShakeDegree;
                shmForce *= shmForceDec;
                if (ccw)
                {
                    tempVector.z = hopeFinalDestination + shmForce * Mathf.Cos(shmDegree);
                }
                else
                {
                    tempVector.z = hopeFinalDestination * -1f - shmForce * Mathf.Cos(shmDegree);
                }
                gameObject.transform.localEulerAngles = tempVector;
                SetClockNumAlpha(gameObject.transform.localEulerAngles.z);
                if (shmForce < 0.5)
                {                   
                    status = 3;
                    // Snaps totalSpin to the target so the next play starts from the settled
                    // angle.
                    totalSpin = hopeFinalDestination;
                }
            }
            else if (status == 3)
            {
                // Status 3 lasts exactly one frame before idle.
                status = 0;
            }
        }

        /// <summary>
        /// Maps the arrow's 0–360 angle to a digit, offset by half a step (18 degrees) so each
        /// digit owns a 36-degree band. Angle 324 gives 342 / 36 truncated to 9, so digit 1. Angles
        /// near 0 or 360 give 10, which is wrapped to digit 0.
        /// </summary>
        void SetClockNumAlpha(float angle)
        {
            currentIndex = 10 - Mathf.Abs((int)((angle + 18.0f) / 36));
            if (nowIndex != currentIndex)
            {
                nowIndex = currentIndex;
            }
            if (currentIndex == 10)
            {
                currentIndex = 0;
            }
            clockNum[currentIndex].alpha = 1;    //這邊是又滑動又顯示的運算後顯示

            //滑動表轉動的音效                        
            if (isPlayCompassRoll && nowIndex != beforeIndex)
            {
                beforeIndex = nowIndex;
                AudioSource audio = SoundManager.GetInstance.PlayOnce(63);                
            }

            // Only the digit just behind in index order is hidden, with 0 hiding 9.
            if (currentIndex - 1 < 0)
                clockNum[9].alpha = 0;
            else
                clockNum[currentIndex - 1].alpha = 0;
        }

        public void SetClockNumAlpha0()
        {
            for (int a = 0; a < clockNum.Length; a++)
            {
                clockNum[a].alpha = 0;
            }
        }

        /// <summary>
        /// A stopIndex of 10 is the same position as 0. A higher index lowers countStopAt, so
        /// deceleration is planned earlier. Without a Reset in between, each play lowers it
        /// further. The rotation is set from tempVector, which Reset zeroes.
        /// </summary>
        public void ArrowAniPlay(long stopIndex, bool isLeftValue)
        {
            isLeft = isLeftValue;

            totalSpin = totalSpin % 360;
            if (stopIndex == 10)
            {
                stopIndex = 0;
            }

            countStopAt = countStopAt - stopIndex;
            destination = stopIndex;
            gameObject.transform.localEulerAngles = tempVector;

            status = 1;
            //滑動表輪換的音效
            isPlayCompassRoll = true;
        }
        /// <summary>
        /// True only while idle; still false during the one-frame status 3.
        /// </summary>
        public bool ArrowAniFinish()
        {
            if (status == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Leaves status untouched. Force restarts at 1 so the acceleration ramp begins again.
        /// </summary>
        public void Reset()
        {
            isPlayCompassRoll = false;
            countStopAt = 60;
            shmDegree = 0;
            counter = 0;
            force = 1;
            totalSpin = 0;
            tempVector.z = 0;
            gameObject.transform.localEulerAngles = tempVector;
        }
    }
}
