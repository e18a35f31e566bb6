/*
 * Holds scripted card deals as fixed byte arrays that other code reads through the Get/To accessor
 * methods, and lets a test screen adjust them before play. Awake fills the record array once,
 * loads preset 6 and shows the start panel; pressing Space or the Setting_GameStart button swaps
 * to the game panel. SetState is the single button handler: it routes on the clicked object's name
 * to step a counter with wraparound and refresh its label, to reload one of six presets, or to
 * write a chosen card into a deal array. The State_n presets and FillBankerCards share the
 * iBankerCount, iBankerSum and setValue fields to rebuild the banker deal.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game31
{
    /// <summary>
    /// Card bytes computed in this class follow ((number - 1) * 4) + 1 + suit, with number 1 to 13
    /// and suit 0 to 3, giving 1 to 52; for example number 7 with suit 0 gives 24 + 1 + 0 = 25, and
    /// number 13 with suit 3 gives 48 + 1 + 3 = 52.
    /// </summary>
    public class Game31TestModData : MonoBehaviour
    {
        /// <summary>
        /// Shows the Chinese description of the preset currently picked by Left_State/Right_State;
        /// it is rewritten whenever iDefaultState changes.
        /// </summary>
        public UILabel uState_Decription;
        public UILabel uDefaultState;
        /// <summary>
        /// Preset index kept in 1 to 6 by wraparound. Only Setting_GameState reads it, so stepping
        /// it alone changes the label but no deal array.
        /// </summary>
        int iDefaultState;

        public UILabel uGetOneNum;
        /// <summary>
        /// Card number 1 to 13 used only when Setting_GetnewCard writes GetNewOneGame_ary[2].
        /// </summary>
        int iGetOneNum;

        public UILabel uGetOneStyle;
        /// <summary>
        /// Suit 0 to 3 for the same card; 0 to 3 show as spades, hearts, diamonds and clubs on
        /// uGetOneStyle.
        /// </summary>
        int iGetOneStyle;

        public UILabel uBankerSum;
        /// <summary>
        /// Banker total; each State_n preset sets it before its banker loop, and FillBankerCards
        /// reads it to size the last banker card.
        /// </summary>
        int iBankerSum;

        public UILabel uBankerCount;
        /// <summary>
        /// Number of banker cards, kept in 2 to 8 by the buttons. The banker deal array holds 6 +
        /// this many bytes: six leading bytes, then one byte per banker card from index 6.
        /// </summary>
        int iBankerCount;

        public UILabel uDoubleNum;
        /// <summary>
        /// Card number 1 to 13 written into DoubleGame_ary[2] by Setting_DoubleGetCard.
        /// </summary>
        int iDoubleNum;

        public UILabel uDoubleStyle;
        /// <summary>
        /// Suit 0 to 3 paired with iDoubleNum in the same byte.
        /// </summary>
        int iDoubleStyle;

        public UILabel uPairOneNum;
        /// <summary>
        /// Card number 1 to 13 written into ToPairForGetNewCardGame_ary[2] by Setting_PairGetCard.
        /// </summary>
        int iPairOneNum;

        public UILabel uPairOneStyle;
        /// <summary>
        /// Suit 0 to 3 paired with iPairOneNum in the same byte.
        /// </summary>
        int iPairOneStyle;

        /// <summary>
        /// Game panel; hidden in Awake and shown by Space or Setting_GameStart, always toggled
        /// opposite GameStart.
        /// </summary>
        public GameObject GameCenter;
        public GameObject GameStart;
        /// <summary>
        /// Loop counter shared by every banker fill loop; it is a field rather than a local, so
        /// each loop resets it to 1 before use.
        /// </summary>
        int setValue;
        /// <summary>
        /// Fixed 31-byte record, filled at every index by SetRecordInit and not changed anywhere
        /// else here.
        /// </summary>
        byte[] ToRefreshRecordGame_ary = new byte[31];
        /// <summary>
        /// Every preset overwrites all ten bytes, so switching presets leaves nothing from the
        /// previous one.
        /// </summary>
        byte[] FirstStartGame_ary = new byte[10];
        byte[] DoubleGame_ary = new byte[7];
        byte[] GetNewOneGame_ary = new byte[3];
        /// <summary>
        /// Ten bytes long, but the presets write only indices 0 to 8; index 9 keeps the zero it was
        /// allocated with.
        /// </summary>
        byte[] ToSeparateGame_ary = new byte[10];
        byte[] ToPairForGetNewCardGame_ary = new byte[7];
        /// <summary>
        /// This initial 14-byte array is replaced in Awake by State_6, which allocates a 12-byte
        /// one; its length later varies from 8 to 14.
        /// </summary>
        byte[] ToStopCardGame_ary = new byte[14];
        /// <summary>
        /// Five bytes, rewritten identically by every preset.
        /// </summary>
        byte[] ToInsuranceCardGame_ary = new byte[5];
        /// <summary>
        /// Static handle set in Awake so other code can reach this component without a scene
        /// lookup; a second instance's Awake would overwrite it.
        /// </summary>
        public static Game31TestModData m_Instance = null;
        /// <summary>
        /// Order matters: the record and preset 6 must be loaded before the labels are set, so that
        /// iDefaultState and its description match the deal already in the arrays.
        /// </summary>
        void Awake()
        {
            // GetComponent on the same GameObject returns this component, so this amounts to
            // storing this.
            m_Instance = GetComponent<Game31TestModData>();

            //-----------------------------------------------------
            SetRecordInit();
            //-----------------------------------------------------
            State_6();
            //紀錄上個狀態
            iDefaultState = 6;
            // Set after State_6 runs so that the displayed preset number agrees with the deal just
            // loaded.
            uDefaultState.text = "" + iDefaultState;
            uState_Decription.text = "6、首三張莊家J，玩家5、5，莊家共6張18點。";
            //-----------------------------------------------------
            iGetOneNum = 1;
            // Each card picker starts at number 1, suit 0, and its label text is written directly
            // to match suit 0.
            iGetOneStyle = 0;
            uGetOneNum.text = "" + iGetOneNum;
            uGetOneStyle.text = "黑桃";

            //-----------------------------------------------------
            iDoubleNum = 1;
            iDoubleStyle = 0;
            uDoubleNum.text = "" + iDoubleNum;
            uDoubleStyle.text = "黑桃";
            //-----------------------------------------------------
            iPairOneNum = 1;
            iPairOneStyle = 0;
            uPairOneNum.text = "" + iPairOneNum;
            uPairOneStyle.text = "黑桃";
            //更改GameStart--GameCenter切換
            GameStart.SetActive(true);
            GameCenter.SetActive(false);
        }
        //--------------------------切換介面-------------------------------
        void Update()
        {
            // Checked every frame; only one panel is ever active after the switch, and pressing
            // Space again just repeats the same activation.
            if (Input.GetKeyDown(KeyCode.Space)) {
                GameCenter.SetActive(true);
                GameStart.SetActive(false);
            }

        }
        //--------------------------紀錄-------------------------------
        public byte[] GetRecord() { return ToRefreshRecordGame_ary; }
        //--------------------------發牌狀態-------------------------------
        public byte[] GetFirstStartGame() { return FirstStartGame_ary; }
        /// <summary>
        /// Each accessor returns the field's array itself, not a copy, so a caller's writes change
        /// the stored deal, and a caller holding an old reference will not see arrays that a preset
        /// later replaces.
        /// </summary>
        public byte[] GetDoubleGame() { return DoubleGame_ary; }
        public byte[] GetNewOneGame() { return GetNewOneGame_ary; }
        public byte[] ToSeparateGame() { return ToSeparateGame_ary; }
        public byte[] ToPairForGetNewCardGame() { return ToPairForGetNewCardGame_ary; }
        /// <summary>
        /// Returns whichever array the last preset or Setting_BankerCard stored; its length is 6 +
        /// the banker card count at that time, between 8 and 14.
        /// </summary>
        public byte[] ToStopCardGame(int BankerFirstCardNum)
        {
            return ToStopCardGame_ary;
        }
        public byte[] ToInsuranceCardGame() { return ToInsuranceCardGame_ary; }
        //--------------------------切換設定數值-------------------------------
        public void SetState(GameObject obj)
        {
            // Routes on the clicked object's name; a name matching no case falls through and
            // changes nothing.
            switch (obj.name)
            {
                //--------------------------選擇狀態-------------------------------
                case "Left_State":
                    // Wraps downward: stepping left from 1 gives 0, which resets to 6.
                    iDefaultState--;
                    if (iDefaultState < 1) iDefaultState = 6;
                    uDefaultState.text = "" + iDefaultState;
                    // Only the description changes here; the deal arrays stay as they were until
                    // Setting_GameState is pressed.
                    if (iDefaultState == 1)
                        uState_Decription.text = "1、首三張莊家10，玩家6、7，莊家共8張21點。";
                    else if (iDefaultState == 2)
                        uState_Decription.text = "2、首三張莊家10，玩家7、7，莊家共8張18點。";
                    else if (iDefaultState == 3)
                        uState_Decription.text = "3、首三張莊家A，玩家7、7，莊家共2張BJ。";
                    else if (iDefaultState == 4)
                        uState_Decription.text = "4、首三張莊家A，玩家A、12，莊家共2張BJ點。";
                    else if (iDefaultState == 5)
                        uState_Decription.text = "5、首三張莊家10，玩家A、12，莊家共5張19點。";
                    else if (iDefaultState == 6)
                        uState_Decription.text = "6、首三張莊家J，玩家5、5，莊家共6張18點。";
                    break;
                case "Right_State":
                    iDefaultState++;
                    // Wraps upward: stepping right from 6 gives 7, which resets to 1.
                    if (iDefaultState > 6) iDefaultState = 1;
                    uDefaultState.text = "" + iDefaultState;
                    if (iDefaultState == 1)
                        uState_Decription.text = "1、首三張莊家10，玩家6、7，莊家共8張21點。";
                    else if (iDefaultState == 2)
                        uState_Decription.text = "2、首三張莊家10，玩家7、7，莊家共8張18點。";
                    else if (iDefaultState == 3)
                        uState_Decription.text = "3、首三張莊家A，玩家7、7，莊家共2張BJ。";
                    else if (iDefaultState == 4)
                        uState_Decription.text = "4、首三張莊家A，玩家A、12，莊家共2張BJ點。";
                    else if (iDefaultState == 5)
                        uState_Decription.text = "5、首三張莊家10，玩家A、12，莊家共5張19點。";
                    else if (iDefaultState == 6)
                        uState_Decription.text = "6、首三張莊家J，玩家5、5，莊家共6張18點。";
                    break;
                //--------------------------牌局一發牌前-------------------------------
                case "Left_GetNewNum":
                    iGetOneNum--;
                    // Number wraps within 1 to 13; left from 1 goes to 13, right from 13 goes to
                    // 1.
                    if (iGetOneNum < 1) iGetOneNum = 13;
                    uGetOneNum.text = "" + iGetOneNum;
                    break;
                case "Right_GetNewNum":
                    iGetOneNum++;
                    if (iGetOneNum > 13) iGetOneNum = 1;
                    uGetOneNum.text = "" + iGetOneNum;
                    break;
                case "Left_GetNewStyle":
                    iGetOneStyle--;
                    // Suit wraps within 0 to 3, and the label ladder below maps each value to its
                    // suit name.
                    if (iGetOneStyle < 0) iGetOneStyle = 3;
                    if (iGetOneStyle == 0) uGetOneStyle.text = "黑桃";
                    else if (iGetOneStyle == 1) uGetOneStyle.text = "紅心";
                    else if (iGetOneStyle == 2) uGetOneStyle.text = "方塊";
                    else if (iGetOneStyle == 3) uGetOneStyle.text = "梅花";
                    break;
                case "Right_GetNewStyle":
                    iGetOneStyle++;
                    if (iGetOneStyle > 3) iGetOneStyle = 0;
                    if (iGetOneStyle == 0) uGetOneStyle.text = "黑桃";
                    else if (iGetOneStyle == 1) uGetOneStyle.text = "紅心";
                    else if (iGetOneStyle == 2) uGetOneStyle.text = "方塊";
                    else if (iGetOneStyle == 3) uGetOneStyle.text = "梅花";
                    break;
                //--------------------------莊家設定-------------------------------
                case "Left_BankerSum":
                    iBankerSum--;
                    // The banker sum wraps within 17 to 22. Nothing here feeds it back into
                    // ToStopCardGame_ary. Only the State_* loops and Setting_BankerCard read iBankerSum.
                    if (iBankerSum < 17) iBankerSum = 22;
                    uBankerSum.text = "" + iBankerSum;
                    break;
                case "Right_BankerSum":
                    iBankerSum++;
                    if (iBankerSum > 22) iBankerSum = 17;
                    uBankerSum.text = "" + iBankerSum;
                    break;
                case "Left_BankerCount":
                    iBankerCount--;
                    // Count wraps within 2 to 8; left from 2 gives 1, which resets to 8, and right
                    // from 8 gives 9, which resets to 2.
                    if (iBankerCount < 2) iBankerCount = 8;
                    uBankerCount.text = "" + iBankerCount;
                    break;
                case "Right_BankerCount":
                    iBankerCount++;
                    if (iBankerCount > 8) iBankerCount = 2;
                    uBankerCount.text = "" + iBankerCount;
                    break;
                //--------------------------牌局二要牌-------------------------------
                case "Left_DoubleNum":
                    iDoubleNum--;
                    if (iDoubleNum < 1) iDoubleNum = 13;
                    uDoubleNum.text = "" + iDoubleNum;
                    break;
                case "Right_DoubleNum":
                    iDoubleNum++;
                    if (iDoubleNum > 13) iDoubleNum = 1;
                    uDoubleNum.text = "" + iDoubleNum;
                    break;
                case "Left_DoubleStyle":
                    iDoubleStyle--;
                    if (iDoubleStyle < 0) iDoubleStyle = 3;
                    if (iDoubleStyle == 0) uDoubleStyle.text = "黑桃";
                    else if (iDoubleStyle == 1) uDoubleStyle.text = "紅心";
                    else if (iDoubleStyle == 2) uDoubleStyle.text = "方塊";
                    else if (iDoubleStyle == 3) uDoubleStyle.text = "梅花";
                    break;
                case "Right_DoubleStyle":
                    iDoubleStyle++;
                    if (iDoubleStyle > 3) iDoubleStyle = 0;
                    if (iDoubleStyle == 0) uDoubleStyle.text = "黑桃";
                    else if (iDoubleStyle == 1) uDoubleStyle.text = "紅心";
                    else if (iDoubleStyle == 2) uDoubleStyle.text = "方塊";
                    else if (iDoubleStyle == 3) uDoubleStyle.text = "梅花";
                    break;
                //--------------------------牌局三拿牌-------------------------------
                case "Left_PairNum":
                    iPairOneNum--;
                    if (iPairOneNum < 1) iPairOneNum = 13;
                    uPairOneNum.text = "" + iPairOneNum;
                    break;
                case "Right_PairNum":
                    iPairOneNum++;
                    if (iPairOneNum > 13) iPairOneNum = 1;
                    uPairOneNum.text = "" + iPairOneNum;
                    break;
                case "Left_PairStyle":
                    iPairOneStyle--;
                    if (iPairOneStyle < 0) iPairOneStyle = 3;
                    if (iPairOneStyle == 0) uPairOneStyle.text = "黑桃";
                    else if (iPairOneStyle == 1) uPairOneStyle.text = "紅心";
                    else if (iPairOneStyle == 2) uPairOneStyle.text = "方塊";
                    else if (iPairOneStyle == 3) uPairOneStyle.text = "梅花";
                    break;
                case "Right_PairStyle":
                    iPairOneStyle++;
                    if (iPairOneStyle > 3) iPairOneStyle = 0;
                    if (iPairOneStyle == 0) uPairOneStyle.text = "黑桃";
                    else if (iPairOneStyle == 1) uPairOneStyle.text = "紅心";
                    else if (iPairOneStyle == 2) uPairOneStyle.text = "方塊";
                    else if (iPairOneStyle == 3) uPairOneStyle.text = "梅花";
                    break;
                //--------------------------設定狀態RefreshGameState-------------------------------
                case "Setting_GameState":
                    // Reloading a preset overwrites all deal arrays and resets iBankerCount and
                    // iBankerSum, so any card set earlier through the Setting_ buttons is lost;
                    // single-card settings must be applied after this.
                    if (iDefaultState == 1)
                        State_1();
                    else if (iDefaultState == 2)
                        State_2();
                    else if (iDefaultState == 3)
                        State_3();
                    else if (iDefaultState == 4)
                        State_4();
                    else if (iDefaultState == 5)
                        State_5();
                    else if (iDefaultState == 6)
                        State_6();
                    break;
                //--------------------------設定牌-------------------------------
                case "Setting_GetnewCard":
                    // Only byte 2 of the array changes, using the class encoding; for example
                    // number 13 with suit 3 gives ((13 - 1) * 4) + 1 + 3 = 52.
                    GetNewOneGame_ary[2] = (byte)(((iGetOneNum - 1) * 4) + 1 + iGetOneStyle);
                    break;
                case "Setting_BankerCard":
                    // This allocates a new array sized 6 + iBankerCount, keeps the first seven
                    // bytes of the current deal and runs the same banker fill as the State_* methods.
                    byte[] oldStop = ToStopCardGame_ary;
                    // For example, a count of 5 gives an 11-byte array whose banker cards sit at
                    // indices 6 to 10.
                    ToStopCardGame_ary = new byte[6 + iBankerCount];
                    // Every array stored in this field has at least 8 bytes, so indices 0 to 6 can
                    // always be copied; index 6 keeps the preset's first banker card and
                    // FillBankerCards then writes indices 7 onward.
                    System.Array.Copy(oldStop, ToStopCardGame_ary, 7);
                    FillBankerCards();
                    break;
                case "Setting_DoubleGetCard":
                    // Rewrites only byte 2; bytes 0, 1 and 3 to 6 keep what the last preset wrote.
                    DoubleGame_ary[2] = (byte)(((iDoubleNum - 1) * 4) + 1 + iDoubleStyle);
                    break;
                case "Setting_PairGetCard":
                    // Same single-byte write as the two card settings above, using the pair
                    // picker's number and suit.
                    ToPairForGetNewCardGame_ary[2] = (byte)(((iPairOneNum - 1) * 4) + 1 + iPairOneStyle);
                    break;
                case "Setting_GameStart":
                    // Does the same panel switch as the Space key in Update.
                    GameCenter.SetActive(true);
                    GameStart.SetActive(false);
                    break;
            }
        }
        //狀態1
        void State_1()
        {
            // Each preset writes the same ten FirstStartGame_ary positions; the presets differ at
            // indices 1 to 3 and in how the banker deal is built.
            FirstStartGame_ary[0] = 31;
            FirstStartGame_ary[1] = 21;
            // Evaluates to 25, which by the class encoding is number 7, suit 0.
            FirstStartGame_ary[2] = (6 * 4) + 1 + 0;
            FirstStartGame_ary[3] = 37;
            FirstStartGame_ary[4] = 1;
            FirstStartGame_ary[5] = 1;
            FirstStartGame_ary[6] = 0;
            FirstStartGame_ary[7] = 118;
            FirstStartGame_ary[8] = 114;
            FirstStartGame_ary[9] = 148;
            // Both fields must be set before the loop below, which reads them to place and size
            // the banker cards.
            iBankerCount = 8;
            iBankerSum = 21;

            // A fresh array of 6 + iBankerCount = 14 bytes, leaving room for banker cards at
            // indices 6 to 13.
            ToStopCardGame_ary = new byte[14];
            ToStopCardGame_ary[0] = 39;
            // Evaluates to 57, one past the 1 to 52 range the card formula produces for numbers 1
            // to 13.
            ToStopCardGame_ary[1] = ((14 * 4) + 1 + 0);
            ToStopCardGame_ary[2] = 0;/*Crd*/
            ToStopCardGame_ary[3] = 75;
            ToStopCardGame_ary[4] = 42;
            ToStopCardGame_ary[5] = 131;
            ToStopCardGame_ary[6] = 37;
            setValue = 1;
            // With count 8 and sum 21: setValue 1 to 6 write 1 at indices 7 to 12, then setValue 7
            // writes ((21 - 10) - 7) * 4 + 1 = 17 at index 13.
            while (setValue < (int)iBankerCount)
            {
                // Only reached when the banker has exactly two cards, so the single added card
                // alone makes up the remainder.
                if ((iBankerCount - setValue) == 1 && setValue == 1)
                {
                    // A remainder of 11 writes byte 1; any other sum uses the number formula, for
                    // example sum 18 gives ((18 - 10) - 1) * 4 + 1 = 29.
                    if (iBankerSum - 10 == 11)
                    {
                        ToStopCardGame_ary[6 + setValue] = 1;
                    }
                    else
                    {
                        ToStopCardGame_ary[6 + setValue] = (byte)(((((iBankerSum - 10) - 1) * 4) + 1));
                    }
                }
                else if ((iBankerCount - setValue) != 1 && setValue < (int)iBankerCount)
                {
                    // Every card before the last is byte 1, the lowest value of the encoding.
                    ToStopCardGame_ary[6 + setValue] = 1;
                }
                else if ((iBankerCount - setValue) == 1 && setValue != 1)
                {//莊家剩最後一張,回傳值補足
                    // The last card takes what is left after the earlier cards: (sum - 10 -
                    // setValue) as the number, with suit 0.
                    ToStopCardGame_ary[6 + setValue] = (byte)(((((iBankerSum - 10) - setValue) * 4) + 1));
                }
                setValue++;
            }
            GetNewOneGame_ary[0] = 33;
            GetNewOneGame_ary[1] = 1;
            // By the class encoding, 2 is number 1 with suit 1.
            GetNewOneGame_ary[2] = 2;
            //
            DoubleGame_ary[0] = 24;
            DoubleGame_ary[1] = 1;
            DoubleGame_ary[2] = 2;
            DoubleGame_ary[3] = 0;
            DoubleGame_ary[4] = 75;
            DoubleGame_ary[5] = 42;
            DoubleGame_ary[6] = 131;
            //
            ToPairForGetNewCardGame_ary[0] = 35;
            ToPairForGetNewCardGame_ary[1] = 1;
            ToPairForGetNewCardGame_ary[2] = 2;
            ToPairForGetNewCardGame_ary[3] = 0;
            ToPairForGetNewCardGame_ary[4] = 75;
            ToPairForGetNewCardGame_ary[5] = 42;
            ToPairForGetNewCardGame_ary[6] = 131;
            //
            ToInsuranceCardGame_ary[0] = 40;
            ToInsuranceCardGame_ary[1] = 0;
            ToInsuranceCardGame_ary[2] = 75;
            ToInsuranceCardGame_ary[3] = 42;
            ToInsuranceCardGame_ary[4] = 131;
            //
            ToSeparateGame_ary[0] = 34;
            ToSeparateGame_ary[1] = 1;
            ToSeparateGame_ary[2] = 2;
            ToSeparateGame_ary[3] = 3;
            ToSeparateGame_ary[4] = 1;
            ToSeparateGame_ary[5] = 0;
            ToSeparateGame_ary[6] = 75;
            ToSeparateGame_ary[7] = 42;
            ToSeparateGame_ary[8] = 131;
        }
        //狀態2
        void State_2()
        {
            // Same layout as State_1, with a different hand at indices 1 and 2 and a banker total
            // of 18.
            FirstStartGame_ary[0] = 31;
            FirstStartGame_ary[1] = 25;
            FirstStartGame_ary[2] = 26;
            FirstStartGame_ary[3] = 37;
            FirstStartGame_ary[4] = 1;
            FirstStartGame_ary[5] = 1;
            FirstStartGame_ary[6] = 0;
            FirstStartGame_ary[7] = 118;
            FirstStartGame_ary[8] = 114;
            FirstStartGame_ary[9] = 148;
            iBankerCount = 8;
            iBankerSum = 18;
            ToStopCardGame_ary = new byte[14];
            ToStopCardGame_ary[0] = 39;
            ToStopCardGame_ary[1] = ((14 * 4) + 1 + 0);
            ToStopCardGame_ary[2] = 0;/*Crd*/
            ToStopCardGame_ary[3] = 75;
            ToStopCardGame_ary[4] = 42;
            ToStopCardGame_ary[5] = 131;
            ToStopCardGame_ary[6] = 37;
            setValue = 1;
            // With count 8 and sum 18, indices 7 to 12 get 1, and setValue 7 gives ((18 - 10) - 7)
            // * 4 + 1 = 5 at index 13.
            while (setValue < iBankerCount)
            {
                if ((iBankerCount - setValue) == 1 && setValue == 1)
                {
                    if (iBankerSum - 10 == 11)
                        ToStopCardGame_ary[6 + setValue] = 1;
                    else
                        ToStopCardGame_ary[6 + setValue] = (byte)(((((iBankerSum - 10) - 1) * 4) + 1));
                }
                else if ((iBankerCount - setValue) != 1 && setValue < iBankerCount)
                {
                    ToStopCardGame_ary[6 + setValue] = 1;
                }
                else if ((iBankerCount - setValue) == 1 && setValue != 1)
                {//莊家剩最後一張,回傳值補足
                    ToStopCardGame_ary[6 + setValue] = (byte)(((((iBankerSum - 10) - setValue) * 4) + 1));
                }
                setValue++;
            }
            GetNewOneGame_ary[0] = 33;
            GetNewOneGame_ary[1] = 1;
            // 27 by the class encoding is number 7 with suit 2.
            GetNewOneGame_ary[2] = 27;
            DoubleGame_ary[0] = 24;
            DoubleGame_ary[1] = 1;
            DoubleGame_ary[2] = 2;
            DoubleGame_ary[3] = 0;
            DoubleGame_ary[4] = 75;
            DoubleGame_ary[5] = 42;
            DoubleGame_ary[6] = 131;
            ToPairForGetNewCardGame_ary[0] = 35;
            ToPairForGetNewCardGame_ary[1] = 1;
            // 28 is number 7 with suit 3.
            ToPairForGetNewCardGame_ary[2] = 28;
            ToPairForGetNewCardGame_ary[3] = 0;
            ToPairForGetNewCardGame_ary[4] = 75;
            ToPairForGetNewCardGame_ary[5] = 42;
            ToPairForGetNewCardGame_ary[6] = 131;
            //Option, 0, Crd,Cst,HitCard
            ToInsuranceCardGame_ary[0] = 40;
            ToInsuranceCardGame_ary[1] = 0;
            ToInsuranceCardGame_ary[2] = 75;
            ToInsuranceCardGame_ary[3] = 42;
            ToInsuranceCardGame_ary[4] = 131;
            ToSeparateGame_ary[0] = 34;
            ToSeparateGame_ary[1] = 1;
            ToSeparateGame_ary[2] = 2;
            ToSeparateGame_ary[3] = 3;
            ToSeparateGame_ary[4] = 1;
            ToSeparateGame_ary[5] = 0;
            ToSeparateGame_ary[6] = 75;
            ToSeparateGame_ary[7] = 42;
            ToSeparateGame_ary[8] = 131;
        }
        //狀態3
        void State_3()
        {
            //莊家BJ
            FirstStartGame_ary[0] = 31;
            FirstStartGame_ary[1] = 25;
            FirstStartGame_ary[2] = 26;
            FirstStartGame_ary[3] = 2;
            FirstStartGame_ary[4] = 1;
            FirstStartGame_ary[5] = 1;
            FirstStartGame_ary[6] = 0;
            FirstStartGame_ary[7] = 118;
            FirstStartGame_ary[8] = 114;
            FirstStartGame_ary[9] = 148;
            // This preset sets the count to 2 but skips the loop and writes both banker bytes
            // directly into an 8-byte array.
            iBankerCount = 2;
            iBankerSum = 21;
            ToStopCardGame_ary = new byte[8];
            ToStopCardGame_ary[0] = 39;
            ToStopCardGame_ary[1] = ((14 * 4) + 1 + 0);
            ToStopCardGame_ary[2] = 0;/*Crd*/
            ToStopCardGame_ary[3] = 75;
            ToStopCardGame_ary[4] = 42;
            ToStopCardGame_ary[5] = 131;
            ToStopCardGame_ary[6] = 2;
            // 49 by the class encoding is number 13 with suit 0.
            ToStopCardGame_ary[7] = 49;
            GetNewOneGame_ary[0] = 33;
            GetNewOneGame_ary[1] = 1;
            GetNewOneGame_ary[2] = 2;
            DoubleGame_ary[0] = 24;
            DoubleGame_ary[1] = 1;
            DoubleGame_ary[2] = 2;
            DoubleGame_ary[3] = 0;
            DoubleGame_ary[4] = 75;
            DoubleGame_ary[5] = 42;
            DoubleGame_ary[6] = 131;
            ToPairForGetNewCardGame_ary[0] = 35;
            ToPairForGetNewCardGame_ary[1] = 1;
            ToPairForGetNewCardGame_ary[2] = 2;
            ToPairForGetNewCardGame_ary[3] = 0;
            ToPairForGetNewCardGame_ary[4] = 75;
            ToPairForGetNewCardGame_ary[5] = 42;
            ToPairForGetNewCardGame_ary[6] = 131;
            //Option, 0, Crd,Cst,HitCard
            ToInsuranceCardGame_ary[0] = 40;
            ToInsuranceCardGame_ary[1] = 0;
            ToInsuranceCardGame_ary[2] = 75;
            ToInsuranceCardGame_ary[3] = 42;
            ToInsuranceCardGame_ary[4] = 131;
            ToSeparateGame_ary[0] = 34;
            ToSeparateGame_ary[1] = 1;
            ToSeparateGame_ary[2] = 2;
            ToSeparateGame_ary[3] = 3;
            ToSeparateGame_ary[4] = 1;
            ToSeparateGame_ary[5] = 0;
            ToSeparateGame_ary[6] = 75;
            ToSeparateGame_ary[7] = 42;
            ToSeparateGame_ary[8] = 131;
        }
        //狀態4
        void State_4()
        {
            //玩家BJ
            FirstStartGame_ary[0] = 31;
            FirstStartGame_ary[1] = 2;
            // Evaluates to 49, the same number 13 with suit 0 that State_3 writes as the banker's
            // second card.
            FirstStartGame_ary[2] = (12 * 4) + 1 + 0;
            FirstStartGame_ary[3] = 2;
            FirstStartGame_ary[4] = 1;
            FirstStartGame_ary[5] = 1;
            FirstStartGame_ary[6] = 0;
            FirstStartGame_ary[7] = 118;
            FirstStartGame_ary[8] = 114;
            FirstStartGame_ary[9] = 148;
            iBankerCount = 2;
            iBankerSum = 21;
            // Same fixed 8-byte banker deal as State_3, with no loop.
            ToStopCardGame_ary = new byte[8];
            ToStopCardGame_ary[0] = 39;
            ToStopCardGame_ary[1] = ((14 * 4) + 1 + 0);
            ToStopCardGame_ary[2] = 0;/*Crd*/
            ToStopCardGame_ary[3] = 75;
            ToStopCardGame_ary[4] = 42;
            ToStopCardGame_ary[5] = 131;
            ToStopCardGame_ary[6] = 2;
            ToStopCardGame_ary[7] = 49;
            GetNewOneGame_ary[0] = 33;
            GetNewOneGame_ary[1] = 1;
            GetNewOneGame_ary[2] = 2;
            DoubleGame_ary[0] = 24;
            DoubleGame_ary[1] = 1;
            DoubleGame_ary[2] = 2;
            DoubleGame_ary[3] = 0;
            DoubleGame_ary[4] = 75;
            DoubleGame_ary[5] = 42;
            DoubleGame_ary[6] = 131;
            ToPairForGetNewCardGame_ary[0] = 35;
            ToPairForGetNewCardGame_ary[1] = 1;
            ToPairForGetNewCardGame_ary[2] = 2;
            ToPairForGetNewCardGame_ary[3] = 0;
            ToPairForGetNewCardGame_ary[4] = 75;
            ToPairForGetNewCardGame_ary[5] = 42;
            ToPairForGetNewCardGame_ary[6] = 131;
            //Option, 0, Crd,Cst,HitCard
            ToInsuranceCardGame_ary[0] = 40;
            ToInsuranceCardGame_ary[1] = 0;
            ToInsuranceCardGame_ary[2] = 75;
            ToInsuranceCardGame_ary[3] = 42;
            ToInsuranceCardGame_ary[4] = 131;
            ToSeparateGame_ary[0] = 34;
            ToSeparateGame_ary[1] = 1;
            ToSeparateGame_ary[2] = 2;
            ToSeparateGame_ary[3] = 3;
            ToSeparateGame_ary[4] = 1;
            ToSeparateGame_ary[5] = 0;
            ToSeparateGame_ary[6] = 75;
            ToSeparateGame_ary[7] = 42;
            ToSeparateGame_ary[8] = 131;
        }
        //狀態5
        void State_5()
        {
            FirstStartGame_ary[0] = 31;
            FirstStartGame_ary[1] = 2;
            FirstStartGame_ary[2] = (12 * 4) + 1 + 0;
            FirstStartGame_ary[3] = 44;
            FirstStartGame_ary[4] = 1;
            FirstStartGame_ary[5] = 1;
            FirstStartGame_ary[6] = 0;
            FirstStartGame_ary[7] = 118;
            FirstStartGame_ary[8] = 114;
            FirstStartGame_ary[9] = 148;
            // With count 5 and sum 19, the array is 11 bytes; setValue 1 to 3 write 1 at indices 7
            // to 9, and setValue 4 writes ((19 - 10) - 4) * 4 + 1 = 21 at index 10.
            iBankerCount = 5;
            iBankerSum = 19;
            ToStopCardGame_ary = new byte[11];
            ToStopCardGame_ary[0] = 39;
            ToStopCardGame_ary[1] = ((14 * 4) + 1 + 0);
            ToStopCardGame_ary[2] = 0;/*Crd*/
            ToStopCardGame_ary[3] = 75;
            ToStopCardGame_ary[4] = 42;
            ToStopCardGame_ary[5] = 131;
            ToStopCardGame_ary[6] = 44;
            setValue = 1;
            while (setValue < (int)iBankerCount)
            {
                if ((iBankerCount - setValue) == 1 && setValue == 1)
                {
                    if (iBankerSum - 10 == 11)
                        ToStopCardGame_ary[6 + setValue] = 1;
                    else
                        ToStopCardGame_ary[6 + setValue] = (byte)(((((iBankerSum - 10) - 1) * 4) + 1));
                }
                else if ((iBankerCount - setValue) != 1 && setValue < (int)iBankerCount)
                {
                    ToStopCardGame_ary[6 + setValue] = 1;
                }
                else if ((iBankerCount - setValue) == 1 && setValue != 1)
                {//莊家剩最後一張,回傳值補足
                    ToStopCardGame_ary[6 + setValue] = (byte)(((((iBankerSum - 10) - setValue) * 4) + 1));
                }
                setValue++;
            }
            GetNewOneGame_ary[0] = 33;
            GetNewOneGame_ary[1] = 1;
            GetNewOneGame_ary[2] = 2;
            DoubleGame_ary[0] = 24;
            DoubleGame_ary[1] = 1;
            DoubleGame_ary[2] = 2;
            DoubleGame_ary[3] = 0;
            DoubleGame_ary[4] = 75;
            DoubleGame_ary[5] = 42;
            DoubleGame_ary[6] = 131;
            ToPairForGetNewCardGame_ary[0] = 35;
            ToPairForGetNewCardGame_ary[1] = 1;
            ToPairForGetNewCardGame_ary[2] = 2;
            ToPairForGetNewCardGame_ary[3] = 0;
            ToPairForGetNewCardGame_ary[4] = 75;
            ToPairForGetNewCardGame_ary[5] = 42;
            ToPairForGetNewCardGame_ary[6] = 131;
            //Option, 0, Crd,Cst,HitCard
            ToInsuranceCardGame_ary[0] = 40;
            ToInsuranceCardGame_ary[1] = 0;
            ToInsuranceCardGame_ary[2] = 75;
            ToInsuranceCardGame_ary[3] = 42;
            ToInsuranceCardGame_ary[4] = 131;
            ToSeparateGame_ary[0] = 34;
            ToSeparateGame_ary[1] = 1;
            ToSeparateGame_ary[2] = 2;
            ToSeparateGame_ary[3] = 3;
            ToSeparateGame_ary[4] = 1;
            ToSeparateGame_ary[5] = 0;
            ToSeparateGame_ary[6] = 75;
            ToSeparateGame_ary[7] = 42;
            ToSeparateGame_ary[8] = 131;
        }
        //狀態6
        void State_6()
        {
            FirstStartGame_ary[0] = 31;
            FirstStartGame_ary[1] = 17;
            FirstStartGame_ary[2] = 18;
            FirstStartGame_ary[3] = 44;
            FirstStartGame_ary[4] = 1;
            FirstStartGame_ary[5] = 1;
            FirstStartGame_ary[6] = 0;
            FirstStartGame_ary[7] = 118;
            FirstStartGame_ary[8] = 114;
            FirstStartGame_ary[9] = 148;
            // This is the preset loaded in Awake. With count 6 and sum 18, indices 7 to 10 get 1,
            // and setValue 5 writes ((18 - 10) - 5) * 4 + 1 = 13, number 4 with suit 0, at index
            // 11 of the 12-byte array.
            iBankerCount = 6;
            iBankerSum = 18;
            ToStopCardGame_ary = new byte[12];
            ToStopCardGame_ary[0] = 39;
            ToStopCardGame_ary[1] = ((14 * 4) + 1 + 0);
            ToStopCardGame_ary[2] = 0;/*Crd*/
            ToStopCardGame_ary[3] = 75;
            ToStopCardGame_ary[4] = 42;
            ToStopCardGame_ary[5] = 131;
            ToStopCardGame_ary[6] = 44;
            setValue = 1;
            while (setValue < (int)iBankerCount)
            {
                if ((iBankerCount - setValue) == 1 && setValue == 1)
                {
                    if (iBankerSum - 10 == 11)
                        ToStopCardGame_ary[6 + setValue] = 1;
                    else
                        ToStopCardGame_ary[6 + setValue] = (byte)(((((iBankerSum - 10) - 1) * 4) + 1));
                }
                else if ((iBankerCount - setValue) != 1 && setValue < (int)iBankerCount)
                {
                    ToStopCardGame_ary[6 + setValue] = 1;
                }
                else if ((iBankerCount - setValue) == 1 && setValue != 1)
                {//莊家剩最後一張,回傳值補足
                    ToStopCardGame_ary[6 + setValue] = (byte)(((((iBankerSum - 10) - setValue) * 4) + 1));
                }
                setValue++;
            }
            GetNewOneGame_ary[0] = 33;
            GetNewOneGame_ary[1] = 1;
            GetNewOneGame_ary[2] = 2;
            DoubleGame_ary[0] = 24;
            DoubleGame_ary[1] = 1;
            DoubleGame_ary[2] = 2;
            DoubleGame_ary[3] = 0;
            DoubleGame_ary[4] = 75;
            DoubleGame_ary[5] = 42;
            DoubleGame_ary[6] = 131;
            ToPairForGetNewCardGame_ary[0] = 35;
            ToPairForGetNewCardGame_ary[1] = 1;
            ToPairForGetNewCardGame_ary[2] = 2;
            ToPairForGetNewCardGame_ary[3] = 0;
            ToPairForGetNewCardGame_ary[4] = 75;
            ToPairForGetNewCardGame_ary[5] = 42;
            ToPairForGetNewCardGame_ary[6] = 131;
            //Option, 0, Crd,Cst,HitCard
            ToInsuranceCardGame_ary[0] = 40;
            ToInsuranceCardGame_ary[1] = 0;
            ToInsuranceCardGame_ary[2] = 75;
            ToInsuranceCardGame_ary[3] = 42;
            ToInsuranceCardGame_ary[4] = 131;
            ToSeparateGame_ary[0] = 34;
            ToSeparateGame_ary[1] = 1;
            ToSeparateGame_ary[2] = 2;
            ToSeparateGame_ary[3] = 3;
            ToSeparateGame_ary[4] = 1;
            ToSeparateGame_ary[5] = 0;
            ToSeparateGame_ary[6] = 75;
            ToSeparateGame_ary[7] = 42;
            ToSeparateGame_ary[8] = 131;
        }
        /// <summary>
        /// Builds the same banker cards as the State_n loops, without their redundant tests. The
        /// caller must size the array to 6 + iBankerCount first, since indices 7 to 5 +
        /// iBankerCount are written. For example, count 3 with sum 20 writes 1 at index 7 and ((20
        /// - 10) - 2) * 4 + 1 = 33 at index 8.
        /// </summary>
        private void FillBankerCards()
        {
            // Reset here because setValue is a field that still holds the value the last loop
            // finished with.
            setValue = 1;
            while (setValue < iBankerCount)
            {
                if ((iBankerCount - setValue) == 1 && setValue == 1)
                {
                    if (iBankerSum - 10 == 11)
                        ToStopCardGame_ary[6 + setValue] = 1;
                    else
                        ToStopCardGame_ary[6 + setValue] = (byte)(((((iBankerSum - 10) - 1) * 4) + 1));
                }
                else if ((iBankerCount - setValue) != 1)
                {
                    // Any card that is neither the only added card nor the last one is byte 1.
                    ToStopCardGame_ary[6 + setValue] = 1;
                }
                else
                {
                    // Reached only for the last card when the count is above 2, so setValue here
                    // equals iBankerCount - 1.
                    ToStopCardGame_ary[6 + setValue] = (byte)(((((iBankerSum - 10) - setValue) * 4) + 1));
                }
                setValue++;
            }
        }
        //設定記錄
        void SetRecordInit()
        {
            // Called once from Awake; all 31 bytes are written, and nothing else in this class
            // changes them afterwards.
            ToRefreshRecordGame_ary[0] = 11;
            ToRefreshRecordGame_ary[1] = 0;
            ToRefreshRecordGame_ary[2] = 1;
            ToRefreshRecordGame_ary[3] = 0;
            ToRefreshRecordGame_ary[4] = 17;
            ToRefreshRecordGame_ary[5] = 37;
            ToRefreshRecordGame_ary[6] = 146;
            ToRefreshRecordGame_ary[7] = 0;
            ToRefreshRecordGame_ary[8] = 8;
            ToRefreshRecordGame_ary[9] = 106;
            ToRefreshRecordGame_ary[10] = 104;
            ToRefreshRecordGame_ary[11] = 87;
            ToRefreshRecordGame_ary[12] = 89;
            ToRefreshRecordGame_ary[13] = 49;
            ToRefreshRecordGame_ary[14] = 50;
            ToRefreshRecordGame_ary[15] = 52;
            ToRefreshRecordGame_ary[16] = 49;
            //-------------------------------------
            ToRefreshRecordGame_ary[17] = 89;
            ToRefreshRecordGame_ary[18] = 81;
            ToRefreshRecordGame_ary[19] = 21;
            ToRefreshRecordGame_ary[20] = 49;
            ToRefreshRecordGame_ary[21] = 57;
            ToRefreshRecordGame_ary[22] = 84;
            ToRefreshRecordGame_ary[23] = 53;
            ToRefreshRecordGame_ary[24] = 49;
            ToRefreshRecordGame_ary[25] = 23;
            ToRefreshRecordGame_ary[26] = 52;
            ToRefreshRecordGame_ary[27] = 149;
            ToRefreshRecordGame_ary[28] = 52;
            ToRefreshRecordGame_ary[29] = 20;
            ToRefreshRecordGame_ary[30] = 53;
        }
    }
}
