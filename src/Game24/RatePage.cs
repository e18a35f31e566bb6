/*
 * Lights or clears one of eight award rows, indexed 0 to 7. Each row has a blinking background
 * under "AwardBGLight/BGLight{i}", driven by a GSpriteAniCtrl, and a word sprite under
 * "AwardNumLight/NumLight{i}". SetLight shows the word and starts an endless 8-frame background
 * blink. CloseRatePic hides both and disables the controller. Reset clears every row.
 */
using UnityEngine;

namespace Game24
{
    /// <summary>
    /// 倍率页
    /// </summary>
    public class RatePage : MonoBehaviour
    {
        private static int Max_Light_Num;
        private GSpriteAniCtrl[] RightAwardLightAnim_BG = new GSpriteAniCtrl[8];
        private GameObject[] RightAwardLight_BG = new GameObject[8];
        private UISprite[] RightAwardLight_YWord = new UISprite[8];//白色字指明选择的哪一行
        private void Awake()
        {
            for (int i = 0; i < 8; i++)
            {
                RightAwardLight_BG[i] = gameObject.transform.Find(string.Format("AwardBGLight/BGLight{0}", i)).gameObject;
                RightAwardLightAnim_BG[i] = RightAwardLight_BG[i].GetComponent<GSpriteAniCtrl>();
                RightAwardLight_YWord[i] = gameObject.transform.Find(string.Format("AwardNumLight/NumLight{0}", i)).GetComponent<UISprite>();
            }
        }
        public void Reset()
        {
            for (int i = 0; i < 8; i++)
            {
                CloseRatePic(i);
            }
        }
        public void SetLight(int _index)
        {
            RightAwardLight_YWord[_index].alpha = 1;
            RightAwardLightAnim_BG[_index].enabled = true;
            // ShowTime 4 with ShineAnim_1 turns the background on at frame 4 and off at frame 8,
            // then repeats.
            RightAwardLightAnim_BG[_index].ResetSetTimeShowState(4, (int)GSpriteAniCtrl.STATE.ShineAnim_1);
        }
        public void CloseRatePic(int _index)
        {
            RightAwardLight_YWord[_index].alpha = 0;
            // The controller is reset first, which hides its sprite and sets NO_ACTION, while it
            // can still run. It is then disabled so Update stops for this row.
            RightAwardLightAnim_BG[_index].ResetSetTimeShowState(0, 0);
            RightAwardLightAnim_BG[_index].enabled = false;
        }
    }
}
