/*
 * Queues announcement strings and shows them one at a time on the UILabel found on the same
 * object. Add appends to a linked list, and a GraphicUpdate that repeats every two seconds while
 * the object is enabled takes the oldest entry off and displays it. With autoClosed set, Add turns
 * the object on, and GraphicUpdate counts empty ticks to turn it off again. That flag also decides
 * which local setting gates Add.
 */
using UnityEngine;
using Public;
using System.Collections.Generic;

namespace Lobby
{
	public class Marquee : MonoBehaviour {
        public delegate void OnMarqueeAddDelegate();
        public OnMarqueeAddDelegate onMarqueeAdd;
        public bool autoClosed = false;
        public UITexture photo;
        public GameObject bg;
        private UILabel lblMarquee;
        UITextureWithUserPhoto _uPhoto;
        private LinkedList<string> marquees = new LinkedList<string>();
        /// <summary>
        /// Counts empty ticks since the last message shown in autoClosed mode. -1 means not
        /// counting, so the object is never hidden before a message has been shown.
        /// </summary>
        private int idleTime = -1;
        
        // Use this for initialization
        void Start () {
            lblMarquee = GetComponent<UILabel>();
            if (lblMarquee != null)
            {
                lblMarquee.text = string.Empty;
                lblMarquee.alignment = NGUIText.Alignment.Center;
            }
	    }


        void OnEnable()
        {
            // Cancelling first stops a re-enable from stacking a second schedule. The first tick
            // comes two seconds after enabling.
            CancelInvoke("GraphicUpdate");
            InvokeRepeating("GraphicUpdate", 2f, 2f);
        }

        void OnDisable()
        {
            CancelInvoke("GraphicUpdate");
        }

        UITextureWithUserPhoto uPhoto
        {
            get
            {
                if (_uPhoto == null)
                {
                    if (photo != null) _uPhoto = photo.GetComponent<UITextureWithUserPhoto>();
                }
                return _uPhoto;
            }
        }

        void GraphicUpdate()
        {
            if (lblMarquee == null)
                return;

            if (marquees.Count <= 0)
            {
                lblMarquee.text = string.Empty;
                if (autoClosed)
                {
                    if (idleTime >= 0) idleTime++;
                    // Hides after 21 empty ticks, about 42 seconds at the two-second period, then
                    // stops counting until the next message is shown.
                    if (idleTime > 20)
                    {
                        gameObject.SetActive(false);
                        idleTime = -1;
                    }
                }
                return;
            }

            string message = marquees.First.Value;
            marquees.RemoveFirst();
            
            lblMarquee.text = TextTool.replaceInvalidChar( message, '?' );

            if (autoClosed) idleTime = 0;
        }

        void Awake()
        {
            gameObject.SetActive(XMain.instance.localSetting.marquee);
            if (autoClosed)
                gameObject.SetActive(false);
        }

        public void Add(string content)
        {
            if (autoClosed)
            {
                if (!XMain.instance.localSetting.marquee1)
                    return;
            }
            else if (!XMain.instance.localSetting.marquee2)
                return;

            if (onMarqueeAdd != null)
            {
                onMarqueeAdd();
            }

            // Dropping the oldest entry when there are over 50 before appending keeps at most 51
            // queued messages.
            if (marquees.Count > 50)
            {
                marquees.RemoveFirst();
            }

            marquees.AddLast(content);

            if (autoClosed)
            {
                if (!gameObject.activeSelf)
                    gameObject.SetActive(true);
            }
        }

        public void AddWithColor(string newMsg, string ColorStr)
        {
        }

        /// <summary>
        /// Pops entries off the tail until the newest one is a chat line: one with "]" and a later
        /// "：(", such as "[a]：(b". Entries in front of it stay.
        /// </summary>
        public void removeNormalMarquee()
        {
            while (marquees.Count > 0)
            {
                string message = marquees.Last.Value;
                int bracketPos = message.IndexOf("]");
                int chatMarkPos = message.IndexOf("：(");
                if (bracketPos >= 0 && chatMarkPos > bracketPos) 
                    break;
                marquees.RemoveLast();
            }
        }

        /// <summary>
        /// Removes chat lines from the head until the oldest entry is not a chat line; later chat
        /// lines stay.
        /// </summary>
        public void removeChatMarquee()
        {
            while (marquees.Count > 0)
            {
                string message = marquees.First.Value;
                int bracketPos = message.IndexOf("]");
                int chatMarkPos = message.IndexOf("：(");
                if (bracketPos >= 0 && chatMarkPos > bracketPos)
                    marquees.RemoveFirst();
                else
                    break;
            }
        }

    }

}
