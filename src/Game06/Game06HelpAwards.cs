/*
 * Shows the award tables of a help page. It has two groups of award buttons, N with nine frames
 * and B with six, and each group has its own card image and description label. OnButtonClick picks
 * the case by the clicked object's name. It lights the chosen frame ("bud_01" for N, "bud_02" for
 * B), sets every other frame of that group to "mask", and swaps in that hand's card sprite and
 * rule text. A click in one group leaves the other group as it is. Awake and the "btnInfo" case
 * both select the first entry of each group.
 */
using Public;
using UnityEngine;

namespace Game06
{
    /// <summary>
    /// 遊戲教學頁
    /// </summary>
    public class Game06HelpAwards : MonoBehaviour
    {
        /// <summary>
        /// Only indexes 0 to 8 are used, one per N case in switch order from royal flush to two
        /// pair, so an array set in the inspector needs at least nine buttons.
        /// </summary>
        public UIButton[]              BtnFrames_N = new UIButton[9];
        /// <summary>
        /// Only indexes 0 to 5 are used, one per B case from the four sevens to the joker four of a
        /// kind, so at least six buttons are needed.
        /// </summary>
        public UIButton[]              BtnFrames_B = new UIButton[6];
        /// <summary>
        /// Each group has one card image and one text label, and the selected hand overwrites both.
        /// </summary>
        public UISprite                CardAward_N;
        public UISprite                CardAward_B;
        public UILabel                 CardAwardText_N;
        public UILabel                 CardAwardText_B;
        /// <summary>
        /// Only the first frame of each group gets its lit sprite here; the other frames keep
        /// whatever sprite they already had until a button is clicked.
        /// </summary>
        public void Awake()
        {
            this.CardAward_N.spriteName = "poker_royalflush";
            this.CardAward_B.spriteName = "poker_fourof7";
            this.BtnFrames_N[0].normalSprite = "bud_01";
            this.BtnFrames_B[0].normalSprite = "bud_02";
            this.CardAwardText_N.text   = "5張為點數連續又是同花色，且牌組為10、J、Q、K、A。";
            this.CardAwardText_B.text   = "正開4張7鐵支，不得含鬼牌。押滿4層800分則外送1,200,000星幣，" + "\r\n" +
                                          "如果沒押滿則每層以300,000星幣計算。";
        }
        /// <summary>
        /// Names that no case lists fall through the switch and change nothing.
        /// </summary>
        public void OnButtonClick(GameObject obj)
        {
            switch (obj.name)
            {   
                // N index 0, royal flush. The text describes five consecutive cards of one suit
                // made of 10, J, Q, K and A.
                case "Btn_N_RoyalFlush"    :
                    this.BtnFrames_N[0].normalSprite = "bud_01";
                    // This chained assignment sets the other eight N frames to "mask", so only one
                    // N frame stays lit. Every later case repeats the pattern with its own index
                    // left out.
                    this.BtnFrames_N[1].normalSprite = this.BtnFrames_N[2].normalSprite =
                    this.BtnFrames_N[3].normalSprite = this.BtnFrames_N[4].normalSprite =
                    this.BtnFrames_N[5].normalSprite = this.BtnFrames_N[6].normalSprite =
                    this.BtnFrames_N[7].normalSprite = this.BtnFrames_N[8].normalSprite = "mask";
                    this.CardAward_N.spriteName = "poker_royalflush";
                    this.CardAwardText_N.text   = "5張為點數連續又是同花色，且牌組為10、J、Q、K、A。";
                    break;
                // N index 1, five of a kind: four cards of one rank plus one joker, or three plus
                // two jokers.
                case "Btn_N_FiveAKind"     :
                    this.BtnFrames_N[1].normalSprite = "bud_01";
                    this.BtnFrames_N[0].normalSprite = this.BtnFrames_N[2].normalSprite =
                    this.BtnFrames_N[3].normalSprite = this.BtnFrames_N[4].normalSprite =
                    this.BtnFrames_N[5].normalSprite = this.BtnFrames_N[6].normalSprite =
                    this.BtnFrames_N[7].normalSprite = this.BtnFrames_N[8].normalSprite = "mask";
                    this.CardAward_N.spriteName = "poker_fiveplums";
                    this.CardAwardText_N.text   = "4張相同點數加上1張鬼牌，或3張相同點數加上2張鬼牌的牌組。";
                    break;
                // N index 2, straight flush: five consecutive cards of one suit.
                case "Btn_N_StraightFlush" :
                    this.BtnFrames_N[2].normalSprite = "bud_01";
                    this.BtnFrames_N[1].normalSprite = this.BtnFrames_N[0].normalSprite =
                    this.BtnFrames_N[3].normalSprite = this.BtnFrames_N[4].normalSprite =
                    this.BtnFrames_N[5].normalSprite = this.BtnFrames_N[6].normalSprite =
                    this.BtnFrames_N[7].normalSprite = this.BtnFrames_N[8].normalSprite = "mask";
                    this.CardAward_N.spriteName = "poker_straightflush";
                    this.CardAwardText_N.text   = "5張為點數連續又是同花色的牌組。";
                    break;
                // N index 3, four of a kind: four cards of the same rank.
                case "Btn_N_FourAKind"     :
                    this.BtnFrames_N[3].normalSprite = "bud_01";
                    this.BtnFrames_N[1].normalSprite = this.BtnFrames_N[2].normalSprite =
                    this.BtnFrames_N[0].normalSprite = this.BtnFrames_N[4].normalSprite =
                    this.BtnFrames_N[5].normalSprite = this.BtnFrames_N[6].normalSprite =
                    this.BtnFrames_N[7].normalSprite = this.BtnFrames_N[8].normalSprite = "mask";
                    this.CardAward_N.spriteName = "poker_fourofakind";
                    this.CardAwardText_N.text = "4張相同點數的牌組。";
                    break;
                // N index 4, full house: three of one rank plus two of another.
                case "Btn_N_FullHouse"     : 
                    this.BtnFrames_N[4].normalSprite = "bud_01";
                    this.BtnFrames_N[1].normalSprite = this.BtnFrames_N[2].normalSprite =
                    this.BtnFrames_N[3].normalSprite = this.BtnFrames_N[0].normalSprite =
                    this.BtnFrames_N[5].normalSprite = this.BtnFrames_N[6].normalSprite =
                    this.BtnFrames_N[7].normalSprite = this.BtnFrames_N[8].normalSprite = "mask";
                    this.CardAward_N.spriteName = "poker_fullhouse";
                    this.CardAwardText_N.text = "3張相同點數加上2張相同點數的牌組。";
                    break;
                // N index 5, flush: five cards of one suit.
                case "Btn_N_Flush"         : 
                    this.BtnFrames_N[5].normalSprite = "bud_01";
                    this.BtnFrames_N[1].normalSprite = this.BtnFrames_N[2].normalSprite =
                    this.BtnFrames_N[3].normalSprite = this.BtnFrames_N[4].normalSprite =
                    this.BtnFrames_N[0].normalSprite = this.BtnFrames_N[6].normalSprite =
                    this.BtnFrames_N[7].normalSprite = this.BtnFrames_N[8].normalSprite = "mask";
                    this.CardAward_N.spriteName = "poker_flush";
                    this.CardAwardText_N.text = "5張為同花色的牌組。";
                    break;
                // N index 6, straight: five consecutive ranks.
                case "Btn_N_Straight"      : 
                    this.BtnFrames_N[6].normalSprite = "bud_01";
                    this.BtnFrames_N[1].normalSprite = this.BtnFrames_N[2].normalSprite =
                    this.BtnFrames_N[3].normalSprite = this.BtnFrames_N[4].normalSprite =
                    this.BtnFrames_N[5].normalSprite = this.BtnFrames_N[0].normalSprite =
                    this.BtnFrames_N[7].normalSprite = this.BtnFrames_N[8].normalSprite = "mask";
                    this.CardAward_N.spriteName = "poker_straight";
                    this.CardAwardText_N.text = "5張為點數連續的牌組。";
                    break;
                // N index 7, three of a kind: three of one rank plus any two cards.
                case "Btn_N_ThreeAKind"    :
                    this.BtnFrames_N[7].normalSprite = "bud_01";
                    this.BtnFrames_N[1].normalSprite = this.BtnFrames_N[2].normalSprite =
                    this.BtnFrames_N[3].normalSprite = this.BtnFrames_N[4].normalSprite =
                    this.BtnFrames_N[5].normalSprite = this.BtnFrames_N[6].normalSprite =
                    this.BtnFrames_N[0].normalSprite = this.BtnFrames_N[8].normalSprite = "mask";
                    this.CardAward_N.spriteName = "poker_threeofakind";
                    this.CardAwardText_N.text = "3張相同點數加上2張任意牌的牌組。";
                    break;
                // N index 8, two pair. The text adds that one of the two pairs must be made of J,
                // Q, K or A.
                case "Btn_N_TwoPair"       : 
                     this.BtnFrames_N[8].normalSprite = "bud_01";
                    this.BtnFrames_N[1].normalSprite = this.BtnFrames_N[2].normalSprite =
                    this.BtnFrames_N[3].normalSprite = this.BtnFrames_N[4].normalSprite =
                    this.BtnFrames_N[5].normalSprite = this.BtnFrames_N[6].normalSprite =
                    this.BtnFrames_N[7].normalSprite = this.BtnFrames_N[0].normalSprite = "mask";
                    this.CardAward_N.spriteName = "poker_twopairs";
                    this.CardAwardText_N.text = "2組2張相同點數，並且任1組為J、Q、K、A所組成的牌組。";
                    break;
                // B index 0: four sevens dealt without jokers. Every B text names a bonus for
                // filling all 4 layers at 800 points, and that bonus is four times the per-layer
                // amount. Here it is 4 × 300,000 = 1,200,000 star coins.
                case "Btn_B_Seven"         : 
                    this.BtnFrames_B[0].normalSprite = "bud_02";
                    this.BtnFrames_B[1].normalSprite = this.BtnFrames_B[2].normalSprite =
                    this.BtnFrames_B[3].normalSprite = this.BtnFrames_B[4].normalSprite =
                    this.BtnFrames_B[5].normalSprite = "mask";
                    this.CardAward_B.spriteName      = "poker_fourof7";
                    this.CardAwardText_B.text        = "正開4張7鐵支，不得含鬼牌。押滿4層800分則外送1,200,000星幣，" + "\r\n" +
                                                       "如果沒押滿則每層以300,000星幣計算。";
                    break;
                // B index 1: royal flush, jokers allowed; 4 × 260,000 = 1,040,000.
                case "Btn_B_RoyalFlush"    :
                    this.BtnFrames_B[1].normalSprite = "bud_02";
                    this.BtnFrames_B[0].normalSprite = this.BtnFrames_B[2].normalSprite =
                    this.BtnFrames_B[3].normalSprite = this.BtnFrames_B[4].normalSprite =
                    this.BtnFrames_B[5].normalSprite = "mask";
                    this.CardAward_B.spriteName      = "poker_royalflush";
                    this.CardAwardText_B.text        = "開出10、J、Q、K、A同花順牌型，可含鬼牌。押滿4層800分則" + "\r\n" +
                                                       "外送1,040,000星幣，如果沒押滿則每層以260,000星幣計算。";
                    break;
                // B index 2: five of a kind with jokers; 4 × 60,000 = 240,000.
                case "Btn_B_FiveAKind"     :
                    this.BtnFrames_B[2].normalSprite = "bud_02";
                    this.BtnFrames_B[1].normalSprite = this.BtnFrames_B[0].normalSprite =
                    this.BtnFrames_B[3].normalSprite = this.BtnFrames_B[4].normalSprite =
                    this.BtnFrames_B[5].normalSprite = "mask";
                    this.CardAward_B.spriteName      = "poker_fiveplums";
                    this.CardAwardText_B.text        = "含鬼牌開出5張相同數字牌型。押滿4層800分則外送240,000星幣，" + "\r\n" +
                                                       "如果沒押滿則每層以60,000星幣計算。";
                    break;
                // B index 3: straight flush, jokers allowed; 4 × 50,000 = 200,000.
                case "Btn_B_StraightFlush" :
                    this.BtnFrames_B[3].normalSprite = "bud_02";
                    this.BtnFrames_B[1].normalSprite = this.BtnFrames_B[2].normalSprite =
                    this.BtnFrames_B[0].normalSprite = this.BtnFrames_B[4].normalSprite =
                    this.BtnFrames_B[5].normalSprite = "mask";
                    this.CardAward_B.spriteName      = "poker_straightflush";
                    this.CardAwardText_B.text        = "開出同花順牌型，可含鬼牌。押滿4層800分則外送200,000星幣，" + "\r\n" +
                                                       "如果沒押滿則每層以50,000星幣計算。";
                    break;
                // B index 4: four of a kind dealt without jokers; 4 × 30,000 = 120,000.
                case "Btn_B_FourAKind_Pos" : 
                    this.BtnFrames_B[4].normalSprite = "bud_02";
                    this.BtnFrames_B[1].normalSprite = this.BtnFrames_B[2].normalSprite =
                    this.BtnFrames_B[3].normalSprite = this.BtnFrames_B[0].normalSprite =
                    this.BtnFrames_B[5].normalSprite = "mask";
                    this.CardAward_B.spriteName      = "poker_fourofakind";
                    this.CardAwardText_B.text        = "正開鐵支，不得含鬼牌。押滿4層800分則外送120,000星幣，" + "\r\n" +
                                                       "如果沒押滿則每層以30,000星幣計算。";
                    break;
                // B index 5: four of a kind made with jokers; 4 × 10,000 = 40,000.
                case "Btn_B_FourAKind_Neg" :
                    this.BtnFrames_B[5].normalSprite = "bud_02";
                    this.BtnFrames_B[1].normalSprite = this.BtnFrames_B[2].normalSprite =
                    this.BtnFrames_B[3].normalSprite = this.BtnFrames_B[4].normalSprite =
                    this.BtnFrames_B[0].normalSprite = "mask";
                    this.CardAward_B.spriteName      = "poker_auxiliaryquads";
                    this.CardAwardText_B.text        = "含鬼牌開出4張相同數字牌型。押滿4層800分則外送40,000星幣，" + "\r\n" +
                                                       "如果沒押滿則每層以10,000星幣計算。";
                    break;
                // These navigation names are listed so that clicks on them explicitly leave both
                // groups unchanged.
                case "btnLeft"             :
                case "btnRight"            :
                case "btnClose"            :
                    break;
                // Puts both groups back to their first entries with the same sprites and texts
                // that Awake sets, and also lights N frame 0 and B frame 0.
                case "btnInfo"             :
                    this.CardAward_N.spriteName = "poker_royalflush";
                    this.BtnFrames_N[0].normalSprite = "bud_01";
                    this.BtnFrames_N[1].normalSprite = this.BtnFrames_N[2].normalSprite =
                    this.BtnFrames_N[3].normalSprite = this.BtnFrames_N[4].normalSprite =
                    this.BtnFrames_N[5].normalSprite = this.BtnFrames_N[6].normalSprite =
                    this.BtnFrames_N[7].normalSprite = this.BtnFrames_N[8].normalSprite = "mask";
                    this.CardAward_B.spriteName = "poker_fourof7";
                    this.BtnFrames_B[0].normalSprite = "bud_02";
                    this.BtnFrames_B[1].normalSprite = this.BtnFrames_B[2].normalSprite =
                    this.BtnFrames_B[3].normalSprite = this.BtnFrames_B[4].normalSprite =
                    this.BtnFrames_B[5].normalSprite = "mask";
                    this.CardAwardText_N.text   = "5張為點數連續又是同花色，且牌組為10、J、Q、K、A。";
                    this.CardAwardText_B.text   = "正開4張7鐵支，不得含鬼牌。押滿4層800分則外送1,200,000星幣，" + "\r\n" +
                                                  "如果沒押滿則每層以300,000星幣計算。";
                    break;
            }
        }
    }
}
