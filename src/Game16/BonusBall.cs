/*
 * Bonus-machine ball kept kinematic until used; on exit, reset parks it far away at 9999, 9999,
 * frees it for reuse, and then BonusMachina is notified.
 */
using UnityEngine;
namespace Game16
{
    public class BonusBall : MonoBehaviour
    {
        public bool isUsing = false;
        public int id = 0;
        public BonusMachina mother;
        Vector2 farPoint = new Vector2(9999, 9999);
        void Start()
        {
            GetComponent<Rigidbody2D>().isKinematic = true;
        }
        public void privateBallExited()
        {
            reset();
            mother.ballExited();
        }
        public void reset()
        {
            GetComponent<Rigidbody2D>().isKinematic = true;
            transform.localPosition = farPoint;
            isUsing = false;
        }

    }
}
