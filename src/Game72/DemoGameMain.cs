/*
 * Drives offline play with ten scripted result packets instead of network traffic. A spin request
 * picks one onWinningStatus method, which stores its bytes in testBT and calls sendPlayMission.
 * The request comes either from GameMain's onClickSpin through onSpinStart, or from a button drawn
 * by OnGUI. sendPlayMission starts a coroutine that, half a second later, builds a packet and
 * passes it to the listener's receiveServerData, the same entry a network result takes. At most
 * one answer is pending at a time, because a new request stops the earlier coroutine.
 */
using System.Collections;
using UnityEngine;

namespace Game72
{
    public class DemoGameMain:MonoBehaviour
    {
        /// <summary>
        /// Set by setDemoListener. sendPlayMission and delayToSendAnswer both dereference it, so it
        /// must be set before any answer is queued.
        /// </summary>
        private DemoListener Listener;

        /// <summary>
        /// Holds the scripted answer chosen most recently. delayToSendAnswer reads only its first
        /// byte and its last two.
        /// </summary>
        private byte[] testBT;

        /// <summary>
        /// The pending delayToSendAnswer coroutine, or null. It is kept so that a newer request can
        /// stop it.
        /// </summary>
        private Coroutine Mission;

        /// <summary>
        /// When true, OnGUI draws the buttons and sendPlayMission also starts the spin through the
        /// listener. GameMain sets it to the negation of its IsOfflineAndComboSpin flag.
        /// </summary>
        private bool isAutoSpin;

        /// <summary>
        /// Index of the scripted answer onSpinStart plays next, cycling from 0 to MissionCount - 1.
        /// </summary>
        private int MissionIndex = 0;

        /// <summary>
        /// Matches the ten cases in onSpinStart. The switch has no default, so an index of 10 or
        /// more would send nothing but still advance.
        /// </summary>
        private int MissionCount = 10;

        public void setDemoListener(DemoListener Listener)
        {
            this.Listener = Listener;
        }

        /// <summary>
        /// Plays the answers in order, one per spin. With MissionCount 10 the sequence runs 0, 1, …
        /// 9 and then starts again at 0.
        /// </summary>
        public void onSpinStart()
        {
            switch (MissionIndex)
            {
                case 0:
                    onWinningStatus_0();
                    break;
                case 1:
                    onWinningStatus_1();
                    break;
                case 2:
                    onWinningStatus_2();
                    break;
                case 3:
                    onWinningStatus_3();
                    break;
                case 4:
                    onWinningStatus_4();
                    break;
                case 5:
                    onWinningStatus_5();
                    break;
                case 6:
                    onWinningStatus_6();
                    break;
                case 7:
                    onWinningStatus_7();
                    break;
                case 8:
                    onWinningStatus_8();
                    break;
                case 9:
                    onWinningStatus_9();
                    break;
            }
            // The index advances after the call, so right after case 9 the check sees 10 and
            // resets it to 0.
            MissionIndex++;
            if (MissionIndex >= MissionCount)
            {
                MissionIndex = 0;
            }
        }

        public void setAutoSpin(bool isAuto)
        {
            isAutoSpin = isAuto;
        }

        /// <summary>
        /// Draws one button per scripted answer on each GUI pass, but only while isAutoSpin is
        /// true. GUI.Button returns true on the pass in which it is clicked, and that pass queues
        /// the matching answer.
        /// </summary>
        void OnGUI()
        {
            if (!isAutoSpin)
            {
                return;
            }

            if (GUI.Button(new Rect(0, 0, 100, 40), "無win"))
            {
                onWinningStatus_0();
            }
            if (GUI.Button(new Rect(100, 0, 100, 40), "一格Bar"))
            {
                onWinningStatus_1();
            }
            if (GUI.Button(new Rect(100, 40, 100, 40), "兩格Bar"))
            {
                onWinningStatus_2();
            }
            if (GUI.Button(new Rect(0, 40, 100, 40), "三格Bar"))
            {
                onWinningStatus_3();
            }
            if (GUI.Button(new Rect(0, 80, 100, 40), "紅7"))
            {
                onWinningStatus_4();
            }
            if (GUI.Button(new Rect(0, 120, 100, 40), "金7"))
            {
                onWinningStatus_5();
            }
            if (GUI.Button(new Rect(0, 160, 100, 40), "藍7"))
            {
                onWinningStatus_6();
            }
            if (GUI.Button(new Rect(100, 160, 100, 40), "綠7"))
            {
                onWinningStatus_7();
            }
            if (GUI.Button(new Rect(0, 200, 100, 40), "AnyBar"))
            {
                onWinningStatus_8();
            }
            if (GUI.Button(new Rect(0, 240, 100, 40), "Any7"))
            {
                onWinningStatus_9();
            }
        }

        /// <summary>
        /// Stopping any earlier coroutine keeps one delivery per burst of requests: two clicks
        /// within half a second deliver a single packet.
        /// </summary>
        void sendPlayMission()
        {
            if (Mission != null)
            {
                StopCoroutine(Mission);
                Mission = null;
            }
            // In auto mode the spin starts here through the listener, so the bars are already
            // running when the answer arrives. In combo mode GameMain started the bars before
            // calling onSpinStart.
            if (isAutoSpin)
            {
                Listener.onClickSpin();
            }
            Mission = StartCoroutine(delayToSendAnswer());
        }

        IEnumerator delayToSendAnswer()
        {

            yield return new WaitForSeconds(0.5f);

            // testBT is read when the wait ends, not when it started, so a later onWinningStatus
            // call before then replaces the packet that gets sent. Its packed icons, the last two
            // bytes, are placed after the three 8-byte values and 2 skipped bytes that
            // receiveServerData reads.
            byte[] packet = new byte[1 + 8 * 3 + 2 + 2];
            // Only byte 0 and the two icon bytes are copied. The 29-byte packet keeps zeros at
            // indexes 1 to 26, so the three scores that receiveServerData reads are all zero.
            packet[0] = testBT[0];
            packet[packet.Length - 2] = testBT[testBT.Length - 2];
            packet[packet.Length - 1] = testBT[testBT.Length - 1];
            Listener.receiveServerData(packet);

        }

        /// <summary>
        /// Each onWinningStatus method loads a scripted answer whose last two bytes are the packed
        /// icons, then queues it for delivery.
        /// </summary>
        void onWinningStatus_0()
        {
            // Each array is 11 bytes long, so delayToSendAnswer takes its icon bytes from indexes
            // 9 and 10.
            testBT = new byte[] { 0x14, 0x00, 0x98, 0x85, 0x50, 0x00, 0x00, 0x00, 0x00, 0x23, 0x05 };
            sendPlayMission();
        }

        void onWinningStatus_1()
        {
            testBT = new byte[] { 0x14, 0x00, 0x98, 0x72, 0x90, 0x00, 0x00, 0x01, 0x90, 0x00, 0x00 };
            sendPlayMission();
        }

        void onWinningStatus_2()
        {
            testBT = new byte[] { 0x14, 0x00, 0x98, 0x73, 0x58, 0x00, 0x00, 0x01, 0xF4, 0x11, 0x01 };
            sendPlayMission();
        }

        void onWinningStatus_3()
        {
            testBT = new byte[] { 0x14, 0x00, 0x98, 0x88, 0x0C, 0x00, 0x00, 0x03, 0xE8, 0x22, 0x02 };
            sendPlayMission();
        }

        void onWinningStatus_4()
        {
            testBT = new byte[] { 0x14, 0x00, 0x98, 0x7D, 0xE4, 0x00, 0x00, 0x0F, 0xA0, 0x33, 0x03 };
            sendPlayMission();
        }

        void onWinningStatus_5()
        {
            testBT = new byte[] { 0x14, 0x00, 0x98, 0x85, 0xB4, 0x00, 0x00, 0x27, 0x10, 0x44, 0x04 };
            sendPlayMission();
        }

        void onWinningStatus_6()
        {
            testBT = new byte[] { 0x14, 0x00, 0x98, 0x3A, 0xB4, 0x00, 0x00, 0x07, 0xD0, 0x55, 0x05 };
            sendPlayMission();
        }

        void onWinningStatus_7()
        {
            testBT = new byte[] { 0x14, 0x00, 0x98, 0x8A, 0x64, 0x00, 0x00, 0x03, 0xE8, 0x66, 0x06 };
            sendPlayMission();
        }

        void onWinningStatus_8()
        {
            testBT = new byte[] { 0x14, 0x00, 0x98, 0x85, 0xB4, 0x00, 0x00, 0x01, 0x2C, 0x12, 0x02 };
            sendPlayMission();
        }

        /// <summary>
        /// Case 9 of onSpinStart and the last OnGUI button both land here. It is the final step
        /// before MissionIndex wraps.
        /// </summary>
        void onWinningStatus_9()
        {
            testBT = new byte[] { 0x14, 0x00, 0x98, 0x71, 0x64, 0x00, 0x00, 0x01, 0xF4, 0x66, 0x03 };
            sendPlayMission();
        }
    }
}
