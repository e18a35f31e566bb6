/*
 * Runs a 20-slot prize roulette. RcvCardData calls Init to reset sounds and card pools, then
 * starts the SetItemListRoteData coroutine. That coroutine lays card sprites around the wheel,
 * plants the prize card in a random slot, picks the stop slot and starts the spin. From then on
 * Update steps RoultteRoteUpdate once per frame through speed-up, sync, slow-down and stop phases,
 * while the static needleAni fields set the needle's swing speed. At the stop the slot light is
 * shown, and a second later a message box appears whose OK handler removes the slots; OnDestroy
 * undoes Init's side effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Game02;
namespace Lobby
{
    public class UpCardPage : MonoBehaviour
    {

        public GameObject Roultte;
        public GameObject ItemList;
        public GameObject BoxItemPrefab;
        public GameObject PrizeItem;
        public GameObject MsgBox;
        /// <summary>
        /// The 20 slot objects built by SetItemListRoteData; slot i sits at -18*i degrees and is
        /// named i, which StopIndex parses back.
        /// </summary>
        GameObject[] UpCardItem;
        /// <summary>
        /// Spin phase for RoultteRoteUpdate: -1 idle after Init, 0 speed-up, 1 sync, 2 slow-down, 3
        /// stop.
        /// </summary>
        int step;
        float Timer;
        /// <summary>
        /// Signed speed accumulator; each frame the wheel and item list turn by RoteDegree/25
        /// degrees, so -500 gives 20 degrees per frame.
        /// </summary>
        float RoteDegree;
        bool StartRotate;
        /// <summary>
        /// Slot 0 to 19 that is given the prize sprite.
        /// </summary>
        int PrizeIndex;
        public int hotCardNumMin;
        public int hotCardNumMax;
        /// <summary>
        /// Inclusive bounds of the card numbers SetGeneralCard puts into generalCard.
        /// </summary>
        public int generalCardNumMin;
        public int generalCardNumMax;

        List<int> generalCard = new List<int>();
        /// <summary>
        /// Pool for filler slots that roll a hot card; Init replaces it with ItemInfo.GetGameNum().
        /// </summary>
        public List<int> hotRetainCard = new List<int>();
        GameObject RoulettePanel;
        GameObject PrizeLight;
        private string msg = string.Empty;
        private Transform InteriorLight;
        static int fixedAngle;

        AudioSource spinSound;

        
        GameObject needle;
       

        int CardKindIndex;
        int ListIndex;
        int PrizeKind;

        /// <summary>
        /// Slot the wheel must stop on, fixed by StopIndex before the spin starts.
        /// </summary>
        int RoultteStopIndex;

        //----音效
        public AudioClip backgroundSound;
        public AudioClip spinAudioClip;//指針轉動音效
        public AudioClip spinSingleAudioClip;//輪盤個別音效
        public AudioClip stopAudioClip;
        public AudioClip lightAudioClip;
        AudioSource bgMusic;

        /// <summary>
        /// Transform of the first-buy box moved away by Init and put back by OnDestroy.
        /// </summary>
        Transform tmFirstBuyBox;

        /// <summary>
        /// Called from RcvCardData before each spin; it leaves step at -1 and StartRotate false, so
        /// Update does nothing until the coroutine finishes building the slots.
        /// </summary>
        public void Init()
        {
            // 打開這個頁面時,把首購禮包移開本國用位置
            Game02.ExchangePointYNBox firstBtn = FindObjectOfType<Game02.ExchangePointYNBox>();
            if (firstBtn != null)
            {
                if (firstBtn.IsFirstBuy())
                {
                    tmFirstBuyBox = firstBtn.transform;
                    // An x of 99999 puts the box far off-screen; OnDestroy returns it to zero.
                    tmFirstBuyBox.localPosition = new Vector2(99999, 0);
                }
            }


            bgMusic = SoundPlayer.PlayOnlyOne(backgroundSound, true);//背景音樂
            bgMusic.volume = SoundPlayer.mSoundVolume;

            // SetGeneralCard only appends, so without this Clear a second Init would duplicate
            // every general card.
            generalCard.Clear();
            hotRetainCard.Clear();
            hotRetainCard = ItemInfo.GetGameNum();
            SetGeneralCard();

            if (Roultte != null)
            {
                if (Roultte.transform != null)
                {

                    // RoulettePanel holds the per-slot light children, named by slot index, that
                    // SetPrizeLight activates.
                    Transform TmpRoulettePanel = Roultte.transform.Find("RoulettePanel");

                    if (TmpRoulettePanel != null)
                    {

                        RoulettePanel = TmpRoulettePanel.gameObject;

                    }
                }
            }


            if (transform != null)
            {

                // Kept so OnDestroy can reset the needle's rotation to zero.
                Transform TmpNeedle = transform.Find("Main/BG/needle");
                if (TmpNeedle != null)
                {


                    needle = TmpNeedle.gameObject;
                }

            }

            StartRotate = false;
            step = -1;

        }
        void Update()
        {

            // True only between the end of SetItemListRoteData and case 3 of the spin.
            if (StartRotate)
            {


                RoultteRoteUpdate(RoultteStopIndex);

            }
        }
        //收到輪盤資訊
        public void RcvCardData(int _PrizeKind, string _msg)
        {
            Init();
            PrizeKind = _PrizeKind;

            msg = _msg;
            // The slots appear one by one, 0.05 s apart, before the spin begins.
            StartCoroutine(SetItemListRoteData());

        }

        /// <summary>
        /// Advances the spin by one frame. Case 0 lowers RoteDegree by 5 per frame, reaching -500
        /// after 100 frames from zero. Case 2 raises it by 5 until it reaches -100 (80 frames),
        /// then by 3 until it passes -50 (17 frames, ending at -49). After that the wheel creeps at
        /// about 2 degrees per frame until the item list angle enters the stop window.
        /// </summary>
        public void RoultteRoteUpdate(int StopIndex)
        {

            switch (step)
            {
                case 0:

                    if (RoteDegree > -500)
                    {

                        
                        // Needle gets the fast start speed pair while the wheel accelerates.
                        needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStart;
                        needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStart;


                        Timer += Time.deltaTime;

                        RoteDegree -= 5;



                    }

                    else
                    {
                        // Timer only confirms that at least one accelerating frame has passed
                        // before moving on.
                        if (Timer > 0)
                        {
                            step++;
                            Timer = 0;
                        }
                    }

                    break;

                case 1:

                    // Case 1 lasts two frames: Timer was reset to 0, so the first frame copies the
                    // item list angle onto the roulette and adds deltaTime, and the next frame
                    // advances.
                    if (Timer > 0)
                    {
                        step++;
                        Timer = 0;
                    }
                    else
                    {
                       // Aligns the roulette with the item list, so the identical Rotate calls
                       // below keep them turning together.
                       Roultte.transform.localEulerAngles = new Vector3(0, 0, ItemList.transform.localEulerAngles.z);



                        Timer += Time.deltaTime;
                    }

                    break;

                case 2:

                    if (RoteDegree < -100)
                    {

                        
                        RoteDegree += 5;


                        PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
                    }

                    else if (RoteDegree < -50)
                    {

                        
                        // Below -100 the needle switches to the slower stop speed pair and the
                        // looping spin sound is stopped.
                        needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStop;
                        needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStop;

                        RoteDegree += 3;


                        if (spinSound != null)//輪盤減速音效
                        {
                            spinSound.Stop();
                        }

                        PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
                    }


                    else
                    {

                        // Stop window for slot n lies between (n-1)*18+14 and n*18+5 degrees; for
                        // n = 3 that is 50 to 59. At about 2 degrees per frame the 9-degree window
                        // cannot be skipped. Because localEulerAngles.z is never negative, slot
                        // 0's window is effectively 0 to 5.
                        if (ItemList.transform.localEulerAngles.z < ((StopIndex * 18) + 5) && ItemList.transform.localEulerAngles.z > (((StopIndex - 1) * 18) + 14))
                        {

                            // Zero speed turns the Rotate calls below into no-ops from here on.
                            RoteDegree = 0;
                            step++;
                        }
                        else
                        {
                            PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);

                        }

                    }

                    break;

                case 3:

                    // Clearing StartRotate first keeps case 3 from running on the next frame and
                    // starting a second prize coroutine.
                    StartRotate = false;
                    StartCoroutine(ExchangePrize());

                    SetPrizeLight(StopIndex);//切換輪盤圖片


                    break;

            }

            // Both objects turn by the same step in every phase, so their relative angle stays as
            // case 1 set it.
            Roultte.transform.Rotate(0, 0, RoteDegree / 25);
            ItemList.transform.Rotate(0, 0, RoteDegree / 25);

        }

        /// <summary>
        /// Plays one tick when the angle is at most 1.7 degrees past a multiple of 18, that is, as
        /// a slot boundary passes. For an angle of 37 the remainder is 1 and the tick plays; for 40
        /// the remainder is 4 and it does not. At slow speeds several frames can fall inside the
        /// window and tick again.
        /// </summary>
        public void PlaySpinSingleSound(float angles)//輪盤個別音效
        {
            if (angles % 18f > -1.5f && angles % 18 < 1.7f)
            {

                SoundPlayer.PlaySound(spinSingleAudioClip, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound).volume = SoundPlayer.mSoundVolume;
            }

        }
        /// <summary>
        /// Started once at the stop; it shows the box one second after the wheel halts.
        /// </summary>
        IEnumerator ExchangePrize()
        {
            yield return new WaitForSeconds(1f);


            //顯示視窗
            UICardMsgBox mb = UICardMsgBox.Show(MsgBox, msg, OnPrizeMsgOK, null);
            // Shows the won card's image using the PrizeKind received in RcvCardData.
            mb.SetCardUISprite(PrizeKind);

        }


        /// <summary>
        /// Runs when the prize box is confirmed. It unlocks the launch bar bag, destroys the slot
        /// objects under the item list and hides the stop light. Finally it calls
        /// LobbyPreJobBase.delJob().
        /// </summary>
        void OnPrizeMsgOK(GameObject obj)
        {

            if (XMain.instance.lobby != null)
            {
                if (XMain.instance.lobby.launchBar != null)
                {
                    XMain.instance.lobby.launchBar.lockBag = false;
                }
            }


            // Bounded by both 20 and the array length, and skips slots that are already gone.
            for (int i = 0; i < 20; i++)
            {
                if (i < UpCardItem.Length)
                {
                    if (UpCardItem[i] != null)
                    {


                        GameObject.Destroy(UpCardItem[i]);

                    }

                }

            }

         
            
            if (PrizeLight != null)
            {

                PrizeLight.SetActive(false);
            }
            LobbyPreJobBase.delJob();
        }

     /// <summary>
     /// Builds the wheel and then starts the spin. The prize card goes in slot PrizeIndex. Every
     /// other slot draws a number from 0 to 100: 0 to 79 (80 of 101 values) picks a random general
     /// card, and 80 to 100 picks a random hot card.
     /// </summary>
     public IEnumerator SetItemListRoteData()
     {
       

            // Sets the item list's starting angle from the roulette's current angle; see
            // ReviseItemAngles.
            ReviseItemAngles();

            // Upper bound is exclusive, so the result is 0 to 19.
            PrizeIndex = UnityEngine.Random.Range(0, 20);

            UpCardItem = new GameObject[20];

           
            for (int i = 0; i < 20; i++)
            {
                if (UpCardItem[i] == null)
                {


                    GameObject OBJ = (GameObject)GameObject.Instantiate(BoxItemPrefab);
                    if (OBJ != null)
                    {
                        OBJ.transform.parent = ItemList.transform;
                        OBJ.transform.localScale = new Vector3(1, 1, 1);

                      

                        //旋轉點
                        Vector3 point = new Vector3(0f, 0f, 0f);


                        // The point (0, 334) is turned about the origin by -18*i degrees, so slot
                        // 1 lands near (103.2, 317.7) and 20 slots fill the full 360 degrees.
                        Vector3 pivot = new Vector3(0f, 334f, 0f);


                        Vector3 angles = new Vector3(0, 0, -18 * i);


                        Vector3 newPoint = RotatePointAroundPivot(pivot, point, angles);

                        OBJ.transform.localPosition = new Vector3(newPoint.x, newPoint.y, newPoint.z);
                        // The sprite is tilted by the same angle as its position around the wheel.
                        OBJ.transform.localEulerAngles = new Vector3(0, 0, -18 * i);
                        // The name carries the slot index; StopIndex parses it back with
                        // int.Parse.
                        OBJ.name = i.ToString();

                        // 把生產出來的實體放到陣列物件 全域性的方便處理與運用
                        UpCardItem[i] = OBJ;

                        UISprite Sprite = UpCardItem[i].GetComponent<UISprite>();

                        if (Sprite != null)
                        {


                            if (i == PrizeIndex)
                            {
                                ItemInfo item = ItemInfo.getItemInfo(PrizeKind);
                                // A missing item gives an empty sprite name. StopIndex builds its
                                // target name the same way, so this slot still matches.
                                Sprite.spriteName = item != null ? item.code : string.Empty; //中獎物件要換圖

                            }

                            else
                            {
                                int ProbalyNum = UnityEngine.Random.Range(0, 101);

                                if (ProbalyNum < 80 && ProbalyNum >= 0)//一般卡片
                                {


                                    ListIndex = UnityEngine.Random.Range(0, generalCard.Count);

                                    ItemInfo item = ItemInfo.getItemInfo(generalCard[ListIndex]);

                                    Sprite.spriteName = item != null ? item.code : string.Empty;

                                }
                                else//熱門卡或限定卡
                                {
                                    ListIndex = UnityEngine.Random.Range(0, hotRetainCard.Count);


                                    ItemInfo item = ItemInfo.getItemInfo(hotRetainCard[ListIndex]);

                                    Sprite.spriteName = item != null ? item.code : string.Empty; ;

                                }

                            }

                            // The wait sits inside the sprite check, so slots without a UISprite
                            // are created without delay.
                            yield return new WaitForSeconds(0.05f);

                        }

                    }

                }

            }



            // Spin state is set only after all 20 slots exist, because StopIndex reads every
            // slot's sprite name.
            step = 0;

            

            Timer = 0;

            StartRotate = true;

            // Filler slots can draw the same card as the prize, so the stop slot is chosen among
            // all slots showing the prize sprite, not only PrizeIndex.
            RoultteStopIndex = StopIndex(PrizeKind);

            spinSound = SoundPlayer.PlaySound(spinAudioClip, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);//輪盤旋轉音效
            spinSound.volume = SoundPlayer.mSoundVolume;
       
   


        }

        void SetGeneralCard()//抓取一般卡號在陣列List裡面
        {

            // Inclusive range: min 3 and max 5 add 3, 4 and 5, while min above max adds nothing.
            for (int i = generalCardNumMin; i <= generalCardNumMax; i++)
            {


                generalCard.Add(i);

            }
        }

        /// <summary>
        /// Called once at the stop. It plays the stop and light sounds and activates the
        /// RoulettePanel child named by the slot index. It also clears the shared
        /// needleAni.m_isShow, so the needle returns to zero.
        /// </summary>
        void SetPrizeLight(int index)
        {

            SoundPlayer.PlaySound(stopAudioClip, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound).volume = SoundPlayer.mSoundVolume;

            PrizeLight = RoulettePanel.transform.Find((index.ToString())).gameObject;

            PrizeLight.SetActive(true);
            SoundPlayer.PlaySound(lightAudioClip, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound).volume = SoundPlayer.mSoundVolume;
            needleAni.m_isShow = false;
        }

        /// <summary>
        /// Takes the offset of point from pivot, rotates it by the Euler angles and adds pivot
        /// back. With pivot at the origin and a z angle θ, (0, r) becomes (-r sinθ, r cosθ).
        /// </summary>
        public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
        {
            Vector3 dir = point - pivot; // get point direction relative to pivot
            dir = Quaternion.Euler(angles) * dir; // rotate it
            point = dir + pivot; // calculate rotated point
            return point; // return it
        }

        /// <summary>
        /// Stores in tmpArray the index of every slot whose sprite name equals the prize's;
        /// indexcount ends at the last filled position. It then picks one at random and keeps that
        /// slot in PrizeItem. With matches in slots 4 and 12, indexcount is 1 and Range(0, 2) picks
        /// 4 or 12. With no match, Range(0, 0) returns 0 and slot 0 is used.
        /// </summary>
        public int StopIndex(int BoxKind)//判斷停止的編號(取得中獎位子)
        {
            int indexTmp = 0;

            int indexcount = -1;

            int[] tmpArray = new int[20];
            for (int i = 0; i < 20; i++)//轉輪子
            {
                if (UpCardItem[i] != null)
                {



                    string SpriteName = UpCardItem[i].GetComponent<UISprite>().spriteName;


                    string targetSpriteName;

                    var tItemInfo = ItemInfo.getItemInfo(PrizeKind);

                    targetSpriteName = tItemInfo != null ? tItemInfo.code : string.Empty;

                    if (SpriteName == targetSpriteName)
                    {

                        indexcount++;

                        indexTmp = int.Parse(UpCardItem[i].name);



                        tmpArray[indexcount] = indexTmp;

                    }
                }
            }
          
           
            indexTmp = tmpArray[UnityEngine.Random.Range(0, indexcount + 1)];

            PrizeItem = UpCardItem[indexTmp];
            
            
            return indexTmp;

        }

        /// <summary>
        /// Sets the item list angle to the roulette angle reduced modulo 18 and folded near zero,
        /// so the slots start at the wheel's offset within one slot.
        /// </summary>
        private void ReviseItemAngles()
        {

            if (Roultte.transform.localEulerAngles.z == 0)
            {
                ItemList.transform.localEulerAngles = new Vector3(0, 0, 0);


            }
            else if (Roultte.transform.localEulerAngles.z < 0)
            {
                int residual = (int)(Roultte.transform.localEulerAngles.z / 18);
                float revise = Roultte.transform.localEulerAngles.z - residual * 18;


                if (revise < -9)
                {

                    ItemList.transform.localEulerAngles = new Vector3(0, 0, (revise + 9));


                }
                else if (revise > -9)
                {
                    ItemList.transform.localEulerAngles = new Vector3(0, 0, (revise));
                }
            }
            else if (Roultte.transform.localEulerAngles.z > 0)
            {

                // Example: z = 100 gives residual 5 and revise 10, which is above 9 and becomes
                // -8; z = 95 gives 5, which is kept. A remainder of exactly 9 matches neither
                // branch and leaves the item list angle unchanged.
                int residual = (int)(Roultte.transform.localEulerAngles.z / 18);
                float revise = Roultte.transform.localEulerAngles.z - residual * 18;

                if (revise > 9)
                {

                    ItemList.transform.localEulerAngles = new Vector3(0, 0, (revise - 18));


                }
                else if (revise < 9)
                {
                    ItemList.transform.localEulerAngles = new Vector3(0, 0, (revise));
                }
            }

        }


        /// <summary>
        /// Undoes Init: stops the background and spin sounds, stops and zeroes the needle, and puts
        /// the first-buy box back.
        /// </summary>
        private void OnDestroy()
        {
            SoundPlayer.StopOnlyOne();

            if (spinSound != null)
            {
                spinSound.Stop();
            }



            if (bgMusic != null)//讓音樂再此停止播放
            {

                bgMusic.Stop();

            }

          

            // m_isShow is static, so this stops the needle swing in every needleAni instance.
            needleAni.m_isShow = false;

            if (needle != null) {

                if (needle.transform != null) {

                    needle.transform.eulerAngles = new Vector3(0, 0, 0);

                }
            
            }


            // 回復首購禮包按鈕本來的位置
            if (tmFirstBuyBox != null)
            {
                tmFirstBuyBox.localPosition = Vector2.zero;
            }


            // 兌點成功會把遊戲關掉
            // 大廳會吃到資料 如果以上沒有成功就把強制儲值給打開
            

            Game02.Game02 g02 = FindObjectOfType<Game02.Game02>();
            if (g02 != null)
            {
                if (g02.isExchangePointSuccess)
                {
                    g02.isExchangePointSuccess = false;
                }
                else
                {
                    g02.isStoreGash = true;
                }
            }
           
        }



    }

}
