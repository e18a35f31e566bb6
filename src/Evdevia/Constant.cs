/*
 * Shared string keys that name battle, bonus and jackpot counters, the island state, the prize
 * color and the omen value, grouped under Constant.StringValue.
 */
namespace Evdevia
{
    public static class Constant
    {
        public static class StringValue
        {
            public static readonly string BATTLE_ROUND_NUMBER = "Battle_Round_Number";
            public static readonly string BATTLE_MINION_NUMBER = "Battle_Minion_Number";
            public static readonly string BATTLE_DEFEATED_NUMBER = "Battle_Defeated_Number";
            public static readonly string BATTLE_REMAINING_NUMBER = "Battle_Remaining_Number";
            
            public static readonly string BONUS_ROUND_NUMBER = "Bonus_Round_Number";
            public static readonly string BONUS_SCORE_NUMBER = "Bonus_Score_Number";

            public static readonly string JACKPOT_SCORE_NUMBER = "Jackpot_Score_Number";

            public static readonly string ISLAND_STATE = "Island_State";
            
            /// <summary>
            /// Here the field name and its value differ: code that uses Prize_Color gets the key
            /// "Color".
            /// </summary>
            public static readonly string Prize_Color = "Color";
            
            public static readonly string Omen = "Omen";
        }
    }

}
