/*
 * Renders one chat line in a label and turns clicks on it into lobby actions. SetText fills the
 * label and names the object after the speaker. SetHead places one head photo per entry of a
 * ChatMessage, cloning the template photo when the pool runs short. A click on the label opens the
 * player info for the name enclosed by the character with code 26 around the clicked character. A
 * click on a link whose text starts with "5" loads a chat item panel asynchronously and shows the
 * parsed number once it arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using Lobby;
using Public;

[System.Obsolete("Deprecated")]
public class ChatTextItem : MonoBehaviour
{
    /// <summary>
    /// Pool of head photos reused across SetHead calls; once Start has run, index 0 is the template
    /// photo and later entries are clones of it.
    /// </summary>
    List<UITextureWithUserPhoto> photos = new List<UITextureWithUserPhoto>();
    private UILabel m_Label;
    private bool m_bHover;//判斷滑鼠是否在Object上面
    public UITextureWithUserPhoto photo;
    /// <summary>
    /// Card number parsed by OnClick and read later by OnChatItemPanelLoaded; a second click before
    /// the panel loads overwrites it, so the panel shows the latest number.
    /// </summary>
    private int cardNumber;  

    void Start()
    {
        if (photo != null) {
            photos.Add(photo);
        }
    }

    void Awake()
    {
        if (m_Label == null)
        {
            m_Label = transform.GetComponent<UILabel>();
        }
        UIEventListener.Get(this.gameObject).onClick = OnItemClick;
        if (photo != null) {
            // Opens the player info named by the first child under the photo's parent; every level
            // is null-checked and an empty name opens nothing.
            UIEventListener.Get(photo.gameObject).onClick = delegate(GameObject go) {
                if (go == null) {
                    return;
                }
                if (go.transform != null) {
                    if (go.transform.parent != null) {
                        if (go.transform.parent.GetChild(0) != null) {
                            string _name = go.transform.parent.GetChild(0).name;
                            if (!string.IsNullOrEmpty(_name)) {
                                XMain.instance.lobby.OpenPlayerInfo(_name, 0, Public.TriggerSource.Unknow);
                            }
                        }
                    }
                }
            };
        }
    }

    void OnDestroy() {
        photos.Clear();
    }

    /// <summary>
    /// Reuses pooled photos by index and clones the template for extra heads. E.g. a pool of 2 with
    /// 3 heads updates photos 0 and 1 and adds one clone, while a pool of 3 with 1 head updates
    /// photo 0 and loads empty names into photos 1 and 2.
    /// </summary>
    public void SetHead(ChatMessage msgs) {
        m_Label.transform.localPosition = new Vector3(0, -2);
        int headInputCount = msgs.heads.Count;
        int headCount = photos.Count;
        int index = 0;
        for (index = 0; index < headInputCount; index++) {
            ChatHead head = msgs.heads[index];
            if (index < headCount) {
                photos[index].transform.localPosition = new Vector3(head.posX, -2);
                photos[index].LoadPhotoWithCache(head.playerName);
            } else {
                UITextureWithUserPhoto newPhoto = GameObject.Instantiate(photo.gameObject).GetComponent<UITextureWithUserPhoto>();
                newPhoto.transform.parent = photo.transform.parent;
                newPhoto.transform.localPosition = new Vector3(head.posX, -2);
                newPhoto.transform.localScale = Vector3.one;
                newPhoto.LoadPhotoWithCache(head.playerName);
                photos.Add(newPhoto);
            }            
        }
        for (; index < headCount; index++) {
            photos[index].LoadPhotoWithCache(string.Empty);
        }
    }

    public void SetText(string Text , string SpeakName)
    {
        Text = TextTool.replaceInvalidChar(Text, '?');
        SpeakName = TextTool.replaceInvalidChar(SpeakName, '?');
        m_Label.text = Text;
        StickerMgr.Instance.UpdateText(XMain.instance.lobby.m_ChatController.m_ChatTextMgr.m_StickerPanel, m_Label, false, XMain.instance.lobby.m_ChatController.m_ChatTextMgr.m_FramePanel);
        this.name = SpeakName;
    }

    /// <summary>
    /// Returns the text between the nearest code-26 character at or before the clicked character
    /// and the next one after it, or empty if either is missing. E.g. writing X for that character,
    /// a click on index 2 of "XAmyX: hi" finds X at 0, starts at 1, finds X at 4 and returns "Amy".
    /// </summary>
    private string GetNameAtCharacterIndex(Vector3 WorldPosition)
    {
        int characterIndex = m_Label.GetCharacterIndexAtPosition(WorldPosition, false);

        if (characterIndex != -1)       
            if (characterIndex < m_Label.text.Length)
            {
                int startIndex =
                    m_Label.text.LastIndexOf(System.Convert.ToChar(26).ToString(), characterIndex);

                if (startIndex != -1)
                {
                    startIndex += 1;

                    int endIndex =
                        m_Label.text.IndexOf(System.Convert.ToChar(26).ToString(), startIndex);

                    if (endIndex != -1)
                    {
                        return m_Label.text.Substring(startIndex, endIndex - startIndex);
                    }
                }
            }

        return string.Empty;
    }

    void OnItemClick(GameObject Sender)
    {
        string SpeakName = GetNameAtCharacterIndex(UICamera.lastWorldPosition).Trim();
        if (!string.IsNullOrEmpty(SpeakName))
        {
            XMain.instance.lobby.OpenPlayerInfo(SpeakName,0, Public.TriggerSource.Unknow);      
        }
    }

    void OnClick()
    {
        UILabel Label = GetComponent<UILabel>();

        if (Label != null)
        {
            // Find which URL, if any, was clicked on
            string url = Label.GetUrlAtPosition(UICamera.lastWorldPosition);

            if (!string.IsNullOrEmpty(url))
            {
                // Only links whose first character is "5" are handled, and the rest must parse as
                // an int; e.g. "512" gives card number 12.
                if (!url.Substring(0, 1).Equals("5"))
                {
                    return;
                }                
                string strNumber = url.Substring(1);
                if (!int.TryParse(strNumber, out cardNumber)) {
                    return;
                }
                BundleLoader.Create("PanelChatItem", OnChatItemPanelLoaded, true, false);
            }
        }
    }


    /// <summary>
    /// Destroys the loaded object instead of showing it when the app is being torn down, when the
    /// lobby or its function panel is gone, or when it lacks a ChatItemPanel.
    /// </summary>
    void OnChatItemPanelLoaded(GameObject go)
    {
        if (go == null) {
            return;
        }
        if (XMain.isDestroy) {
            Destroy(go);
            return;
        }
        if (XMain.instance.lobby == null) {
            Destroy(go);
            return;
        }
        if (XMain.instance.lobby.functionPanel == null) {
            Destroy(go);
            return;
        }
        ChatItemPanel item = go.GetComponent<ChatItemPanel>();
        if (item == null) {
            Destroy(go);
            return;
        }
        go.transform.parent = XMain.instance.lobby.functionPanel.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(-640, 360);
        item.show(cardNumber);
    }
}
