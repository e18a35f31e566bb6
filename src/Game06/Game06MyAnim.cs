/*
 * Flips a card sprite around its Y axis. CardStart joins the card number and style into the face
 * sprite name and starts TurnRight, which turns the card by timeCount × Speed degrees per frame
 * until it is edge-on. The sprite is then swapped to the face, and TurnLeft turns the card from
 * -90 degrees back to 0. It then calls CardStop on the Game06Center found under "Game06/GameRoot"
 * in Awake and returns to IDLE. DelayTime waits, shows sprite "140" and then starts a flip.
 */
using UnityEngine;

namespace Game06
{
    public class Game06MyAnim : MonoBehaviour
    {
        public enum Anim_State
        {
            IDLE,
            TurnRight,
            TurnLeft,
            DelayTime
        }

        public string SpriteName = string.Empty;
        private GameObject MySelf;
        private Game06Center game06center;
        public int timeCount = 0;
        public float Speed;
        private UISprite MySprite;
        private Quaternion quate;
        public Anim_State m_State;

        // Use this for initialization
        void Awake()
        {
            this.MySelf = this.gameObject;
            this.MySprite = this.MySelf.GetComponent<UISprite>();
            this.quate = Quaternion.identity;
            // GameObject.Find returns null when no object has this path, and GetComponent on that
            // null then throws, so the object must exist before Awake runs.
            game06center = GameObject.Find("Game06/GameRoot").GetComponent<Game06Center>();
        }

        // Update is called once per frame
        void Update()
        {
            switch (this.m_State)
            {
                case Anim_State.IDLE:

                    break;
                case Anim_State.TurnRight:
                    timeCount++;
                    // localRotation.y is the quaternion component sin(θ/2), not an angle; 0.7 is
                    // reached at about 89 degrees. Example: with Speed 3, count 30 gives 90
                    // degrees (y ≈ 0.707), so the following frame swaps the sprite.
                    if (MySelf.transform.localRotation.y < 0.7f)
                    {
                        quate.eulerAngles = new Vector3(0, 0 + (timeCount * Speed),
                                                        0);
                        MySelf.transform.localRotation = quate;
                    }
                    else
                    {
                        MySprite.spriteName = SpriteName;
                        m_State = Anim_State.TurnLeft;
                    }
                    break;
                case Anim_State.TurnLeft:
                    // On the first TurnLeft frame the card is still near +90 degrees. It is set to
                    // -(timeCount × Speed) degrees, which makes y negative, and the count
                    // restarts.
                    if (MySelf.transform.localRotation.y > 0.7f)
                    {
                        quate.eulerAngles = new Vector3(0, 0 - (timeCount * Speed),
                                                    0);
                        MySelf.transform.localRotation = quate;
                        timeCount = 0;
                    }
                    timeCount++;
                    if (MySelf.transform.localRotation.y < 0)
                    {
                        // Example: with Speed 3, count 1 gives -87 degrees and count 30 gives 0.
                        // Then y is no longer negative, so the next frame ends the flip.
                        quate.eulerAngles = new Vector3(0, -90 + (timeCount * Speed),
                                                0);
                        MySelf.transform.localRotation = quate;
                    }
                    else
                    {
                        timeCount = 0;
                        // CardStop runs once per flip, on the frame the card is face-on again.
                        game06center.CardStop();
                        m_State = Anim_State.IDLE;
                    }
                    break;
                case Anim_State.DelayTime:
                    timeCount++;
                    // After more than 30 frames, the sprite is set to "140" and the flip starts.
                    if (timeCount > 30)
                    {
                        timeCount = 0;
                        this.MySprite.spriteName = "140";
                        m_State = Anim_State.TurnRight;
                    }
                    break;
            }
        }

        public void CardStart(int CardNum, int StyleNum)
        {
            // Example: CardNum 12 and StyleNum 3 give the sprite name "123".
            this.SpriteName = CardNum.ToString() + StyleNum.ToString();
            this.m_State = Anim_State.TurnRight;
        }

        public void CardReset()
        {
            this.MySprite.spriteName = "140";
        }
    }
}
