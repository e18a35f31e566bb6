/*
 * Runs a pool of physics balls fired into a pinball-style bonus area. Update spends reserved
 * shots, at most two per frame, and each shot places a free ball at one of four launch points in
 * turn and pushes it with a small force whose sideways part sweeps left and right. When the last
 * reserved shot fires, a countdown of about 59 frames ends the bar line win on GameSamurai if the
 * gain type is GENERAL. Balls report exits through ballExited, which raises exitedBalls, and
 * washBonus drains that count to zero over 30 frames. Start must run first so every ball has its
 * id and owner set.
 */
using UnityEngine;

namespace Game16
{
public class BonusMachina : MonoBehaviour
{
    public enum GainBallType
    {
        NONE = 0,
        GENERAL,
        BONUS
    }
    /// <summary>
    /// tour holds the index of the ball used last, and the setup loops and shootOneBall share it;
    /// barrowTour picks which of the four launch points the next shot uses.
    /// </summary>
    int tour, barrowTour;
    Vector2[] shootPosition = new Vector2[4];
    public BonusBall[] balls;
    public CercleLight cercleLight;
    public GameSamurai mother;
    Vector2 shootForce = new Vector2(0.005f, 0.005f);
    int currentReservedBalls;
    public int exitedBalls;
    BonusBall currentHit;
    float decideForce;
    int animateCounter, animateType;
    public AudioSource pinBallSound;
    public GainBallType currentGainBall = GainBallType.GENERAL;

    void Start()
    {
        shootPosition[0] = new Vector2(-30, 34);
        shootPosition[1] = new Vector2(30, 34);
        shootPosition[2] = new Vector2(-10, 34);
        shootPosition[3] = new Vector2(10, 34);

        tour = 0;
        while (tour < balls.Length)
        {
            balls[tour].id = tour;
            balls[tour].mother = this;
            tour++;
        }
    }
    public void resetAllBall()
    {
        tour = 0;
        while (tour < balls.Length)
        {
            balls[tour].reset();
            tour++;
        }
        tour = 0;
        currentReservedBalls = 0;
        exitedBalls = 0;
    }
    public void setupCurrentFromServer(int currentBonus)
    {
        exitedBalls = currentBonus;
    }

    int qqs;
    int tccountdown;

    void Update()
    {
        if (currentReservedBalls > 0)
        {
            // A second attempt in the same frame lets two balls leave per frame. If every ball is
            // busy, shootOneBall returns before decrementing, so the shot stays reserved for a
            // later frame.
            shootOneBall();
            if (currentReservedBalls > 0)
                shootOneBall();
        }

        //洗球
        if (startWashBall)
        {
            washBallCount++;

            // washBallDelta comes from integer division in washBonus. For example, 95 exited balls
            // give 3 per frame, which leaves 5 after 30 frames, and the check below clears them on
            // frame 30.
            exitedBalls -= washBallDelta;
            if (exitedBalls < 0) exitedBalls = 0;

            if(washBallCount == 30)
            {
                exitedBalls = 0;
                startWashBall = false;
            }
        }

        if (tccountdown > 0)
        {
            tccountdown--;
            // tccountdown starts at 60 when the last reserved ball fires, so this runs about 59
            // frames later, and zeroing it ensures the action runs only once.
            if (tccountdown == 1)
            {
                if (currentGainBall == GainBallType.GENERAL)
                {
                    mother.barMachina.BarLineEndWin();
                }

                tccountdown = 0;
            }
        }
    }
    int washBallCount;
    int washBallDelta;
    bool startWashBall;

    bool courseRighe;
    float currentCourse;

    /// <summary>
    /// Takes the next free ball after the last one used, cycling through the pool. If every ball is
    /// in use, the shot waits.
    /// </summary>
    void shootOneBall()
    {
        if (currentReservedBalls == 0)
            return;

        // Without this check the search loop below would never end, because no free ball exists.
        if (System.Array.TrueForAll(balls, b => b.isUsing))
            return;

        currentReservedBalls--;
        if (currentReservedBalls == 0)
            tccountdown = 60;
        //try to shoot ----------
        while (true)
        {
            // The search starts just after the last ball used and wraps. With 5 balls and tour at
            // 4, the first ball tried is index 0.
            tour++;
            if (tour >= balls.Length)
                tour = 0;
            if (balls[tour].isUsing == false)
            {
                currentHit = balls[tour];
                break;
            }
        }
        currentHit.isUsing = true;

        currentHit.transform.localPosition = shootPosition[barrowTour];

        shootForce.y = 0.002f;

        // currentCourse moves by 0.0001 each shot between -0.002 and 0.002 and reverses at each
        // limit, so one full left-to-right sweep takes about 40 shots.
        if (courseRighe)
        {
            currentCourse += 0.0001f;
            if (currentCourse > 0.002)
            {
                currentCourse = 0.002f;
                courseRighe = false;
            }
            shootForce.x = currentCourse;
        }
        else
        {
            currentCourse -= 0.0001f;
            if (currentCourse < -0.002)
            {
                currentCourse = -0.002f;
                courseRighe = true;
            }
            shootForce.x = currentCourse;
        }

        barrowTour++;
        if (barrowTour >= 4)
            barrowTour = 0;

        // Clearing isKinematic hands the ball to the physics engine, so the force added next can
        // move it.
        currentHit.GetComponent<Rigidbody2D>().isKinematic = false;
        currentHit.GetComponent<Rigidbody2D>().AddForce(shootForce);

        //try to shoot end ---------
    }
    public void ballExited()
    {
        mother.SetBallsChangeMoney();
        exitedBalls++;
    }

    /// <summary>
    /// Returns true when no reserved shots remain, and in that case also silences the pin-ball
    /// sound and turns off the circle light.
    /// </summary>
    public bool CheageTccountdown()
    {
        bool isOver = currentReservedBalls == 0;
        if (isOver)
        {
            PinBallSoundStop();
            cercleLight.turnOff();
        }
        return isOver;
    }

    int ub, uc;
    /// <summary>
    /// Counts the balls flagged isUsing and reports true only when that count is zero.
    /// </summary>
    public bool isAllBallSleeped()
    {
        ub = 0;
        for (uc = 0; uc < balls.Length; uc++)
        {
            if (balls[uc].isUsing)
                ub++;
        }
        if (ub == 0) return true;
        return false;
    }
    public void PinBallSoundStop()
    {
        if (pinBallSound !=null)
        {
            pinBallSound.Stop();
        }
        // Dropping the reference makes later calls skip Stop, so only the first call after a new
        // sound is assigned has any effect.
        pinBallSound = null;
    }

    //bonus 清球
    public void washBonus()
    {
        // With fewer than 30 exited balls the delta is 0, so the count stays unchanged until
        // Update clears it on frame 30.
        washBallDelta = exitedBalls / 30;
        washBallCount = 0;
        startWashBall = true;
    }

}
}
