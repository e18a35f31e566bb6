using UnityEngine;

namespace Game31
{
    /// <summary>
    /// The banker's card row: deals a card face down from the send point to its slot, flips it
    /// through its Game31CardAnim, shows the running total, covers and gathers the cards back.
    /// Cards are "Cards/Card1".."Card8" under this object, as in Game31PlayerState.
    /// </summary>
    public class Game31BankerState : MonoBehaviour
    {
        public Distance m_Distance = new Distance();
        private UISprite[] BankerCards = new UISprite[8];
        private Game31CardAnim[] Card_Anim = new Game31CardAnim[8];
        private Game31LabelShow BankerLabel;
        private Transform SendPoint;
        private int CardTotalCount;
        private int WhichCard, CardNum, CardSum;
        private bool NumShow, HasAce;
        private bool isSending, isRecovering;
        private Vector3 SetPosition;
        private float Speed;
        private int TimeCount;
        private const int RunTime = 10;

        public void Initial()
        {
            BankerLabel = GetComponent<Game31LabelShow>();
            SendPoint = transform.Find("SendPoint");
            for (int i = 0; i < BankerCards.Length; i++)
            {
                BankerCards[i] = transform.Find(string.Format("Cards/Card{0}", i + 1)).GetComponent<UISprite>();
                Card_Anim[i] = BankerCards[i].GetComponent<Game31CardAnim>();
                Card_Anim[i].Parent_Banker = this;
            }
            Reset();
        }

        public void Reset()
        {
            for (int i = 0; i < BankerCards.Length; i++)
                BankerCards[i].alpha = 0f;
            BankerLabel.ActiveCardNum(false);
            CardTotalCount = 0;
            WhichCard = CardNum = CardSum = 0;
            isSending = isRecovering = false;
        }

        /// <summary>
        /// Card _WhichCard (1-based) flies face down to its place in the row, 80 units apart, and
        /// opens as _CardNum when it lands; the total _CardSum shows once it is open if _NumShow.
        /// </summary>
        public void SetSendCardAnim(int _WhichCard, int _CardNum, int _CardSum, bool _HasAce, bool _NumShow)
        {
            WhichCard = _WhichCard;
            CardNum = _CardNum;
            CardSum = _CardSum;
            NumShow = _NumShow;
            HasAce = _HasAce;
            UISprite card = BankerCards[WhichCard - 1];
            card.spriteName = "53";
            card.alpha = 1f;
            if (SendPoint != null)
                card.transform.localPosition = SendPoint.localPosition;
            SetPosition = new Vector3((WhichCard - 1) * 80f, 0f, 0f);
            Speed = m_Distance.getDistance(card.transform.localPosition, SetPosition) / RunTime;
            TimeCount = 0;
            isSending = true;
        }

        public void CardAnimOver()
        {
            CardTotalCount++;
            // A total under 11 with an ace also flashes the ace counted high, as a seat's does.
            if (NumShow)
            {
                BankerLabel.CardNumShow(CardSum, CardSum < 11 && HasAce);
                BankerLabel.ActiveCardNum(true);
            }
            Game31Center.GetInstance.CardAnimOver_ALL();
        }

        public void SetCardNum(int sum)
        {
            BankerLabel.CardNumShow(sum, false);
            BankerLabel.ActiveCardNum(true);
        }

        public void ShowCardNum(bool isActive)
        {
            BankerLabel.ActiveCardNum(isActive);
        }

        public void SetCoverAllCards()
        {
            for (int i = 0; i < CardTotalCount; i++)
                BankerCards[i].spriteName = "53";
            BankerLabel.CardNumShow(0, false);
            BankerLabel.ActiveCardNum(false);
        }

        /// <summary>
        /// Gathers the dealt cards back to the send point; they hide once there.
        /// </summary>
        public void SetRecoverCardAnim()
        {
            TimeCount = 0;
            isRecovering = true;
        }

        void Update()
        {
            if (isSending)
            {
                TimeCount++;
                UISprite card = BankerCards[WhichCard - 1];
                card.transform.localPosition = m_Distance.MoveTowards(card.transform.localPosition, SetPosition, Speed);
                if (TimeCount >= RunTime)
                {
                    isSending = false;
                    Card_Anim[WhichCard - 1].SetCardOpenAnim(CardNum.ToString(), false);
                }
            }
            else if (isRecovering)
            {
                TimeCount++;
                Vector3 target = SendPoint != null ? SendPoint.localPosition : Vector3.zero;
                for (int i = 0; i < CardTotalCount; i++)
                    BankerCards[i].transform.localPosition = Vector3.Lerp(BankerCards[i].transform.localPosition, target, (float)TimeCount / RunTime);
                if (TimeCount >= RunTime)
                {
                    isRecovering = false;
                    for (int i = 0; i < BankerCards.Length; i++)
                        BankerCards[i].alpha = 0f;
                    CardTotalCount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Straight-line steps of the card and chip animations.
    /// </summary>
    [System.Serializable]
    public class Distance
    {
        public float getDistance(Vector3 from, Vector3 to)
        {
            return Vector3.Distance(from, to);
        }

        public Vector3 MoveTowards(Vector3 current, Vector3 target, float maxStep)
        {
            return Vector3.MoveTowards(current, target, maxStep);
        }
    }

    /// <summary>
    /// Reads the big-endian numbers of Game31's packets.
    /// </summary>
    public class ByteConverter
    {
        public static readonly ByteConverter Current = new ByteConverter();

        public int ToInt16(byte b0, byte b1)
        {
            return (b0 << 8) | b1;
        }

        public int ToInt32(byte b0, byte b1, byte b2, byte b3)
        {
            return (b0 << 24) | (b1 << 16) | (b2 << 8) | b3;
        }
    }
}
