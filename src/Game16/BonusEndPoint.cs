/*
 * Trigger that passes any touching object named bonusBall to its BonusBall, which resets itself
 * and reports the exit.
 */
using UnityEngine;
namespace Game16
{
    public class BonusEndPoint : MonoBehaviour
    {

        void OnTriggerStay2D(Collider2D other)
        {
            if (other.name.Equals("bonusBall"))
            {
                BonusBall ball = (BonusBall)other.GetComponent("Game16.BonusBall");
                ball.privateBallExited();
            }
        }
    }
}
