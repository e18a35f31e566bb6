/*
 * Queues gift notifications and plays them one at a time in the lobby. Each gift loads an effect
 * bundle, falling back to a price-based default bundle, and shows a fading sender message. It then
 * loads a surrounding bundle that plays once the main effect ends. Loads are asynchronous
 * BundleLoader callbacks that share m_bIsLoading, m_curData and the queue, so only one load runs
 * at a time. The chain runs CreateBundle, a load callback, ShowGiftEffect, CreateSurroundingEffect
 * and ShowSurrounding, which starts the next queued gift.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Lobby{
public class GiftEffectMgr : MonoBehaviour
{
    /// <summary>
    /// Pending gifts in arrival order; CreateBundle dequeues one only when no load is running, and
    /// Stop discards the rest.
    /// </summary>
    private Queue<GiftEffectData> m_Datas = new Queue<GiftEffectData>();
    private GiftEffectSound m_curGiftEffectObj;
    private GiftEffectSound m_curSurroundingObj;
    /// <summary>
    /// The gift being loaded; ShowGiftEffect reads it for the text and surrounding bundle name and
    /// then clears it, so CreateBundle with an empty queue returns early.
    /// </summary>
    private GiftEffectData m_curData;
    private bool m_bIsLoading = false;

    #region GiftEffectText
    public UISprite InfoBg;
    public UILabel m_txtInfo1;
    public UILabel m_txtInfo2;
    public UILabel m_txtInfo3;
    public TweenAlpha m_twAlpha;
    #endregion

    /// <summary>
    /// With hasData false the queue is skipped: the data gets a price of 0, is written straight
    /// into m_curData, replacing any gift held there, and its bundle is loaded by id.
    /// </summary>
    public void TestShow(int id, string itemName, string sendPlayerName, string somethingSaid, bool hasData = true)
    {
        if (!hasData)
        {
            GiftEffectData testData = new GiftEffectData();
            testData.m_nID = id;
            testData.m_sBundleName = id.ToString();
            testData.m_sSurrounding = id.ToString() + "a";
            testData.m_sItemName = itemName;
            testData.m_nGiftMoney = 0;
            testData.m_sSendPlayerName = sendPlayerName;
            testData.m_sSomethingSaid = somethingSaid;
            m_curData = testData;
            bool ret = Public.BundleLoader.Create(id.ToString(), OnTestGiftEffectLoaded, false, false);
        }
        else
        {
            Show(id, itemName, sendPlayerName, somethingSaid);
        }
    }

    private void OnTestGiftEffectLoaded(GameObject go)
    {
        m_bIsLoading = false;

        // The lobby or its card animation panel may be gone when the asynchronous load finishes,
        // so the loaded object is destroyed instead of shown.
        if (XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.cardAnimPanel == null)
        {
            GameObject.Destroy(go);
            return;
        }
        ShowGiftEffect( go);
    }

    /// <summary>
    /// Bundles are named from the id: id 1203 loads "1203" and then the surrounding "1203a". The
    /// item price only matters if the default bundle is needed.
    /// </summary>
    public void Show(int id, string itemName, string sendPlayerName, string somethingSaid)
    {
        GiftEffectData newData = new GiftEffectData();
        newData.m_nID = id;
        newData.m_sBundleName = id.ToString();
        newData.m_sSurrounding = id.ToString() + "a";
        newData.m_sItemName = itemName;
        newData.m_nGiftMoney = ItemInfo.getItemPrice(id);
        newData.m_sSendPlayerName = sendPlayerName;
        newData.m_sSomethingSaid = somethingSaid;
        m_Datas.Enqueue(newData);

        CreateBundle();
    }

    /// <summary>
    /// Stopping the current effect runs its end callback, so the message fades and any held
    /// surrounding effect plays before the queue is dropped.
    /// </summary>
    public void Stop()
    {
        if (m_curGiftEffectObj != null)
        {
            m_curGiftEffectObj.Stop();
            m_curGiftEffectObj = null;
        }

        if (m_curData != null)
        {
            m_curData = null;
        }

        if (m_Datas.Count > 0)
        {
            m_Datas.Clear();
        }
    }

    /// <summary>
    /// Starts the next load unless one is running; with an empty queue a leftover m_curData is
    /// retried. Items with no ItemInfo or an empty code go straight to the price-based default
    /// bundle.
    /// </summary>
    private void CreateBundle()
    {
        if (m_bIsLoading)
            return;

        if (m_Datas.Count > 0)
        {
            m_curData = m_Datas.Dequeue();
        }
        if (m_curData == null)
            return;

        bool isUseDefault = false;
        ItemInfo item = ItemInfo.getItemInfo(m_curData.m_nID);

        if (item != null)
        {
            if (string.IsNullOrEmpty(item.code))
                isUseDefault = true;
        }
        else
        {
            isUseDefault = true;
        }

        if (isUseDefault)
        {
            string defaultBundleName = ItemInfo.getDefaultGiftCodeByPrice(m_curData.m_nGiftMoney);
            CreateDefaultGiftEffect( defaultBundleName);
        }
        else if (Public.BundleLoader.Create(m_curData.m_sBundleName, OnGiftEffectLoaded, false, false))
        {
            m_bIsLoading = true;
        }
        else
        {
            m_bIsLoading = false;
        }
    }

    private void OnGiftEffectLoaded(GameObject go)
    {
        m_bIsLoading = false;

        // The item's own bundle failed, so the default for the gift's price is tried; the
        // "DefaultGift1" starting value is always overwritten.
        if (go == null)
        {
            string defaultBundleName = "DefaultGift1";
            if (m_curData == null)
            {
                defaultBundleName = ItemInfo.getDefaultGiftCodeByPrice(0);
            }
            else
            {
                defaultBundleName = ItemInfo.getDefaultGiftCodeByPrice(m_curData.m_nGiftMoney);
            }

            CreateDefaultGiftEffect( defaultBundleName);
            return;
        }

        if (XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.cardAnimPanel == null)
        {
            GameObject.Destroy(go);
            return;
        }
        ShowGiftEffect( go);
    }

    private void CreateDefaultGiftEffect(string bundleName)
    {
        if (Public.BundleLoader.Create(bundleName, OnDefaultGiftEffectLoaded, false, false))
        {
            m_bIsLoading = true;
        }
        else
        {
            m_bIsLoading = false;
        }
    }

    private void OnDefaultGiftEffectLoaded(GameObject go)
    {
        m_bIsLoading = false;

        // A failed default load ends this gift with no effect or text, and the queue only moves on
        // at the next Show.
        if (go == null)
        {
            return;
        }

        if (XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.cardAnimPanel == null)
        {
            GameObject.Destroy(go);
            return;
        }
        ShowGiftEffect(go);
    }

    private void CreateSurroundingEffect(string bundleName)
    {
        if (Public.BundleLoader.Create(bundleName, OnSurroundingLoaded, false, false))
        {
            m_bIsLoading = true;
        }
        else
        {
            m_bIsLoading = false;
        }
    }

    private void OnSurroundingLoaded(GameObject go)
    {
        m_bIsLoading = false;

        if (go == null)
        {
            if (m_Datas.Count > 0)
            {
                CreateBundle();
            }
            return;
        }

        if (XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.cardAnimPanel == null)
        {
            GameObject.Destroy(go);
            return;
        }
        ShowSurrounding(go);
    }

    /// <summary>
    /// The object stays inactive while it is parented and reset to the panel origin. Stopping the
    /// previous main effect also fires that effect's end callback. Play runs before activation, so
    /// the callback and end-state hash are set before its Update runs.
    /// </summary>
    private void ShowGiftEffect(GameObject go)
    {
        go.SetActive(false);
        go.transform.parent = XMain.instance.lobby.cardAnimPanel.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, 0, 0);

        if (m_curGiftEffectObj != null)
        {
            m_curGiftEffectObj.Stop();
            m_curGiftEffectObj = null;
        }

        m_curGiftEffectObj = go.GetComponent<GiftEffectSound>();
        if (m_curGiftEffectObj != null)
        {
            m_curGiftEffectObj.Play(onGiftEffectEnd);
        }
        
        go.SetActive(true);

        if (m_curData != null)
        {
            ShowText(m_curData.m_sItemName, m_curData.m_sSendPlayerName, m_curData.m_sSomethingSaid);
            // This load sets m_bIsLoading, so the next queued gift waits until the surrounding has
            // loaded.
            CreateSurroundingEffect(m_curData.m_sSurrounding);
            m_curData = null;
        }
    }

    /// <summary>
    /// The surrounding is parented under layer22 but left inactive; onGiftEffectEnd activates and
    /// plays it when the main effect finishes.
    /// </summary>
    private void ShowSurrounding(GameObject go)
    {
        go.SetActive(false);
        go.transform.SetParent(XMain.instance.lobby.layer22.transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, 0, 0);

        if (m_curSurroundingObj != null)
        {
            m_curSurroundingObj.Stop();
            m_curSurroundingObj = null;
        }

        m_curSurroundingObj = go.GetComponent<GiftEffectSound>();

        if (m_Datas.Count > 0) CreateBundle();
    }

    /// <summary>
    /// Called from GiftEffectSound.Stop on the main effect, whether its animation ended or it was
    /// stopped early.
    /// </summary>
    private void onGiftEffectEnd()
    {
        HideText();

        if (m_curSurroundingObj != null)
        {
            m_curSurroundingObj.gameObject.SetActive(true);
            m_curSurroundingObj.Play();
        }
    }

    private void ShowText(string itemName, string sendPlayerName, string somethingSaid)
    {
        if (m_txtInfo1 == null || m_txtInfo2 == null || m_txtInfo3 == null)
            return;

        m_txtInfo1.text = sendPlayerName + " 贈送 " + itemName + " 給您";

        int LabelOffsetX = 24;
        int LabelOffsetWidth = 40;

        // With no message the background wraps line one alone: a 200×20 label gives a 240×44
        // background, and the other labels are hidden.
        if (somethingSaid.Equals(string.Empty))
        {
            InfoBg.height = m_txtInfo1.height + LabelOffsetX;
            InfoBg.width = m_txtInfo1.width + LabelOffsetWidth;
            Vector3 pos = m_txtInfo1.transform.localPosition;
            pos.y = 12;
            m_txtInfo1.transform.localPosition = pos;
            m_txtInfo2.gameObject.SetActive(false);
            m_txtInfo3.gameObject.SetActive(false);
        }
        else
        {
            // Existing line breaks are removed so the only break is the one after character 25: a
            // 30-character message becomes 25 characters, a break and 5 characters.
            somethingSaid = somethingSaid.Replace("\r\n", string.Empty);
            somethingSaid = somethingSaid.Replace("\n", string.Empty);
            
            if (somethingSaid.Length > 25)
            {
                somethingSaid = somethingSaid.Insert(25, System.Environment.NewLine);
            }

            m_txtInfo3.text = somethingSaid;
            // With label heights 20 and 40, the background is 84 high, line one sits at y 30, and
            // the second row sits at 30 - 20 - 4 = 6.
            InfoBg.height = m_txtInfo1.height + m_txtInfo3.height + LabelOffsetX;

            Vector3 pos = m_txtInfo1.transform.localPosition;
            pos.y = InfoBg.height / 2 - 12;
            m_txtInfo1.transform.localPosition = pos;

            int tx2_tx3_width = m_txtInfo2.width + m_txtInfo3.width;
            InfoBg.width = (m_txtInfo1.width > tx2_tx3_width ? m_txtInfo1.width : tx2_tx3_width) + LabelOffsetWidth;

            pos = m_txtInfo2.transform.localPosition;
            pos.y = m_txtInfo1.transform.localPosition.y - m_txtInfo1.height - 4; // line space      
            // A wider second row starts from the background's left edge plus 20. With widths 60
            // and 200 against 150, the background is 300 wide and label two sits at -150 + 30 + 20
            // = -100. Label three then sits at -70.
            if(tx2_tx3_width > m_txtInfo1.width)
            {
                pos.x = -(InfoBg.width / 2) + m_txtInfo2.width / 2 + LabelOffsetWidth / 2;
            }
            else
            {
                pos.x = -(tx2_tx3_width / 2) + m_txtInfo2.width / 2;
            }
            m_txtInfo2.transform.localPosition = pos;
            
            pos = m_txtInfo3.transform.localPosition;
            pos.y = m_txtInfo2.transform.localPosition.y;
            pos.x = m_txtInfo2.transform.localPosition.x + (m_txtInfo2.width / 2);
            m_txtInfo3.transform.localPosition = pos;

            m_txtInfo2.gameObject.SetActive(true);
            m_txtInfo3.gameObject.SetActive(true);
        }

        this.gameObject.SetActive(true);
        // Clearing onFinished drops the handler added by HideText, so an unfinished fade-out
        // cannot hide the panel after new text appears.
        m_twAlpha.onFinished.Clear();
        m_twAlpha.ResetToBeginning();
        m_twAlpha.from = 0.0f;
        m_twAlpha.to = 1.0f;
        m_twAlpha.duration = 0.8f;
        m_twAlpha.PlayForward();
    }

    /// <summary>
    /// Fades out over 0.8 seconds, then deactivates this object; ShowText reactivates it.
    /// </summary>
    private void HideText()
    {
        m_twAlpha.ResetToBeginning();
        m_twAlpha.from = 1.0f;
        m_twAlpha.to = 0.0f;
        m_twAlpha.duration = 0.8f;
        m_twAlpha.onFinished.Add(new EventDelegate(onTweenAlphaFadeOut));
        m_twAlpha.PlayForward();
    }

    private void onTweenAlphaFadeOut()
    {
        this.gameObject.SetActive(false);
    }

    // GiftEffect Data
    public class GiftEffectData
    {
        public int m_nID; // id
        public string m_sSendPlayerName; // Player
        public string m_sBundleName; // bundle
        public string m_sSurrounding; // effect
        public int m_nGiftMoney; // Money
        public string m_sItemName;
        public string m_sSomethingSaid;
    }
}
}
