/*
 * Popup that shows a texture at native pixel size inside a bordered frame, with a close button
 * near its upper right. show activates the object and sizes the frame. close hides it and resets
 * the texture and size. Tapping the texture reads a URL from the text after the only '@' in this
 * GameObject's name and asks before opening it.
 */
using UnityEngine;

public class LargeCustomSticker : MonoBehaviour
{
    public UITexture m_tex;
    public UIButton m_btnClose;
    public UISprite m_sprBoard;

    private string m_sURL = string.Empty;

    void Awake()
    {
        UIEventListener.Get(this.m_btnClose.gameObject).onClick = onClickClose;
        UIEventListener.Get(this.m_tex.gameObject).onClick = onClickSticker;
    }

    public void show(Texture tex)
    {
        this.gameObject.SetActive(true);
        setTexture(tex);
    }

    private void setTexture(Texture tex)
    {
        this.m_tex.mainTexture = tex;
        this.m_tex.MakePixelPerfect();

        // Adds 3 pixels per side, so a 128×128 texture gets a 134×134 board.
        this.m_sprBoard.width = this.m_tex.width + 6;
        this.m_sprBoard.height = this.m_tex.height + 6;
                                                            // 偏右60px
        Vector3 pos = this.m_tex.transform.localPosition;
        // For a 128×128 texture the button moves 114 right and 64 up from the texture's centre, to
        // its top edge.
        pos.x += this.m_tex.width / 2 + 50;
        pos.y += this.m_tex.height / 2;
        this.m_btnClose.transform.localPosition = pos;
    }

    private void close()
    {
        this.gameObject.SetActive(false);
        this.m_tex.mainTexture = null;
        // Zero size clears the previous layout; the next show recomputes it through
        // MakePixelPerfect.
        this.m_tex.width = 0;
        this.m_tex.height = 0;
    }

    private void onClickClose(GameObject Sender)
    {
        close();
    }

    //  貼圖聊天室的貼圖上寫 #qrcode#_ ，
    //  在後面加@https://www.google.com
    //  在設置貼圖時，用package的名字去split，就可以判斷是否有網址要打開
    private void onClickSticker(GameObject Sender)
    {
        // Cleared first so a click that fails the checks below leaves no earlier URL for OnClickOk
        // to open.
        m_sURL = string.Empty;

        string[] parts = this.name.Split('@');

        // A name with no '@' or with more than one is ignored, as is one ending in '@'.
        if (parts.Length != 2)
            return;

        if (string.IsNullOrEmpty(parts[1]))
            return;

        m_sURL = parts[1];

        string msg = "是否前往：" + m_sURL;
        UIMsgBox.Show(msg, OnClickOk, OnClickCancel, MsgBoxType.MsgBoxType_OkCancel);
    }

    private void OnClickOk(GameObject obj)
    {
        Application.OpenURL(m_sURL);
    }
    private void OnClickCancel(GameObject obj)
    {
        
    }

}
