/*
 * Sets up the prize reveal on a BankPage for three kinds of lottery. Start builds map, the list of
 * prize codes whose indexes are what BankPage receives: the otherPrize codes first, then the game
 * card codes. Each lottery opens the page if needed and sets the title sprite through
 * ExChangeType. It then fills an array of map indexes for the displayed slots and passes it, with
 * the winning slot, to InitNormal, InitPackage or InitOther. A code missing from map becomes index
 * -1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Game02
{
    public class BankMgr : MonoBehaviour
    {
        public Game02 m_Root;
        public GameObject BankPagePrefab;
        public BankPage m_BankPage;
        private int finalPrizes;
        public int cardNumber = 0;

        public List<string> map = new List<string>();
        public List<string> otherPrize = new List<string>();//150..1000
        private List<string> cardPrize = new List<string>(); //DDMM
        
        private void Start()
        {
            // map is only filled here, so a lottery run before Start finds no codes.
            map = new List<string>(otherPrize);
            cardPrize = Lobby.ItemInfo.GetGameCards();

            for (int i = 0; i < cardPrize.Count; i++)
                map.Add(cardPrize[i]);
        }

        /// <summary>
        /// Opens the page once and reuses it. Every lottery calls this first, because ExChangeType
        /// needs m_BankPage.
        /// </summary>
        public void OnClickBoxBtn()
        {
            if (m_BankPage == null)
            {
                m_BankPage = m_Root.OpenPage<BankPage>(BankPagePrefab, m_Root.transform);
                m_BankPage.m_BankMgr = this;
            }
        }

        /// <summary>
        /// Maps a type from 0 to 12 to the sprite shown in the page title; any other value sets an
        /// empty sprite name.
        /// </summary>
        public void ExChangeType(int Type)
        {
            string spriteName = string.Empty;
            switch (Type)
            {
                case 0:
                    spriteName = "yoe_1000";
                    break;
                case 1:
                    spriteName = "yoe_500";
                    break;
                case 2:
                    spriteName = "yoe_300";
                    break;
                case 3:
                    spriteName = "yoe_150";
                    break;
                case 4:
                    spriteName = "gooods";
                    break;
                case 5:
                    spriteName = "cafe_300";
                    break;
                case 6:
                    spriteName = "rentetiaCard_500";
                    break;
                case 7:
                    spriteName = "rentetiaCard_300";
                    break;
                case 8:
                    spriteName = "ace";
                    break;
                case 9:
                    spriteName = "life_150";
                    break;
                case 10:
                    spriteName = "萊爾富";
                    break;
                case 11:
                    spriteName = "全家";
                    break;
                case 12:
                    spriteName = "7-11";
                    break;
            }

            m_BankPage.transform.Find("BG/Title/Image").GetComponent<UISprite>().spriteName = spriteName;
        }

        /// <summary>
        /// ds holds the card number in ds[0], the 1-based winning slot in ds[1] and the face value
        /// in ds[3]. ds[6] to ds[10] are the codes for slots 0 to 4. ds[0], ds[1] and ds[3] must
        /// parse as numbers, or Parse throws.
        /// </summary>
        public void StartNormalLottery(string[] ds)
        {
            OnClickBoxBtn();
            //match index
            int[] prized = new int[6];
            prized[0] = map.IndexOf(ds[6]); //cardNum1000
            prized[1] = map.IndexOf(ds[7]); //cardNum500
            prized[2] = map.IndexOf(ds[8]); //cardNum300
            prized[3] = map.IndexOf(ds[9]); //cardNum150
            prized[4] = map.IndexOf(ds[10]); //cardNum50
                    
            finalPrizes = int.Parse(ds[1]); //1~6
            // Slot 5 shows ds[2] when it is the winning slot; otherwise it shows ds[4] or ds[5] at
            // random.
            if (finalPrizes == 6)
            {
                prized[5] = map.IndexOf(ds[2]); //cardNum6
            }
            else
            {
                int fillerChoice = RandomInt(2);
                if (fillerChoice == 0)
                    prized[5] = map.IndexOf(ds[4]); //cardNum3
                else
                    prized[5] = map.IndexOf(ds[5]); //cardNum30
            }
        
            int value = int.Parse(ds[3]);
            
            long cardNo = long.Parse(ds[0]);
            //商品類
            ExChangeType(4);
            if (cardNo == 30100003 || ds[0].Substring(0, 2) == "20" || ds[0].Substring(0, 3) == "301")
            {
                ExChangeType(4);
            }
            else if (cardNo == 33900065 || cardNo == 33900066)
            {
                ExChangeType(4);
            }
            else if (cardNo == 33900069 || cardNo == 33900070)
            {
                ExChangeType(4);
            }
            else if (cardNo == 33900071 || cardNo == 33900072)
            {
                ExChangeType(4);
            }
            //儲值卡
            else if (cardNo >= 70000000 && cardNo <= 79999999)
            {
                switch (value)
                {
                    case 150:
                        if (cardNo == 70100405) 
                            ExChangeType(9);
                        else  
                            ExChangeType(3);
  
                        break;
                    case 300:
                        ExChangeType(2);
                        break;
                    case 500:
                        ExChangeType(1);
                        break;
                    case 1000:
                        ExChangeType(0);
                        break;
                }
            }
            else
            {
                switch (value)
                {
                    case 300:
                        ExChangeType(7);
                        break;
                    case 500:
                        ExChangeType(6);
                        break;
                    default:
                        //面額應為300或500
                        break;
                }
            }
            // ds[1] is 1-based, so a winning slot of 6 is passed as index 5.
            m_BankPage.InitNormal(finalPrizes-1, prized);
        }

        /// <summary>
        /// Draws 20 card codes at random for the slots and records the slot holding ds[1]. If ds[1]
        /// was not drawn, it goes into a random slot, and it is added to map first if absent.
        /// </summary>
        public void startPackageLottery(string[] ds) // (不滅的獸魂1)3 ('不滅的獸魂1','3','31')
        {
            OnClickBoxBtn();
            //牌卡類
            ExChangeType(8);

            List<string> cardPool = new List<string>(cardPrize); //DDMM
            string cardCode;
            int[] prized = new int[20];
            int missCount = 0;
            try
            {
                // Each drawn entry is removed from the pool, so no entry is used twice. With fewer
                // than 20 cards, the draw indexes an empty pool and throws, and the catch logs it
                // instead of calling InitPackage.
                for (int i = 0; i < prized.Length; i++)
                {
                    cardCode = cardPool[RandomInt(cardPool.Count)];
                    cardPool.Remove(cardCode);
                    if (cardCode.Equals(ds[1]))
                        finalPrizes = i;
                    else
                        missCount++;

                    prized[i] = map.IndexOf(cardCode);
                }

                if(missCount == prized.Length)
                {
                    int job_rd = RandomInt(20);

                    finalPrizes = job_rd;
                    if (!map.Contains(ds[1]))
                    {
                        map.Add(ds[1]);
                    }
                    prized[job_rd] = map.IndexOf(ds[1]);
                }

                // finalPrizes is already 0-based here, unlike in the other lotteries.
                m_BankPage.InitPackage(finalPrizes, prized);
            }
            catch
            {
                ErrorReport.SendDebugLog("Game02:ArgumentOutOfRangeException: Argument is out of range.","cardNum:" + ds[1],"noNum:" + missCount, null);
            }
        }
        
        /// <summary>
        /// data[2] is the 1-based winning slot. Slot 6 shows the card only when it wins (7);
        /// otherwise it shows one of two fixed codes at random. Bytes from index 9 on are read as
        /// UTF-16 for SetInternetCaffeName.
        /// </summary>
        public void startCybercafeLottery(byte[] data) //5 3000 0 107 0 (%u)
        {
            OnClickBoxBtn();
            //上網卡
            ExChangeType(5);

            int[] prized = new int[7];
            prized[0] = map.IndexOf("6000");
            prized[1] = map.IndexOf("3000");
            prized[2] = map.IndexOf("300");
            prized[3] = map.IndexOf("30");
            prized[4] = map.IndexOf("6");
            prized[5] = map.IndexOf("3");

            finalPrizes = data[2];
            if (finalPrizes == 7)
            {
                // The card number is data[3] and data[4] read as a big-endian 16-bit value:
                // data[3] = 1 and data[4] = 44 give 256 + 44 = 300.
                var high = data[3] * 256; //256 = 2^8
                var low = data[4];

                cardNumber = high + low;
                // An unknown card number gives an empty code, and its IndexOf result fills slot 6.
                string cardCode = Lobby.ItemInfo.getItemInfo(cardNumber) != null ? Lobby.ItemInfo.getItemInfo(cardNumber).code : string.Empty;
                prized[6] = map.IndexOf(cardCode);
            }
            else
            {
                List<string> cardCodes = new List<string>();
                cardCodes.Add("z10");
                cardCodes.Add("z11");
                
                string cardCode = cardCodes[RandomInt(cardCodes.Count)];
                prized[6] = map.IndexOf(cardCode);
                cardCodes.Remove(cardCode);
            }

            //歸屬網咖名稱
            string entiryname = Public.TextTool.safeGetUTF16String(data, 9, data.Length - 9);
            m_BankPage.SetInternetCaffeName(entiryname);
            m_BankPage.InitOther(finalPrizes-1, prized);
        }
        
        /// <summary>
        /// Unity's integer Random.Range excludes the maximum, so the result runs from 0 to val-1,
        /// and val 0 returns 0.
        /// </summary>
        public int RandomInt(int val)
        {
            int iValue = Random.Range(0, val);
            return iValue;
        }
        
        /// <summary>
        /// True when the root has buffered data waiting.
        /// </summary>
        public bool CheckBufferData()
        {
            if (m_Root.m_BufferData.Count > 0)
                return true;
            else
                return false;
        }
    }
}
