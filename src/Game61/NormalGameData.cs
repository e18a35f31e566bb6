/*
 * Declares a plain data holder: one integer field and two public lists that start empty rather
 * than null.
 */
namespace Game61 {
    using UnityEngine;
    using System.Collections.Generic;
    
    
    public class NormalGameData {
        
        public int IWinMoney;
        
        /// <summary>
        /// Lists are created here, so code can add items right after construction without a null
        /// check.
        /// </summary>
        public System.Collections.Generic.List<GameSlotSet> GameSlotSets = new System.Collections.Generic.List<GameSlotSet>();
        
        public System.Collections.Generic.List<int> PlayIcons = new System.Collections.Generic.List<int>();
    }
}
