/*
 * Plays collision sounds with a cooldown: after a hit, Update counts pp down from 10, one per
 * frame, so further hits stay silent for about ten frames.
 */
using UnityEngine;

namespace Game16
{
    public class PlayHardSound : MonoBehaviour
    {
        int pp = 0;

        void Update()
        {
            if (pp > 0)
                pp--;
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            if (pp <= 0)
            {
                if (collision.gameObject.name == "pin"
                    || collision.gameObject.name == "bar"
                    || collision.gameObject.name == "roof"
                    || collision.gameObject.name == "ball")
                {
                    AudioSource audioSource = SoundManager.GetInstance.PlayOnce(1);
                }
                // This check is separate from the one above, so pin, bar, roof or ball hits play
                // clip 1 and also clip 5 from the else branch.
                if (collision.gameObject.name == "RightHitler"
                    || collision.gameObject.name == "LeftHitler")
                {
                    AudioSource audioSource = SoundManager.GetInstance.PlayOnce(4);
                }
                else
                {
                    SoundManager.GetInstance.PlayOnce(5);
                }
                pp = 10;
            }
        }
    }
}
