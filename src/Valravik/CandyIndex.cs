/*
 * Gives each candy kind a fixed integer index from 0 to 7, used as the type keys in the pay
 * tables. toString turns an index back into a display name for logs.
 */
using UnityEngine;
using UniRx;
using System;
using UnityEngine.UI;

namespace Valravik
{
    public class CandyIndex
    {
        public static int MELON = 0;
        public static int MINT = 1;
        public static int RED = 2;
        public static int ORANGE = 3;
        public static int WISTLE = 4;
        public static int CHOCO = 5;
        public static int WILD = 6;
        public static int BONUS = 7;

        public static String toString(int index)
        {
            // The cases use literal values rather than the fields above, so changing a field would
            // not change its name here. Each name ends with a space, and any other index returns
            // "NotExist ".
            switch (index)
            {
                case 0:
                    return "Melon ";
                case 1:
                    return "Mint ";
                case 2:
                    return "Red ";
                case 3:
                    return "Orange ";
                case 4:
                    return "Wistle ";
                case 5:
                    return "Choco ";
                case 6:
                    return "Wild ";
                case 7:
                    return "Bonus ";
                default:
                    return "NotExist ";
            }
        }
    }

}
