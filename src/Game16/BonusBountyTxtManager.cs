/*
 * Displays bonus info: SetBallNum and SetTimes write integers into two labels, and SetGetBallsNum
 * hands a score to NumPicManager, which draws it as digit sprites; Init does nothing.
 */
using UnityEngine;

namespace Game16
{
    public class BonusBountyTxtManager : MonoBehaviour
    {
        public UILabel times;
        public UILabel winBallNum;
        public NumPicManager getBallsNum;

        public void Init() 
        {
        }

        public void SetBallNum(int ballNumValue)
        {
            winBallNum.text = ballNumValue.ToString();
        }

        public void SetTimes(int timesValue)
        {
            times.text = timesValue.ToString();
        }
        
        public void SetGetBallsNum(int score)
        {
            getBallsNum.SetScore(score);
        }
       
    }
}
