/*
 * Extension methods on Ball that compare its progress value against thresholds.
 */
using UnityEngine;


namespace Game49
{
    public static class GameHelper
    {
        public static bool IsNotHoleExit(this Ball ptr)
        {
            return ptr.processIndex >= 1.0f;
        }

        public static void PaintBall(this Ball ball)
        {
         
        }

        public static bool IsArriveFailurePoint(this Ball ball)
        {
            // Reads the static MapConfig, so SetMapConfig must have run first.
            return ball.processIndex >= GameBulletinBoard.MapConfig.FailurePoint;
        }
    }
}
