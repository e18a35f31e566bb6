/*
 * Hosts the game inside a GameInstance. Awake picks the offline or online connection component by
 * IsOffline. Start hands that connection to the GameManager and activates only the matching
 * connection object. The overridden callbacks forward initial data and network packets to that
 * connection. A separate extension maps prize values to reel symbols.
 */
using UnityEngine;

namespace Evdevia
{
    /// <summary>
    /// Maps each Prize to the reel Symbol shown for it: both cherry prizes give CHERRY, and any
    /// Prize not listed, such as NONE_PRIZE, falls to Symbol.NONE.
    /// </summary>
    public static class EnumExtensions
    {
        public static PachiSlot.Symbol ConvertToSymbol(this PachiSlot.Prize prize)
        {
            switch (prize)
            {
                case PachiSlot.Prize.NONE : return PachiSlot.Symbol.NONE;
                case PachiSlot.Prize.BLACK_BAR_BONUS : return PachiSlot.Symbol.BLACK_BAR;
                case PachiSlot.Prize.BLUE_SEVEN_BONUS : return PachiSlot.Symbol.BLUE_SEVEN;
                case PachiSlot.Prize.RED_SEVEN_BONUS : return PachiSlot.Symbol.RED_SEVEN;
                case PachiSlot.Prize.WATERMELON : return PachiSlot.Symbol.WATEWRMELON;
                case PachiSlot.Prize.CHERRY_2_SCORE : return PachiSlot.Symbol.CHERRY;
                case PachiSlot.Prize.CHERRY_4_SCORE : return PachiSlot.Symbol.CHERRY;
                case PachiSlot.Prize.BELL : return PachiSlot.Symbol.BELL;
                case PachiSlot.Prize.REPLAY : return PachiSlot.Symbol.REPLAY;
                default : return PachiSlot.Symbol.NONE;
            }
        }
    }
    
    public class Game : GameInstance
    {
        [SerializeField] private bool IsOffline;
        [SerializeField] public GameManager Manager;

        [SerializeField] private GameObject OnlineConnection;
        [SerializeField] private GameObject OfflineConnection;

        [SerializeField] private UICamera OfflineUICamera;
        [SerializeField] private AudioListener OfflineAudioListener;

        private IGameConnection mCurrentConnection;
        

        public void Awake()
        {
            if (IsOffline)
            {
                // Only offline mode caps the frame rate, at 33 frames per second; online mode
                // leaves the setting as it was.
                Application.targetFrameRate = 33;
                // The chosen GameObject must carry a component implementing IGameConnection, or
                // mCurrentConnection stays null and the forwarding calls below fail.
                mCurrentConnection = OfflineConnection.GetComponent<IGameConnection>();
            }
            else
            {
                mCurrentConnection = OnlineConnection.GetComponent<IGameConnection>();
            }
        }

        // Use this for initialization
        void Start()
        {
            // Start runs after every Awake, so mCurrentConnection is already set when the manager
            // receives it.
            Manager.Connection = mCurrentConnection;
            Manager.SetOfflineMode(IsOffline);

            if (IsOffline)
            {
                OfflineUICamera.enabled = true;
                OfflineAudioListener.enabled = true;
                OnlineConnection.SetActive(false);
                OfflineConnection.SetActive(true);
            }
            else
            {
                OfflineUICamera.enabled = false;
                OfflineAudioListener.enabled = false;
                OnlineConnection.SetActive(true);
                OfflineConnection.SetActive(false);
            }
        }

        public override void gameInitialData(byte[] data)
        {
            mCurrentConnection.RecvInit(data);
        }

        public override void NetworkHandle(ref byte[] data)
        {
            mCurrentConnection.RecvData(data);
        }

        public override void backToSelector()
        {
            // Returning to the selector resets the manager's state but keeps the same connection.
            Manager.ResetSate();
        }
    }
}
