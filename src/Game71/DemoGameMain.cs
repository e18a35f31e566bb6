/*
 * Fakes server replies for offline play. Each onWinningStatus method stores a scripted byte array,
 * and sendPlayMission schedules a reply that, half a second later, is rebuilt into a packet and
 * passed to the listener's receiveServerData. onSpinStart cycles through the ten scripts in order.
 * While auto spin is on, OnGUI draws one button per script, and pressing it also starts a spin
 * through the listener. setDemoListener must be called before any script runs, since every reply
 * goes through Listener.
 */
#pragma warning disable 0219
#pragma warning disable 0168
using UnityEngine;
using System.Collections;

namespace Game71
{
    public class DemoGameMain : MonoBehaviour
    {
        public void setDemoListener(DemoListener Listener)
        {
            this.Listener = Listener;
        }

        private DemoListener Listener;

        private byte[] testBT;

        private Coroutine Mission;
        private bool isAutoSpin;
        private int MissionIndex;
        /// <summary>
        /// Number of scripted cases; MissionIndex wraps to 0 on reaching it, so the cycle runs 0
        /// through 9 and repeats.
        /// </summary>
        private int MissionCount = 10;

        public void onSpinStart()
        {
            switch (this.MissionIndex)
            {
                case 0: this.onWinningStatus_0(); break;
                case 1: this.onWinningStatus_1(); break;
                case 2: this.onWinningStatus_2(); break;
                case 3: this.onWinningStatus_3(); break;
                case 4: this.onWinningStatus_4(); break;
                case 5: this.onWinningStatus_5(); break;
                case 6: this.onWinningStatus_6(); break;
                case 7: this.onWinningStatus_7(); break;
                case 8: this.onWinningStatus_8(); break;
                case 9: this.onWinningStatus_9(); break;
            }

            // The index advances after the case runs, so the first spin uses case 0.
            this.MissionIndex++;
            if (this.MissionIndex >= this.MissionCount)
            {
                this.MissionIndex = 0;
            }
        }

        public void setAutoSpin(bool isAuto)
        {
            this.isAutoSpin = isAuto;
        }

        void OnGUI()
        {
            // The buttons appear only in auto-spin mode, and each press also calls onClickSpin
            // through sendPlayMission.
            if (this.isAutoSpin == false)
            {
                return;
            }

            if (GUI.Button(new Rect(0f, 0f, 100f, 40f), "無win"))
            {
                this.onWinningStatus_0();
            }

            if (GUI.Button(new Rect(100f, 0f, 100f, 40f), "獨行道"))
            {
                this.onWinningStatus_1();
            }

            if (GUI.Button(new Rect(100f, 40f, 100f, 40f), "卷軸"))
            {
                this.onWinningStatus_2();
            }

            if (GUI.Button(new Rect(0f, 40f, 100f, 40f), "劍"))
            {
                this.onWinningStatus_3();
            }

            if (GUI.Button(new Rect(0f, 80f, 100f, 40f), "紅武士"))
            {
                this.onWinningStatus_4();
            }

            if (GUI.Button(new Rect(0f, 120f, 100f, 40f), "黃武士"))
            {
                this.onWinningStatus_5();
            }

            if (GUI.Button(new Rect(0f, 160f, 100f, 40f), "藍武士"))
            {
                this.onWinningStatus_6();
            }

            if (GUI.Button(new Rect(100f, 160f, 100f, 40f), "綠武士"))
            {
                this.onWinningStatus_7();
            }

            if (GUI.Button(new Rect(0f, 200f, 100f, 40f), "獨行道+劍+卷軸"))
            {
                this.onWinningStatus_8();
            }

            if (GUI.Button(new Rect(0f, 240f, 100f, 40f), "紅武士+藍武士+綠武士"))
            {
                this.onWinningStatus_9();
            }
        }

        private void sendPlayMission()
        {
            // Cancelling the pending reply means only the most recently chosen script is answered
            // when requests overlap.
            if (this.Mission != null)
            {
                this.StopCoroutine(this.Mission);
                this.Mission = null;
            }

            if (this.isAutoSpin)
            {
                // In auto-spin mode the spin itself is started here, before its reply is
                // scheduled.
                this.Listener.onClickSpin();
            }

            this.Mission = this.StartCoroutine(this.delayToSendAnswer());
        }

        IEnumerator delayToSendAnswer()
        {
            // The reply reaches receiveServerData 0.5 s after the script is chosen.
            yield return new WaitForSeconds(0.5f);
            // The scripted answers keep the packed icons in their last two bytes; they are placed
            // after the three 8-byte values and 2 skipped bytes that receiveServerData reads.
            byte[] packet = new byte[1 + 8 * 3 + 2 + 2];
            // For onWinningStatus_2 the 29-byte packet holds 20 at index 0, 17 at index 27 and 1
            // at index 28, and every other byte is 0.
            packet[0] = this.testBT[0];
            // testBT needs at least three bytes; with the 11-byte scripts these reads take indices
            // 9 and 10.
            packet[packet.Length - 2] = this.testBT[this.testBT.Length - 2];
            packet[packet.Length - 1] = this.testBT[this.testBT.Length - 1];
            this.Listener.receiveServerData(packet);
        }        

        private void onWinningStatus_0()
        {
            // Only each array's first byte and its last two bytes (the packed icons) go into the
            // reply that delayToSendAnswer builds for receiveServerData.
            this.testBT = new byte[] {20, 0, (byte)152, (byte)133, 80, 0, 0, 0, 0, 35, 5}; //無win
            this.sendPlayMission();
        }

        private void onWinningStatus_1()
        {
            this.testBT = new byte[] {20, 0, (byte)152, (byte)114, (byte)144, 0, 0, 1, (byte)144, 0, 0}; //獨行道
            this.sendPlayMission();
        }

        private void onWinningStatus_2()
        {
            this.testBT = new byte[] {20, 0, (byte)152, (byte)115, 88, 0, 0, 1, (byte)244, 17, 1}; //卷軸
            this.sendPlayMission();
        }
        
        private void onWinningStatus_3()
        {
            this.testBT = new byte[] { 20, 0, (byte)152, (byte)136, 12, 0, 0, 3, (byte)232, 34, 2 }; //劍
            this.sendPlayMission();
        }

        private void onWinningStatus_4()
        {
            this.testBT = new byte[] { 20, 0, (byte)152, (byte)125, (byte)228, 0, 0, 15, (byte)160, 51, 3 }; //紅武士
            this.sendPlayMission();
        }

        private void onWinningStatus_5()
        {
            this.testBT = testBT = new byte[] { 20, 0, (byte)152, (byte)133, (byte)180, 0, 0, 39, 16, 68, 4 }; //黃武士
            this.sendPlayMission();
        }

        private void onWinningStatus_6()
        {
            this.testBT = new byte[] { 20, 0, (byte)152, 58, (byte)180, 0, 0, 7, (byte)208, 85, 5 }; //藍武士
            this.sendPlayMission();
        }

        private void onWinningStatus_7()
        {
            this.testBT = new byte[] { 20, 0, (byte)152, (byte)138, 100, 0, 0, 3, (byte)232, 102, 6 }; //綠武士
            this.sendPlayMission();
        }

        private void onWinningStatus_8()
        {

            this.testBT = new byte[] { 20, 0, (byte)152, (byte)133, (byte)180, 0, 0, 1, 44, 18, 2 }; //獨行道+劍+卷軸
            this.sendPlayMission();
        }

        private void onWinningStatus_9()
        {
            this.testBT = new byte[] { 20, 0, (byte)152, (byte)113, 100, 0, 0, 1, (byte)244, 102, 3 }; //紅武士+藍武士+綠武士
            this.sendPlayMission();
        }
    }
}
#pragma warning restore 0219
#pragma warning restore 0168
