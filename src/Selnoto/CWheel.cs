/*
 * Spins a background wheel sprite under a mask in response to startRoll and stopRoll. tick, called
 * each frame, speeds it up, brakes it, then gives a short forward creep and a backward kick before
 * it rests.
 */
using UnityEngine;
	
namespace Selnoto
{
    public class CWheel : DrawBase
    {
        public static int NORMAL = 0;
        public static int START = 1;
        public static int STOP = 2;
        public static int END = 3;
        private static int MAX_SPEED = 10;
        private DrawBase wheel;
        public CGameRoll mother;
        private float speed;
        public int state;
        private int timer;


        public void init(CGameRoll _mother)
        {
            mother = _mother;


			// One depth above the wheel, so the mask draws over it.
			CWheel maskLayer = CRes._Res.createDraw<CWheel>(
				"mask", CRes._Res.Atlas_1, "gamebg11"
				, -142, 7, this.gameObject, depth - 1, UIWidget.Pivot.TopLeft);

            wheel = CRes._Res.createDraw<CWheel>(
				"wheel", CRes._Res.Atlas_1, "gamebg6"
				, 0, 0, this.gameObject, depth - 2, UIWidget.Pivot.TopLeft);

            // A centred pivot turns the wheel about its middle.
            wheel.pivot = UIWidget.Pivot.Center;
            wheel.setLocal(0, 0);


            reset();

        }
        public void reset()
        {
            state = NORMAL;

            speed = 0;

            timer = 0;

            wheel.rotation = 0;
        }
        public void tick()
        {

            switch (state)
            {
                case 0:
                    speed = 0;
                    break;
                case 1:
                    // Adds 0.25 per tick, reaching 10 after 40 ticks.
                    if (speed < MAX_SPEED)
                    {
                        speed = speed + 0.25f;
                    }
                    else
                    {
                        speed = MAX_SPEED;
                    }
                    break;
                case 2:
                    // From 10, 64 steps of 0.15 bring speed to 0.5 or below, when END starts at
                    // speed 1.
                    if (speed > 0.5)
                    {
                        speed = speed - 0.15f;
                    }
                    else
                    {
                        speed = 1;
                        state = END;
                        timer = 0;
                    }
                    break;
                case 3:
                    // Speed 1 holds for seven ticks, counting the entering one, then -4 for five,
                    // since NORMAL zeroes speed only on the next tick: a 20-degree kick back.
                    if (timer > 10)
                    {
                        state = NORMAL;
                    }
                    else if (timer > 6)
                    {
                        speed = -4;
                    }
                    break;
            }
       
            timer++;
 

            // The modulo keeps the angle between -360 and 360 in either direction.
            wheel.rotation = (wheel.rotation + speed) % 360;
        }

        public void startRoll()
        {
            state = START;
        }
        public void stopRoll()
        {
            state = STOP;
        }
    }
}
