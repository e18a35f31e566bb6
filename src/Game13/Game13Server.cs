/*
 * Receives the game's network traffic as a registered service and dispatches each packet by its
 * first byte to a handler registered through RegisterHandle.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO; 


namespace Game13
{
    public class Game13Server : A.NetworkHandler
    {
        public delegate bool receiveDelegate(MemoryStream netinput);
        Dictionary<int, receiveDelegate> recvHandlers = new Dictionary<int, receiveDelegate>();

        public Game13Server(int nGameNO)
        {
			XMain.instance.addService(this, NetworkManager.CastGameService + nGameNO);
        }
        // public function
        public void RegisterHandle(int nProtocolType, receiveDelegate refCallBack)
        {
            // Registering a code again replaces the earlier handler instead of throwing on a
            // duplicate key.
            if(recvHandlers.ContainsKey(nProtocolType))
            {
                recvHandlers.Remove(nProtocolType);
            }
            recvHandlers.Add(nProtocolType, refCallBack);
        }

        public void UnRegisterHandle(int nProtocolType)
        {
            if(recvHandlers.ContainsKey(nProtocolType))
            {
                bool bRet = recvHandlers.Remove(nProtocolType);
            }
        }

        public override void receive(byte[] data)
        {
            receiveDelegate refResult = null;
            // The first byte selects the handler and is excluded from the stream it reads, which
            // starts at offset 1; packets whose code has no handler are dropped, and data needs at
            // least one byte.
            bool bRet = recvHandlers.TryGetValue((int)data[0], out refResult);
            if(bRet)
            {
                MemoryStream mss = new MemoryStream(data, 1, data.Length - 1);
                bool b = refResult(mss);
            }
        }

        public override void receiveGroup(byte[] data, A.GroupInfo group, A.PlayerInfo player) 
        {
        }

        public override void  tick()
        {            
        }
        //---------------------------------
        // 管理者來的 ACK
        public override void distroiedACK(string reason) 
        {
            // A teardown notice from the manager sends the player back to the lobby scene.
            XMain.instance.LoadSceneWithLoading("Lobby");
        }

        public override void startReconnect() 
        {            
        }

        public override void endReconnect()
        {            
        }

        public override void graphicThreadTick()
        {
        }
    }
}
