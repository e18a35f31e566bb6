/*
 * Shows the round number as one or two digit sprites, and fires the Animator trigger that matches
 * the digit count.
 */
using UnityEngine;

namespace Game60.FreeGame
{
    public class FGRound : MonoBehaviour
    {
        #region 外部撈取
        [SerializeField]
        private Animator m_anim;
        [SerializeField]
        private UISprite m_sprDigitsTen1;
        [SerializeField]
        private UISprite m_sprDigitsTen0;
        [SerializeField]
        private UISprite m_sprDigitsOne;
        #endregion
        #region 變數宣告
        // 十位 第一個
        private int ten1;
        // 十位  第二個
        private int ten0;
        #endregion
        public void OnStart()
        {
            Stop();
        }
        // 播放  // 放入次數
        public void Play(int round)
        {
            // The object is activated for any value, but only 1..99 set a trigger and sprites; any
            // other value leaves the earlier digits in place.
            this.gameObject.SetActive(true);
            // 一位數
            if (round >= 1 && round < 10)
            {
                m_anim.SetTrigger("in_one");
                m_sprDigitsOne.spriteName = "Number_" + round;
            }
            else
            // 二位數
            if (round >= 10 && round < 100)
            {
                m_anim.SetTrigger("in_ten");
                // For example, 27 gives ten1 2 and ten0 7, which become the sprites Number_2 and
                // Number_7.
                ten1 = round / 10;
                ten0 = round % 10;
                m_sprDigitsTen1.spriteName = "Number_" + ten1;
                m_sprDigitsTen0.spriteName = "Number_" + ten0;
            }
        }
        // 停止
        public void Stop()
        {
            this.gameObject.SetActive(false);
        }
    }
}
