/*
 * Turns a sprite into a clickable button that swaps sprites for hover, press and disabled states
 * and reports input by broadcasting named Messenger events. A short press raises the click event
 * on release. Holding longer than PressThrohold seconds raises the keep-press event once from
 * Update, then the stop-press event on release instead of a click. Each event name is
 * EventNamePrefix followed by a fixed suffix, and carries zero to three string parameters
 * depending on PassEventType.
 */
using UnityEngine;

namespace Public {
    public class SimpleButton : MonoBehaviour
    {
        /// <summary>
        /// Each value equals the number of string parameters passed with the event, which Awake
        /// relies on when sizing Parameter.
        /// </summary>
        public enum EVENT_TYPE
        {
            WITHOUT_PARAMETER = 0x00,
            WITH_ONE_PARAMETER,
            WITH_TWO_PARAMETER,
            WITH_THREE_PARAMETER,
        }


        public EVENT_TYPE PassEventType;

        public Sprite NormalSprite;
        public Sprite HoverSprite;
        public Sprite PressedSprite;
        public Sprite DisableSprite;
        public string disableEvent;
        public string enableEvent;
        /// <summary>
        /// Seconds a press must last before it counts as a long press; Awake turns 0 into 0.2.
        /// </summary>
        public float PressThrohold = 1f;

        /// <summary>
        /// event name = NamePrefix + ClickEvent | KeepPressEvent | StopPressEvent
        /// </summary>
        public string EventNamePrefix;
        /// <summary>
        /// default gameobject.name
        /// </summary>
        public string[] Parameter;

        string clickEvent;
        string keepPressEvent;
        string StopPressEvent;

        SpriteRenderer spRender;
        bool mousePressed;
        bool pressEventRaised;

        float pressTime;

        // Use this for initialization
        void Awake()
        {
            // Unity's mouse callbacks need a collider, so one is added when absent.
            if (gameObject.GetComponent<BoxCollider2D>() == null)
            {
                gameObject.AddComponent<BoxCollider2D>();
            }

            if (EventNamePrefix == null)
            {
                EventNamePrefix = gameObject.name;
            }
            /// default clickEvent = "Button_Click"
            clickEvent = "Button_Click";

            keepPressEvent = "Button_KeepPress";
            StopPressEvent = "Button_StopPress";

            mousePressed = false;
            pressEventRaised = false;

            spRender = GetComponent<SpriteRenderer>();
            // The sprite shown at start becomes the normal sprite, replacing any assigned
            // NormalSprite.
            NormalSprite = spRender.sprite;

            if (HoverSprite == null)
            {
                HoverSprite = NormalSprite;
            }

            if (PressThrohold == 0)
            {
                PressThrohold = 0.2f;
            }
            pressTime = 0;

            int EventParasNumber = (int)PassEventType;
            // For WITH_TWO_PARAMETER with a one-entry Parameter array, the array grows to two with
            // the original entry kept. Then each null or empty entry up to that count becomes the
            // object's name.
            if (EventParasNumber > Parameter.Length)
            {
                string[] newParameter = new string[(int)PassEventType];
                Parameter.CopyTo(newParameter, 0);
                Parameter = newParameter;
            }
            for (int i = 0; i < EventParasNumber; i++)
            {
                if (Parameter[i] == null || Parameter[i] == string.Empty)
                {
                    Parameter[i] = gameObject.name;
                }
            }
            // OnEnable and OnDisable double as Messenger listeners, so the enableEvent and
            // disableEvent broadcasts toggle the collider and sprite without changing the object's
            // active state. OnDestroy removes these listeners.
            Messenger.AddListener(enableEvent, OnEnable);
            Messenger.AddListener(disableEvent, OnDisable);
        }

        void OnDestroy()
        {
            Messenger.RemoveListener(enableEvent, OnEnable);
            Messenger.RemoveListener(disableEvent, OnDisable);
        }


        void OnMouseDown()
        {
            spRender.sprite = PressedSprite;
            mousePressed = true;
        }

        void OnMouseUp()
        {
            // reset state
            spRender.sprite = NormalSprite;
            mousePressed = false;
            pressTime = 0;

            // After a long press the release reports stop-press and no click, then clears the flag
            // for the next press.
            if (pressEventRaised)
            {
                BrocastEvent(EventNamePrefix + StopPressEvent);
                pressEventRaised = false;
            }
            else
            {
                BrocastEvent(EventNamePrefix + clickEvent);
            }
        }

        void OnMouseOver()
        {
            if (!mousePressed)
            {
                spRender.sprite = HoverSprite;
            }
        }

        void OnMouseExit()
        {
            spRender.sprite = NormalSprite;
        }

        void OnEnable()
        {
            // Turning the collider off also stops the mouse callbacks, so a disabled button raises
            // no events.
            GetComponent<Collider2D>().enabled = true;
            spRender.sprite = NormalSprite;
        }

        void OnDisable()
        {
            GetComponent<Collider2D>().enabled = false;
            spRender.sprite = DisableSprite;
        }

        void Update()
        {
            if (mousePressed)
            {
                pressTime += Time.deltaTime;

                // With PressThrohold 0.2, holding for 0.5 s raises keep-press once after about 0.2
                // s; pressTime resets on release.
                if (pressTime > PressThrohold)
                {
                    if (!pressEventRaised)
                    {
                        BrocastEvent(EventNamePrefix + keepPressEvent);
                        pressEventRaised = true;
                    }
                }
            }
        }

        void BrocastEvent(string eventName)
        {
            switch (PassEventType)
            {
                case EVENT_TYPE.WITHOUT_PARAMETER:
                    Messenger.Broadcast(eventName);
                    break;
                case EVENT_TYPE.WITH_ONE_PARAMETER:
                    Messenger.Broadcast<string>(eventName, Parameter[0]);
                    break;
                case EVENT_TYPE.WITH_TWO_PARAMETER:
                    Messenger.Broadcast<string, string>(eventName, Parameter[0], Parameter[1]);
                    break;
                case EVENT_TYPE.WITH_THREE_PARAMETER:
                    Messenger.Broadcast<string, string, string>(eventName, Parameter[0], Parameter[1], Parameter[2]);
                    break;
            }
        }
    }
}
