/*
 * Drives scripted test rounds for Game06 through Game06Center. Each scenario button walks a
 * three-step cycle held in Betcount. The first press sends a short code with Betcount 1 and isDeal
 * false, the second sends a full 22-entry code with Betcount 2 and isDeal true, and a third press
 * resets. With IsDefault set, each button uses its own fixed arrays; otherwise every button sends
 * the same arrays built from the Inspector fields. Reset returns to step 0 and resets CheckCard,
 * the seven card animations found in Awake, and the game center.
 */
using UnityEngine;

namespace Game06
{
    public class Game06BtnTestAward : MonoBehaviour
	{
        private Game06Center gameCenter;
        //預設下一個步驟
        private int Betcount;

        private string[] MissionCode;
        private bool isDeal;
        public Game06CheckCard CheckCard;

        /// <summary>
        /// True picks each button's built-in arrays; false builds the arrays from the public fields
        /// below on every click.
        /// </summary>
        public bool IsDefault;

        /// <summary>
        /// Used only when IsDefault is false; BetArea and the card strings are copied into the
        /// array as they are.
        /// </summary>
        public string BetArea = "1";
        public string Card01 = "103";
        public string Card02 = "121";
        public string Card03 = "132";
        public string Card04 = "51";
        public string Card05 = "82";
        public string Card06 = "01";
        public string Card07 = "10";
        /// <summary>
        /// Sent as two base-256 pieces, high first: 200 gives "0","200", and 1000 gives "3","232".
        /// </summary>
        public int TotalBet = 200;
        /// <summary>
        /// Sent as three pieces: 600 gives 600/65536 = 0, 600/256%256 = 2 and 600%256 = 88.
        /// </summary>
        public int NormalWinMoney = 600;
        public int NormalWinAward = 7;
        public int BonusWinAward;
        public int BonusWinMoney;
        /// <summary>
        /// Sent as four pieces: 70000 gives "0","1","17","112".
        /// </summary>
        public int FinalWinMoney;

        private Game06MyAnim[] cards = new Game06MyAnim[7];

        private void Awake()
        {
            // Both lookups use fixed scene paths, so Game06/GameRoot and Cards with children Card1
            // to Card7 must exist when Awake runs; a missing one leaves a null that the
            // GetComponent call fails on.
            this.gameCenter = GameObject.Find("Game06/GameRoot").GetComponent<Game06Center>();
            //Car1」-「Card7」のアニメだけ格納
            GameObject t_AnimObj = GameObject.Find("Game06/GameRoot/GamePanel/Cards");
            for (int i = 0; i < 7; i++)
            {
                this.cards[i] = t_AnimObj.transform.Find(string.Format("Card{0}", i + 1)).GetComponent<Game06MyAnim>();
            }
        }
		
		/// <summary>
		/// obj.name selects the scenario; a name not listed falls through without sending anything.
		/// </summary>
		public void OnButtonClick(GameObject obj)
		{
            // Runs on every click before the switch, even for Btn_Restart or an unknown name,
            // using the Betcount left by the previous click. A Betcount of 0 builds BetArea,
            // Card01 and Card03, 1 builds the full array, and 2 keeps the previous array.
            if (!this.IsDefault)
            {
                // The full array holds BetArea, seven cards, TotalBet in 2 pieces, NormalWinMoney
                // in 3, NormalWinAward, BonusWinAward, BonusWinMoney in 3 and FinalWinMoney in 4.
                // A TotalBet of 65536 or more makes its high piece exceed 255, and money fields
                // above 16777215 do the same.
                if(Betcount==0)
                    MissionCode = new string[] { BetArea, Card01, Card03 };
                else if (Betcount == 1)//7枚揃い
                    MissionCode = new string[] { BetArea, Card01, Card02, Card03, Card04, Card05, Card06, Card07, (TotalBet / 256).ToString(), (TotalBet % 256).ToString(), (NormalWinMoney / (256 * 256)).ToString(), (NormalWinMoney / 256 % 256).ToString(), (NormalWinMoney % 256).ToString(), NormalWinAward.ToString(),BonusWinAward.ToString(), (BonusWinMoney / (256 * 256)).ToString(), (BonusWinMoney / 256 % 256).ToString(), (BonusWinMoney % 256).ToString(), (FinalWinMoney / (256 * 256 * 256)).ToString(), (FinalWinMoney / (256 * 256) % 256).ToString(), (FinalWinMoney / 256 % 256).ToString(), (FinalWinMoney % 256).ToString() };
            }
            string btnName =obj.name;
			switch(btnName)
			{
                //セブンフォー
                case "Btn_SevenFour":
                    // First press: goes to step 1 with isDeal false and sends the short code.
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "73", "71" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        // Second press: goes to step 2 with isDeal true and sends the full code.
                        // Step 2 is never entered without isDeal true, so the third branch always
                        // applies on the next press.
                        Betcount = 2;
                        isDeal = true;

                        // Built-in deal arrays follow the same 22-slot layout as the
                        // Inspector-built one. In every default pair, the first-step entries
                        // reappear as slots 0, 1 and 3 here, matching BetArea, Card01 and Card03.
                        // Every such array ends with the same four entries and carries "3","32" in
                        // the TotalBet slots.
                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "73", "72", "71", "70", "82", "82", "41", "3", "32", "0", "156", "64", "4", "41", "18", "79", "128", "0", "21", "112", "212" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                        Betcount = 2;

                    }
                    else if (isDeal == true && Betcount == 2)
                    {
                        // Third press clears everything for the next round.
                        Reset();
                    }
                    break;
                //ロイヤルフラッシュ
                case "Btn_RoyalFlush":
                    // Same three-step cycle; only the default arrays differ, and this first-step
                    // one is shared with Btn_Flush.
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "123" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        //JOKERだけるあり
                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "103", "123", "93", "133", "13", "03", "3", "32", "6", "26", "128", "1", "1", "15", "222", "128", "0", "21", "112", "212" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (isDeal == true && Betcount == 2)
                    {
                        Reset();
                    }
                    break;
                //ファイブオブアカインド
                case "Btn_FiveofKind":
                    // This default first-step code is also used by Btn_PosFour, Btn_NegFour,
                    // Btn_FullHouse and Btn_TwoPair.
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "112" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "110", "112", "01", "03", "52", "63", "3", "32", "2", "113", "0", "2", "2", "3", "169", "128", "0", "21", "112", "212" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (isDeal == true && Betcount == 2)
                    {
                        Reset();
                    }
                    break;

                //ストレートフラッシュ
                case "Btn_StraightFlush":
                    // Default first-step code shared with Btn_Straight.
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "131", "121" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        //JOKERだけるあり

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "131", "01", "121", "101", "11", "62", "82", "3", "32", "1", "119", "0", "3", "3", "3", "13", "64", "0", "21", "112", "212" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (isDeal == true && Betcount == 2)
                    {
                        Reset();
                    }
                    break;
                //ポジフォー
                case "Btn_PosFour":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "112" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        //ポンとカンあり
                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "111", "112", "110", "121", "122", "53", "3", "32", "0", "156", "64", "4", "42", "1", "212", "192", "0", "21", "112", "212" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (isDeal == true && Betcount == 2)
                    {
                        Reset();
                    }
                    break;
                //ネグフォー
                case "Btn_NegFour":
                    // The default first-step code and the first four deal entries match
                    // Btn_PosFour; the two differ from the fifth deal entry on.
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "112" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "111", "112", "52", "60", "02", "13", "3", "32", "0", "156", "64", "4", "43", "0", "156", "64", "0", "21", "112", "212" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (isDeal == true && Betcount == 2)
                    {
                        Reset();
                    }
                    break;
                //フルハウス
                case "Btn_FullHouse":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "112" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                       
                        // Here the four bonus slots (BonusWinAward and the three BonusWinMoney
                        // pieces) are "0", as in the Flush, Straight, ThreeofKind and TwoPair
                        // defaults.
                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "110", "112", "93", "92", "52", "61", "3", "32", "0", "21", "224", "5", "0", "0", "0", "0", "0", "21", "112", "212" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (isDeal == true && Betcount == 2)
                    {
                        Reset();
                    }
                    break;
                //フラッシュ
                case "Btn_Flush":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;

                        if (this.IsDefault)
                            MissionCode =new string[] { "1", "113", "123" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "53", "123", "93", "131", "12", "03", "3", "32", "0", "15", "160", "6", "0", "0", "0", "0", "0", "21", "112", "212" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (isDeal == true && Betcount == 2)
                    {
                        Reset();
                    }
                    break;
                //ストレート
                case "Btn_Straight":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "131", "121" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "131", "52", "121", "102", "112", "30", "90", "3", "32", "0", "9", "96", "7", "0", "0", "0", "0", "0", "21", "112", "212" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (isDeal == true && Betcount == 2)
                    {
                        Reset();
                    }
                    break;
                //スリーカード
                case "Btn_ThreeofKind":
                    // Like Btn_SevenFour, this default first-step code is used by no other button.
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "62" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        //ポンとカンあり
                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "110", "62", "90", "102", "13", "03", "3", "32", "0", "6", "64", "8", "0", "0", "0", "0", "0", "21", "112", "212" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (isDeal == true && Betcount == 2)
                    {
                        Reset();
                    }
                    break;
                //ツーペア
                case "Btn_TwoPair":
                    // With IsDefault false, this sends the same Inspector arrays as every other
                    // scenario button.
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "112" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (this.IsDefault)
                            MissionCode = new string[] { "1", "113", "52", "112", "53", "61", "81", "102", "3", "32", "0", "3", "32", "9", "0", "0", "0", "0", "0", "21", "112", "212" };
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (isDeal == true && Betcount == 2)
                    {
                        Reset();
                    }
                    break;
                // Resets from any step, including between the two sends.
                case "Btn_Restart":
                    Reset();
                    break;
            }
            
		}

        /// <summary>
        /// The one-entry MissionCode is replaced before the next send, since each click either
        /// rebuilds it or has a default branch assign it. isDeal is left as is, and the next first
        /// press clears it.
        /// </summary>
        private void Reset()
        {
            this.Betcount = 0;
            MissionCode = new string[] { string.Empty };
            // CheckCard is an Inspector reference and must be assigned before a reset.
            this.CheckCard.Reset();
       

            for (int i = 0; i < 7; i++)
            {
                this.cards[i].CardReset();
            }
            // Game06Center's restart runs after the check-card and card visuals are reset.
            this.gameCenter.GuiBtnRestart();
        }
	}
}
