using System.Collections.Generic;
using UnityEngine;
using Game26;

namespace Game15
{
    /// <summary>
    /// The live board: up to 16 balls under the same steps as PureCounter (launch lane at x 317,
    /// the top curve, walls and pins, then the 16 hole windows along the bottom). A ball that leaves
    /// the curve lets the next one be readied, a ball that falls back is fired again, and a ball on
    /// the board always ends in a hole (the nearest one when its path does not pick one). The
    /// steps, walls and pins are Game26's physics module; its walls and pins call back a Game26
    /// world, so here they get none, as PureCounter's do.
    /// </summary>
    public class OrthWorld : MonoBehaviour
    {
        public UISprite[] pins;
        [HideInInspector]
        public MainMachine mother;

        /// <summary>
        /// Hole centres (x) of the bottom row; a ball inside centre -6..+4 drops into that hole.
        /// </summary>
        static readonly int[] holeX = { -188, -156, -125, -94, -62, -31, 0, 31, 62, 93, 125, 156, 187, 219, 250, 281 };

        private Ball[] balls = new Ball[16];
        private int[] restrictTick = new int[16];
        private double[] deltax = new double[16];
        private double[] deltay = new double[16];
        private DirectionVector gravity;
        private List<PhysicsObject> barriers = new List<PhysicsObject>();

        void Awake()
        {
            gravity = new DirectionVector();
            gravity.setup(PhysicsCounter.d270, (int)((0.07) * PhysicsCounter.ratial));
            barriers.Add(new Wall(10, 380, 0, -208, -97, null));
            barriers.Add(new Wall(10, 380, 1, 300, -97, null));
            barriers.Add(new Wall(380, 10, 3, 61, 221, null));
            if (pins != null)
            {
                for (int i = 0; i < pins.Length; i++)
                    barriers.Add(new Pin(5, 5, pins[i].transform.localPosition.x, pins[i].transform.localPosition.y, i, null));
            }
            for (int i = 0; i < balls.Length; i++)
                balls[i] = new Ball();
        }

        /// <summary>
        /// Fires ball index from the launch spot with the given strength.
        /// </summary>
        public void hitBall(int force, int index)
        {
            Ball ball = balls[index];
            ball.x = (int)(317 * PhysicsCounter.ratial);
            ball.y = (int)(-275 * PhysicsCounter.ratial);
            ball.force.setup(PhysicsCounter.d90, force);
            ball.status = 1;
            ball.decideHole = 999;
            ball.nextReady = false;
            ball.hooked = true;
            restrictTick[index] = 0;
        }

        /// <summary>
        /// Writes the flying balls' places into locations, in sprite units.
        /// </summary>
        public void syncBall(Vector2[] locations)
        {
            for (int i = 0; i < balls.Length && i < locations.Length; i++)
            {
                if (balls[i] == null || !balls[i].hooked)
                    continue;
                locations[i].x = (float)(balls[i].x / PhysicsCounter.ratial);
                locations[i].y = (float)(balls[i].y / PhysicsCounter.ratial);
            }
        }

        /// <summary>
        /// Three physics steps a frame.
        /// </summary>
        void Update()
        {
            for (int step = 0; step < 3; step++)
            {
                for (int i = 0; i < balls.Length; i++)
                {
                    if (balls[i] != null && balls[i].hooked)
                        phyTick(i);
                }
            }
        }

        private void phyTick(int index)
        {
            Ball ball = balls[index];
            restrictTick[index]++;
            if (ball.status == 1)
            {
                if (ball.y < (-280) * PhysicsCounter.ratial)
                {
                    ball.status = 6;
                }
                else if (ball.y < 95 * PhysicsCounter.ratial)
                {
                    ball.addForce(gravity);
                    ball.x = (int)(317 * PhysicsCounter.ratial);
                    ball.regularInteraction(null);
                }
                else
                {
                    ball.force.setQuantity((int)(ball.force.quantity * 0.92));
                    ball.addForce(gravity);
                    double tempc = ball.x;
                    double tempd = ball.y;
                    ball.regularInteraction(null);
                    double tempa = ball.y / PhysicsCounter.ratial - 95;
                    if (tempa > 91)
                    {
                        ball.x = (int)tempc;
                        ball.y = (int)tempd;
                        int degree = (int)(System.Math.Atan2(deltay[index], deltax[index]) * PhysicsCounter.ratial);
                        if (degree < 2.9f * PhysicsCounter.ratial)
                            degree = (int)(2.9f * PhysicsCounter.ratial);
                        ball.force.setup(degree, (int)System.Math.Sqrt(deltax[index] * deltax[index] + deltay[index] * deltay[index]));
                        ball.force.setQuantity((int)(ball.force.quantity * 0.7));
                        ball.regularInteraction(null);
                        ball.status = 2;
                    }
                    else
                    {
                        double tempb = System.Math.Sqrt((1 - (tempa * tempa) / (95 * 95)) * (67 * 67));
                        ball.x = (int)((tempb + 250) * PhysicsCounter.ratial);
                        deltax[index] = ball.x - tempc;
                        deltay[index] = ball.y - tempd;
                        if (deltay[index] < 0)
                        {
                            ball.force.setDirection(PhysicsCounter.d180);
                            ball.status = 4;
                        }
                    }
                }
            }
            else if (ball.status == 2 || ball.status == 7)
            {
                if (!ball.nextReady)
                {
                    ball.nextReady = true;
                    mother.nextReady(index);
                }
                ball.addForce(gravity);
                ball.regularInteraction(barriers);
                if (ball.status == 2 && ball.y < (-210) * PhysicsCounter.ratial)
                    ball.status = 7;
                if (ball.status == 7)
                {
                    if (ball.decideHole > 15)
                    {
                        for (int h = 0; h < holeX.Length; h++)
                        {
                            if (ball.x > (holeX[h] - 6) * PhysicsCounter.ratial && ball.x < (holeX[h] + 4) * PhysicsCounter.ratial)
                                ball.decideHole = h;
                        }
                    }
                    else
                    {
                        ball.x = (int)(holeX[ball.decideHole] * PhysicsCounter.ratial);
                    }
                    if (ball.y < (-276) * PhysicsCounter.ratial)
                    {
                        if (ball.decideHole > 15)
                            ball.decideHole = nearestHole(ball.x);
                        ball.x = (int)(holeX[ball.decideHole] * PhysicsCounter.ratial);
                        ball.y = (int)((-276) * PhysicsCounter.ratial);
                        ball.status = 3;
                    }
                }
            }
            else if (ball.status == 4)
            {
                if (ball.y <= (-280) * PhysicsCounter.ratial)
                {
                    ball.status = 6;
                }
                else if (ball.y < 95 * PhysicsCounter.ratial)
                {
                    ball.addForce(gravity);
                    ball.x = (int)(317 * PhysicsCounter.ratial);
                    ball.regularInteraction(null);
                }
                else
                {
                    ball.addForce(gravity);
                    ball.regularInteraction(barriers);
                }
            }
            if (restrictTick[index] > 1200 && ball.status != 3 && ball.status != 6)
                ball.status = ball.nextReady ? 3 : 6;

            if (ball.status == 3)
            {
                if (ball.decideHole > 15)
                    ball.decideHole = nearestHole(ball.x);
                ball.hooked = false;
                mother.ballInHole(index, ball.decideHole);
            }
            else if (ball.status == 6)
            {
                ball.hooked = false;
                mother.fireFail(index);
            }
        }

        static int nearestHole(long x)
        {
            int best = 0;
            for (int h = 1; h < holeX.Length; h++)
            {
                if (System.Math.Abs(x - holeX[h] * PhysicsCounter.ratial) < System.Math.Abs(x - holeX[best] * PhysicsCounter.ratial))
                    best = h;
            }
            return best;
        }
    }
}
