/*
 * Draws the plunger for a 0-to-1 pull fraction and keeps a hooked ball moving with it.
 */
using UnityEngine;

namespace Game26
{
    //射击类，继承MonoBehaviour
	public class Shooter : MonoBehaviour 
	{
	    public UISprite plate;
	    public UISprite tt;
	    public UISprite BALL;

        int totalLength = 56;
        int range = 30;
        int currentRange = 10;
        Vector3 ttposition = new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 ppposition = new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 ballPosition = new Vector3(0.0f, 0.0f, 0.0f);

        public void movePosition(float percentage)
        {
            // At 1 the rod shrinks from 56 to 26 high and moves to y -15, the plate moves from y
            // 34 to 4, and the ball moves from y -160 to -190; its x stays at the 263 set by
            // hookBall.
            currentRange = (int)(range * percentage);
            tt.height = totalLength - currentRange;
            ttposition.y = -15 * percentage;
            ppposition.y = 34 - 30 * percentage;
            tt.transform.localPosition = ttposition;
            plate.transform.localPosition = ppposition;
            ballPosition.y = -160.0f - 30 * percentage;
            if (BALL != null)
                BALL.transform.localPosition = ballPosition;
        }

        public void hookBall(UISprite ball)
        {
            BALL = ball;
            ballPosition.x = 263;
            ballPosition.y = -160;
            BALL.transform.localPosition = ballPosition;
        }

    }
}
