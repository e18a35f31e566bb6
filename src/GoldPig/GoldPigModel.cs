using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace GoldPig
{
    public enum GoldPigRewardType
    {
        Card = 0,
        Coin = 1,
    }

    /// <summary>
    /// A player's lucky pig: every helper of the day adds a heart; ten hearts make it a gold pig
    /// that can be cashed in.
    /// </summary>
    public class GoldPigInfo
    {
        public const int GoldHeartCount = 10;

        public string m_sPlayerName;
        public bool m_bSelf;
        public List<string> m_Helpers = new List<string>();
        private readonly ReactiveProperty<int> mHeartNum = new ReactiveProperty<int>(0);

        public GoldPigInfo(string playerName, bool self, List<string> helpers)
        {
            m_sPlayerName = playerName;
            m_bSelf = self;
            UpdateHelps(helpers);
        }

        public IReadOnlyReactiveProperty<int> HeartNum
        {
            get { return mHeartNum; }
        }

        public void UpdateHelps(List<string> helpers)
        {
            m_Helpers = new List<string>(helpers);
            mHeartNum.Value = m_Helpers.Count;
        }

        public void AddHelper(string playerName)
        {
            if (m_Helpers.Contains(playerName))
                return;
            m_Helpers.Add(playerName);
            mHeartNum.Value = m_Helpers.Count;
        }

        public bool IsGoldPig()
        {
            return mHeartNum.Value >= GoldHeartCount;
        }
    }

    /// <summary>
    /// The pig on the gold pig page: its look (type), what it does (status), its speech bubble and
    /// the click that helps it or cashes it in.
    /// </summary>
    public class GoldPig : MonoBehaviour
    {
        public enum PigStatus
        {
            Idle,
            Walk,
            Speak,
            Question,
            Happy,
            Sleep,
            ChangeGold,
        }

        public enum PigType
        {
            Normal,
            Gold,
        }

        public Animator m_Animator;
        public GameObject m_Hand;
        public GameObject[] m_Dialogs;
        public Collider m_Button;

        public event Action OnPigClick;
        public event Action OnChangeGoldEnd;

        private PigStatus mStatus = PigStatus.Idle;
        private PigType mType = PigType.Normal;
        private bool mBtnEnabled;

        public PigStatus Status { get { return mStatus; } }
        public PigType Type { get { return mType; } }

        public bool ShowHand
        {
            set { if (m_Hand != null) m_Hand.SetActive(value); }
        }

        public bool BtnEnabled
        {
            get { return mBtnEnabled; }
            set
            {
                mBtnEnabled = value;
                if (m_Button != null)
                    m_Button.enabled = value;
            }
        }

        public void SetStatus(PigStatus status)
        {
            mStatus = status;
            if (m_Animator != null)
                m_Animator.SetInteger("Status", (int)status);
        }

        public void SetType(PigType type)
        {
            mType = type;
            if (m_Animator != null)
                m_Animator.SetInteger("Type", (int)type);
        }

        /// <summary>
        /// Shows speech bubble number index (and hides the others); show false hides them all.
        /// </summary>
        public void SetDialog(int index, bool show)
        {
            if (m_Dialogs == null)
                return;
            for (int i = 0; i < m_Dialogs.Length; i++)
                if (m_Dialogs[i] != null)
                    m_Dialogs[i].SetActive(show && i == index);
        }

        public void OnClick()
        {
            if (mBtnEnabled && OnPigClick != null)
                OnPigClick();
        }

        /// <summary>
        /// Animation event at the end of the ChangeGold clip.
        /// </summary>
        public void ChangeGoldEnd()
        {
            if (OnChangeGoldEnd != null)
                OnChangeGoldEnd();
        }
    }

    /// <summary>
    /// The row of hearts over the pig.
    /// </summary>
    public class GoldPigHP : MonoBehaviour
    {
        public UISprite[] m_Hearts;

        public void SetHeart(int count)
        {
            if (m_Hearts == null)
                return;
            for (int i = 0; i < m_Hearts.Length; i++)
                if (m_Hearts[i] != null)
                    m_Hearts[i].gameObject.SetActive(i < count);
        }
    }

    /// <summary>
    /// The page that explains the gold pig.
    /// </summary>
    public class GoldPigInfoPage : MonoBehaviour
    {
        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
