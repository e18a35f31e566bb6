/*
 * Plays the number-board pop clip through SoundManager when SetWinMoneyNumPic is called.
 */
using UnityEngine;

namespace Elmetra
{
    public class SetSound : MonoBehaviour
    {
        public void SetWinMoneyNumPic()
        {
            AudioSource audio = SoundManager.GetInstance.PlayOnce((int)Game79Main.eClipIndex.v1_NumBoardPop);
        }
    }
}
