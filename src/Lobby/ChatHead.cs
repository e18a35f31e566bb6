/*
 * Plain data pairing a player name with an integer horizontal position.
 */
using UnityEngine;

namespace Lobby
{
    public class ChatHead
    {
        public int posX;
        public string playerName;

        public ChatHead(int a_posX, string a_playerName)
        {
            posX = a_posX;
            playerName = a_playerName;
        }
    }
}
