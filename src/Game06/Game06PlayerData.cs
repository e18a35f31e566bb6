/*
 * Static credit and level values shared by all code in the process.
 */
using UnityEngine;

namespace Game06
{
    public class Game06PlayerData
    {
        public static long Credit = 300000;
        public static int Level = 50; //使用者等級
    }
}
