/*
 * Handles bulk flipping: it asks the player for a count, checks it, sends one request for that
 * many cards, and turns the reply into a list shown in a child page. The parent CFlipCardPage
 * starts it through OpenFastFlipMsg after entering its FastMode step, and passes the reply back
 * through RxResult_FastFlip. Empty or bad input, cancel and closing the list all call
 * m_Mother.OnFastModeEnd, so the page leaves FastMode. In test mode no request is sent and
 * TestInit fills the list locally.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game01
{
    public class CFastFlipMgr : MonoBehaviour
    {
        public CFlipCardPage m_Mother;
        public GameObject m_prefabFastList;

        [HideInInspector]
        public CFastFlipList m_List;


        /// <summary>
        /// Filled by InitList or TestInit and read by the spawned CFastFlipList; InitList clears it
        /// first, while TestInit only appends.
        /// </summary>
        public List<SFastFlipCardInfo> m_listCardInfo = new List<SFastFlipCardInfo>();

        void OnDestroy()
        {
            UIInputMsgBox.ClearEvent(OnClickOk_InputMsgBox);
            UIInputMsgBox.ClearEvent(OnClickCanel_InputMsgBox);
        }

        public void OpenFastFlipMsg()
        {
            // OK and cancel both come back through the two handlers below, and the input is
            // limited to NGUI's integer validation.
            UIInputMsgBox.Show("請輸入兌換數量", OnClickOk_InputMsgBox, OnClickCanel_InputMsgBox, UIInput.Validation.Integer, 8, UIInput.InputType.Standard);
        }

        public void OpenFastFlipList()
        {
            // The close button is wired to OnClickClose_Page by method name, so renaming that
            // method silently breaks closing.
            m_List = NGUITools.AddChild(this.gameObject, m_prefabFastList).GetComponent<CFastFlipList>();
            m_List.m_Mother = this;
            m_List.m_btnClose.onClick.Add(new EventDelegate(this, "OnClickClose_Page"));
        }

        void OnClickOk_InputMsgBox(GameObject go, string InputValue)
        {
            if (string.IsNullOrEmpty(InputValue))
            {
                UIMsgBox.Show("未輸入數量", m_Mother.OnFastModeEnd, null, MsgBoxType.MsgBoxType_Ok);
            }
            else
            {
                int iNumber;
                if (int.TryParse(InputValue, out iNumber) == false)
                {
                    UIMsgBox.Show("卡片數量錯誤", m_Mother.OnFastModeEnd, null, MsgBoxType.MsgBoxType_Ok);
                    return;
                }
                else
                {
                    if (m_Mother.m_bTestMode == false)
                    {
                        // Outside test mode the count must run from 1 up to the player's quantity
                        // of item 50019, the same value the page shows as remaining flips. For
                        // example, holding 5, an input of 6 or 0 is rejected and the page leaves
                        // FastMode.
                        if (iNumber > Lobby.ItemPanel.getItemNumber(50019) || iNumber < 1)
                        {
                            UIMsgBox.Show("卡片數量錯誤", m_Mother.OnFastModeEnd, null, MsgBoxType.MsgBoxType_Ok);
                            return;
                        }

                        TxFastFlip(iNumber);
                        // The loading overlay stays until the page's RxResult handles the reply
                        // (state 2 or 0) and calls DestroyLoading.
                        XMain.instance.ShowLoading();
                    }
                    else
                    {
                        OpenFastFlipList();
                        TestInit(iNumber);
                    }



                }


            }



        }
        void OnClickCanel_InputMsgBox(GameObject go, string InputValue)
        {
            try
            {
                // Exceptions from OnFastModeEnd are swallowed so cancelling still lets the input
                // box close.
                m_Mother.OnFastModeEnd(go);
            }
            catch
            {
            }

            //If error, just let the windows close .
        }

        void OnClickClose_Page(GameObject sender)
        {
            GameObject.Destroy(m_List.gameObject);
            m_List = null;

            // Returns the page to FirstGame or NewGame, whichever it left when FastMode began, and
            // that step re-enables its buttons when flips remain.
            m_Mother.OnFastModeEnd(sender);
        }
        private void TxFastFlip(int cardCount)
        {

            ByteArray tx = new ByteArray();
            // Three header bytes, the last being a type of 0, then the requested count written
            // through writeI with 2.
            tx.writeByte(1);                  //protoType       1
            tx.writeByte(12);                 //protocol        2
            tx.writeByte(0);                  //typeCard      3 Current Regular type only
            tx.writeI(cardCount, 2);          //different card count. 

            bool b = XMain.instance.send(tx.ToArray());

        }


        public void RxResult_FastFlip(ByteArray bt)
        {
            OpenFastFlipList();
            InitList(bt);
        }


        /// <summary>
        /// 收到卡片列表，初始化
        /// </summary>
        /// <param name="bt"></param>
        private void InitList(ByteArray bt)
        {
            m_listCardInfo.Clear();

            // Reads records until available reaches zero, each as readInt(4) for the card ID and
            // then readInt(2) for its count.
            while (bt.available > 0)
            {
                SFastFlipCardInfo tempInfo = new SFastFlipCardInfo();
                tempInfo.iCardID = bt.readInt(4);
                tempInfo.iCount = bt.readInt(2);
                tempInfo.bFadeIn = false;

                //如果是ID0 則放到最前面。 
                if (tempInfo.iCardID == 0)
                {
                    // Each ID 0 record is put ahead of all earlier ones, so reading IDs 7, 0, 9, 0
                    // gives the order 0, 0, 7, 9, with the last-read zero first.
                    m_listCardInfo.Insert(0, tempInfo);
                }
                else
                {
                    m_listCardInfo.Add(tempInfo);
                }
            }
        }

        private void TestInit(int iCount)
        {
            // Test data holds iCount entries with ID 0 and counts 1 to iCount; for example, 3
            // gives counts 1, 2 and 3.
            for (int i = 0; i < iCount; i++)
            {
                SFastFlipCardInfo tempInfo = new SFastFlipCardInfo();
                tempInfo.iCardID = 0;
                tempInfo.iCount = 1 + i;
                tempInfo.bFadeIn = false;
                m_listCardInfo.Add(tempInfo);
            }

            m_List.InitCardList();

        }
    }
}
