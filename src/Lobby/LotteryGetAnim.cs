/*
 * Shows one lottery result as issue, date and five digit sprites, fades it in on request, and
 * destroys its object on close before calling BundleLoader.Delete.
 */
using UnityEngine;

namespace Lobby
{
    public class LotteryGetAnim : MonoBehaviour
    {
        public UILabel      m_txtIssue;
        public UILabel      m_txtDate;
        public CSpriteNumber[] m_Numbers;
        public TweenAlpha   tweenerAlpha;
		
        public void setIssueNumber(int IssueNum)
        {
            m_txtIssue.text = IssueNum.ToString();
        }

        public void setLotteryDate(string date)
        {
            m_txtDate.text = date;
        }

        public void setNumber(int[] nums)
        {
            // Anything other than exactly five numbers leaves the digits unchanged; m_Numbers
            // needs at least five entries.
            if (nums == null || nums.Length != 5)
                return;
            for (int i = 0; i < nums.Length; ++i)
                m_Numbers[i].SetNumber(nums[i]);
        }

        public void onClose()
        {
            DestroyImmediate(this.gameObject);
            Public.BundleLoader.Delete();
        }

        public void StartTweenerAlpha()
        {
            tweenerAlpha.enabled = true;
        }
    }
}
