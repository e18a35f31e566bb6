using UnityEngine;

namespace Elmetra{
    /// <summary>
    /// Connects the network service callbacks to the game scene. Only receive and the destroy
    /// callback do anything.
    /// </summary>
    public class GameNetwork : A.NetworkHandler {

        [HideInInspector]
        public Game79Main m_Elmetra;

        public GameNetwork() {
        }

        //Use 
        public override void receive(byte[] Data) {
            m_Elmetra.NetworkManager(ref Data);
        }
        
        //Use
        public override void distroiedACK(string Reason) {
            // When the service is torn down, for any reason, the game returns to the lobby.
            XMain.instance.LoadSceneWithLoading("Lobby");
        }
        
        //not use
        public override void tick() {
        }
        
        //not use
        public override void endReconnect() {
        }
        
        //not use
        public override void startReconnect() {
        }
        
        //not use
        public override void graphicThreadTick() {
        }

        /// <summary>
        /// Sends a request of the scratch game (first byte the command: 20 buy, 21 leave, 23 show
        /// ended) on this service.
        /// </summary>
        public bool getCard79(byte[] data) {
            return Transmit(data);
        }

        //not use
        public override void receiveGroup(byte[] data, A.GroupInfo group, A.PlayerInfo player) {
        }
    }
}
