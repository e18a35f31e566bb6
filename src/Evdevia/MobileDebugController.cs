/*
 * Debug overlay that switches the GameManager between a test connection and the formal game
 * connection. OnGUI draws a Mode button that flips the mode and a UI button, active only in test
 * mode, that shows or hides the test panel through its alpha. Each switch records the control
 * panel's bet ratio, replay flag and machine number plus the hammer value into the data for the
 * mode being left, then activates the other connection, resets the manager and initialises it with
 * that mode's saved data. Both data sets start from fixed defaults set in Awake.
 */
using UnityEngine;

namespace Evdevia
{
    public class MobileDebugController : MonoBehaviour
    {
        enum ConnectionType
        {
            Formal,
            Test,
        }

        [SerializeField]
        private GameManager mGameManager;
        [SerializeField]
        private PachiSlot.CGameControlMgr_Pachi mControlPanel;
        [SerializeField]
        private SingleCutsceneTest mTestConnection;
        [SerializeField]
        private GameConnection mFormalConnection;

        InitializationData mOriginalData = new InitializationData();
        InitializationData mTestData = new InitializationData();
        UIWidget mTestUI;
        bool mIsVisableTestUI;
        int mOriginalRentetiaScore;

        private void Awake()
        {
            mTestData.BetRatio = 1000;
            mTestData.IsReplay = false;
            mTestData.MachineNo = 9999;
            mTestData.SlotLocation = new int[3];
            mTestData.HammerValue = 0;
            mOriginalRentetiaScore = 0;
            mOriginalData.BetRatio = 1;
            mOriginalData.IsReplay = false;
            mOriginalData.MachineNo = 1;
            mOriginalData.SlotLocation = new int[3];
            mOriginalData.HammerValue = 0;
            mTestUI = mTestConnection.GetComponentInChildren<UIWidget>();
            // The test panel starts hidden; the UI button toggles alpha between 0 and 1.
            mTestUI.alpha = 0;
        }

        private void SetConnection(ConnectionType target)
        {
            var connection = mGameManager.Connection;
            // Acts only when the requested mode differs from the current connection's type; any
            // other combination does nothing.
            if (target == ConnectionType.Formal && connection is SingleCutsceneTest)
            {
                this.mTestData.BetRatio = mControlPanel.BetRatio;
                this.mTestData.IsReplay = mControlPanel.IsReplay;
                this.mTestData.MachineNo = mControlPanel.MachineNo;
                // Slot positions are not captured; each switch stores a new array of three zeros.
                this.mTestData.SlotLocation = new int[3];
                this.mTestData.HammerValue = mGameManager.GetHammerValue();

                NGUITools.SetActive(mTestConnection.gameObject, false);
                NGUITools.SetActive(mFormalConnection.gameObject, true);

                // Restores the RentetiaScore saved when leaving formal mode, before the restart.
                mControlPanel.RentetiaScore = this.mOriginalRentetiaScore;

                mGameManager.Connection = mFormalConnection;
                mGameManager.ResetSate();
                mGameManager.InitState(mOriginalData);
            }
            else if (target == ConnectionType.Test && connection is GameConnection)
            {
                // Saved here and written back when returning to formal mode, since test mode
                // overwrites the score with a fixed value.
                mOriginalRentetiaScore = mControlPanel.RentetiaScore;

                this.mOriginalData.BetRatio = mControlPanel.BetRatio;
                this.mOriginalData.IsReplay = mControlPanel.IsReplay;
                this.mOriginalData.MachineNo = mControlPanel.MachineNo;
                this.mOriginalData.SlotLocation = new int[3];
                this.mOriginalData.HammerValue = mGameManager.GetHammerValue();

                NGUITools.SetActive(mTestConnection.gameObject, true);
                NGUITools.SetActive(mFormalConnection.gameObject, false);

                mControlPanel.RentetiaScore = 10000000;
                mGameManager.Connection = mTestConnection;
                mGameManager.ResetSate();
                mGameManager.InitState(mTestData);
            }
        }

        void OnGUI()
        {
            GUI.Box(new Rect(100, 0, 90, 75), string.Empty);
            var connection = mGameManager.Connection;
            if (GUI.Button(new Rect(105, 5, 80, 30), "Mode"))
            {
                if (connection is SingleCutsceneTest)
                {
                    SetConnection(ConnectionType.Formal);
                }
                else if (connection is GameConnection)
                {
                    SetConnection(ConnectionType.Test);
                }
            }
            // GUI.enabled greys out the UI button outside test mode and is set back to true so
            // later GUI calls are unaffected.
            GUI.enabled = connection is SingleCutsceneTest;
            if (GUI.Button(new Rect(105, 40, 80, 30), "UI"))
            {
                if (mTestUI.alpha > 0)
                {
                    mTestUI.alpha = 0;
                }
                else
                {
                    mTestUI.alpha = 1;
                }
            }
            GUI.enabled = true;
        }
    }
}
