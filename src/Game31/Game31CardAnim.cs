/*
 * Flips one card sprite in two halves so that its face changes while the card is edge-on.
 * SetCardOpenAnim stores the face sprite name, zeroes TimeCount and picks a starting state. Each
 * Update then turns the sprite by TimeCount * Speed degrees, around y (TurnRight then TurnLeft) or
 * around x (TurnUp then TurnDown). At about 90 degrees the stored SpriteName is applied, and the
 * second state turns the card from -90 back to 0. On reaching 0 the state returns to IDLE and each
 * non-null parent, Parent_Player or Parent_Banker, gets CardAnimOver.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game31
{
    public class Game31CardAnim : MonoBehaviour
    {
        /// <summary>
        /// Face to show; it is applied only at the edge-on midpoint, not when SetCardOpenAnim is
        /// called.
        /// </summary>
        public string SpriteName = string.Empty;
        public enum STATE
        {
            IDLE,
            TurnRight,
            TurnLeft,
            TurnUp,
            TurnDown
        }

        public Game31PlayerState Parent_Player;
        public Game31BankerState Parent_Banker;
        //翻牌
        private UISprite m_CardSprite;
        /// <summary>
        /// Frame counter that drives the angle; it is not reset between the two halves, so the
        /// second half can mirror how far the first half turned.
        /// </summary>
        public int TimeCount;
        /// <summary>
        /// Degrees added per frame; with Speed 10 the first half needs nine frames to reach 90
        /// degrees.
        /// </summary>
        public float Speed;
        private Quaternion quate = new Quaternion();
        private Vector3 setVector = new Vector3(0, 0, 0);
        public STATE m_State;



        void Awake()
        {
            m_CardSprite = GetComponent<UISprite>();
        }

        void Update()
        {
            switch (m_State)
            {
                case STATE.TurnRight:
                    TimeCount++;
                    // This compares the quaternion's y component, not degrees: for a pure y
                    // rotation it is sin(angle/2), and 0.7 is passed at roughly 89 degrees.
                    // Example with Speed 10: frames 1 to 9 set 10 to 90 degrees, and on frame 10
                    // the check fails and the face is swapped.
                    if (m_CardSprite.transform.localRotation.y < 0.7f)
                    {
                        setVector.x = 0;
                        setVector.y = TimeCount * Speed;
                        quate.eulerAngles = setVector;
                        m_CardSprite.transform.localRotation = quate;
                    }
                    else
                    {
                        m_CardSprite.spriteName = SpriteName;
                        m_State = STATE.TurnLeft;
                    }
                    break;

                case STATE.TurnLeft:
                    // This runs on the first frame of this half only. The card is still near +90,
                    // so it jumps to the mirrored angle -TimeCount * Speed, which is not visible
                    // while the card is edge-on, and the counter restarts.
                    if (m_CardSprite.transform.localRotation.y > 0.7f)
                    {
                        setVector.x = 0;
                        setVector.y = -TimeCount * Speed;
                        quate.eulerAngles = setVector;
                        m_CardSprite.transform.localRotation = quate;
                        TimeCount = 0;
                    }
                    TimeCount++;
                    // A negative y component means the angle is still below 0, so -90 + TimeCount
                    // * Speed climbs back toward 0 at the same pace as the first half.
                    if (m_CardSprite.transform.localRotation.y < 0)
                    {
                        setVector.x = 0;
                        setVector.y = -90 + TimeCount * Speed;
                        quate.eulerAngles = setVector;
                        m_CardSprite.transform.localRotation = quate;
                    }
                    else
                    {
                        // Snaps exactly to 0 so no tilt is left from the last step, then reports
                        // completion.
                        setVector.x = 0;
                        setVector.y = 0;
                        quate.eulerAngles = setVector;
                        m_CardSprite.transform.localRotation = quate;
                        TimeCount = 0;
                        m_State = STATE.IDLE;
                        if (Parent_Player != null)
                        {
                            Parent_Player.CardAnimOver();
                        }
                        if (Parent_Banker != null)
                        {
                            Parent_Banker.CardAnimOver();
                        }
                    }
                    break;

                case STATE.TurnUp:
                    TimeCount++;
                    // Same test as TurnRight but on the x component, so the flip happens around
                    // the horizontal axis.
                    if (m_CardSprite.transform.localRotation.x < 0.7f)
                    {
                        setVector.x = TimeCount * Speed;
                        setVector.y = 0;
                        quate.eulerAngles = setVector;
                        m_CardSprite.transform.localRotation = quate;
                    }
                    else
                    {
                        m_CardSprite.spriteName = SpriteName;
                        m_State = STATE.TurnDown;
                    }
                    break;

                case STATE.TurnDown:
                    // Mirrors TurnLeft on the x axis: it jumps to the negative angle once, then
                    // climbs back to 0.
                    if (m_CardSprite.transform.localRotation.x > 0.7f)
                    {
                        setVector.x = -TimeCount * Speed;
                        setVector.y = 0;
                        quate.eulerAngles = setVector;
                        m_CardSprite.transform.localRotation = quate;
                        TimeCount = 0;
                    }
                    TimeCount++;
                    if (m_CardSprite.transform.localRotation.x < 0)
                    {
                        setVector.x = -90 + TimeCount * Speed;
                        setVector.y = 0;
                        quate.eulerAngles = setVector;
                        m_CardSprite.transform.localRotation = quate;
                    }
                    else
                    {
                        TimeCount = 0;
                        setVector.x = 0;
                        setVector.y = 0;
                        quate.eulerAngles = setVector;
                        m_CardSprite.transform.localRotation = quate;
                        m_State = STATE.IDLE;
                        if (Parent_Player != null)
                        {
                            Parent_Player.CardAnimOver();
                        }
                        if (Parent_Banker != null)
                        {
                            Parent_Banker.CardAnimOver();
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// _isDouble chooses the x-axis flip (TurnUp) instead of the y-axis flip (TurnRight).
        /// Zeroing TimeCount makes the first frame start at Speed degrees.
        /// </summary>
        public void SetCardOpenAnim(string _SpriteName, bool _isDouble)
        {
            TimeCount = 0;
            if (!_isDouble)
            {
                m_State = STATE.TurnRight;

            }
            else
            {
                m_State = STATE.TurnUp;
            }
            SpriteName = _SpriteName;
        }
    }
}
