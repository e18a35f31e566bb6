/*
 * Shows one followed player's card (name, photo, rank, current game and money) and animates
 * changes to the money. addNewInfo fills an empty card and sets the money directly, while
 * updateInfo queues each new money value. updateMoney, hooked to XMain's graphic update event from
 * Start to OnDestroy, waits, takes one queued value and counts the shown amount toward it step by
 * step with coin particles and a flashing background. A non-empty unitName marks the card as
 * occupied: it gates the animation and blocks addNewInfo, and stopFollow empties it through Clear
 * after telling the follow panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Public;
using Utility;

namespace Lobby
{
    public class FollowUnit : MonoBehaviour
    {
        public UISprite gender;
            public UISprite flashBackground;
        public UITexture fb;
        public UISprite rank;
        public UILabel friend;
            public UILabel unitName;
        public UILabel money;
        public UILabel game;
        public UILabel dialog;
            /// <summary>
            /// Slot index passed to the follow panel when the player is removed; slots below 3 also
            /// get their silver effect turned around in Start.
            /// </summary>
            public int ID;
            public ParticleSystem coinsGold;
            public ParticleSystem coinsSilver;

            /// <summary>
            /// True while the shown money is counting toward a dequeued target; set in updateMoney
            /// and cleared by endPlayMoney.
            /// </summary>
            bool playMoneyRun = false;
            /// <summary>
            /// Counts graphic updates spent waiting before the next queued value starts; reset only
            /// by endPlayMoney.
            /// </summary>
            int delayPlayMoneyRun = 0;
            /// <summary>
            /// Amount the money label currently shows; animations count from it, and addNewInfo
            /// sets it directly.
            /// </summary>
            long currentMoney;
            long changeMoney;
            /// <summary>
            /// Remaining signed distance from currentMoney to the target; the run ends only when it
            /// is exactly 0.
            /// </summary>
            long addMoney;
            /// <summary>
            /// Pending money values from updateInfo, consumed one per run in arrival order.
            /// </summary>
            Queue<long> moneyQueue = new Queue<long>();
            /// <summary>
            /// Counter used to toggle the flashing background on every second rising step.
            /// </summary>
            int flashBG_Conut;

        void Awake()
        {
                // An empty name marks the card as free, so updateMoney idles and addNewInfo may
                // fill it.
                if (unitName != null)
                {
                    unitName.text = string.Empty;
                }
        }

        void Start()
        {
           
                // The background object is activated here and only its sprite is disabled, because
                // updateMoney flashes it by toggling enabled alone.
                flashBackground.gameObject.SetActive(true);
                flashBackground.enabled = false;

            dialog.text = RentetiaUtility.GetSystemMsg(21151);
            money.bitmapFont = XMain.instance.NumberAndWordsFont;

            // Clear hides the per-player parts and shows the dialog placeholder whose text was
            // just set.
            Clear();

            // A click on the card opens the player info view for the shown name.
            UIEventListener.Get(this.gameObject).onClick = this.onClickThis;

                coinsGold.gameObject.SetActive(false);
                coinsSilver.gameObject.SetActive(false);
                // Only slots with ID 0, 1 or 2 get the silver effect rotated 180 degrees about the
                // down axis.
                if (ID < 3)
                {
                    coinsSilver.gameObject.transform.Rotate(Vector3.down,180);
                }

                gender.spriteName=string.Empty;

                // Subscribed here and removed in OnDestroy; both steps are skipped once XMain is
                // flagged destroyed.
                if (!XMain.isDestroy)
                    XMain.instance.onGraphicUpdate += updateMoney;
        }

        void OnDestroy()
        {
            if (!XMain.isDestroy)
                XMain.instance.onGraphicUpdate -= updateMoney;
        }

        /// <summary>
        /// Resets the card to its empty state; each part is null-checked so the reset also runs on
        /// partly wired cards. Emptying unitName is what frees the card.
        /// </summary>
        public void Clear()
        {
            if (gender != null)
                gender.gameObject.SetActive(false);

            if (fb != null)
            {
                fb.gameObject.SetActive(false);
                fb.mainTexture = null;
            }

            if (rank != null)
                rank.gameObject.SetActive(false);

            if (friend != null)
                friend.gameObject.SetActive(false);

            if (dialog != null)
                dialog.gameObject.SetActive(true);

                if (unitName != null)
                {
                    unitName.text = string.Empty;
                }

            if (money != null)
                money.text = string.Empty;

            if (game != null)
                game.text = string.Empty;
        }

        /// <summary>
        /// Runs once per graphic update and does nothing during scene loading or while the card has
        /// no name.
        /// </summary>
        void updateMoney(bool a_isLoadingScene)
        {
            if (a_isLoadingScene)
                return;
            // Any exception in the update is caught and ignored, and the next graphic update runs
            // again from the current fields.
            try
            {
                    if (null != unitName)
                    {
                        if (!string.IsNullOrEmpty(unitName.text))
                        {
                           
                            // A new run starts only when none is in progress, so queued values are
                            // animated one after another.
                            if (moneyQueue.Count > 0 && !playMoneyRun)
                            {
                                //暫停一下再執行跑分動作
                                delayPlayMoneyRun++;
                                // Updates 1 to 19 of the wait just return; on the 20th the next
                                // value is dequeued.
                                if (delayPlayMoneyRun < 20)
                                {
                                    return;
                                }

                                changeMoney = moneyQueue.Dequeue();
                                // Signed distance to count through, e.g. shown 1000 and queued
                                // 1250 gives +250.
                                addMoney = changeMoney - currentMoney;
                                playMoneyRun = true;

                                // Gold plays for increases; silver plays for decreases and also
                                // for a zero difference, which endPlayMoney then stops in the same
                                // update.
                                if (addMoney > 0)
                                {
                                    coinsGold.gameObject.SetActive(true);
                                    coinsGold.Play();
                                }
                                else
                                {
                                    coinsSilver.gameObject.SetActive(true);
                                    coinsSilver.Play();
                                }
                            }

                            if (playMoneyRun)
                            {
                                // The step size is chosen from the magnitude of the remaining
                                // distance, converted to int first.
                                int j = Mathf.Abs((int)addMoney);
                                //跑分
                                if (addMoney > 0)
                                {
                                    // The checks are independent, so the 1-step adds to any larger
                                    // step that applies: below 10 it moves 1, at 250 it moves 11,
                                    // at 2500 it moves 101, at 25000 it moves 1001, from 30000 up
                                    // it moves 10001. From +25 the remainder goes 25, 14, 3, 2, 1,
                                    // 0 over five updates.
                                    if (j > 0)
                                    {
                                        addMoney -= 1;
                                        currentMoney += 1;
                                    }
                                    // A step can pass zero, e.g. 10 minus 11 leaves -1; the next
                                    // update then takes the negative branch and moves back by 1.
                                    if (j >= 10 & j < 300)
                                    {
                                        addMoney -= 10;
                                        currentMoney += 10;
                                    }
                                    if (j >= 300 & j < 3000)
                                    {
                                        addMoney -= 100;
                                        currentMoney += 100;
                                    }
                                    if (j >= 3000 & j < 30000)
                                    {
                                        addMoney -= 1000;
                                        currentMoney += 1000;
                                    }
                                    if (j >= 30000)
                                    {
                                        addMoney -= 10000;
                                        currentMoney += 10000;
                                    }
                                   
                                    if (flashBackground != null)
                                    {
                                        flashBG_Conut++;
                                        // The counter is set back to 1 on reaching int.MaxValue so
                                        // the next increment cannot overflow.
                                        if (flashBG_Conut >= int.MaxValue)
                                        {
                                            flashBG_Conut = 1;
                                        }

                                        // Toggling only on even counts makes the background blink
                                        // every second rising step.
                                        if (flashBG_Conut % 2 == 0)
                                        {
                                            flashBackground.enabled = !flashBackground.enabled;
                                        }
                                    }
                                }
                                else //addMoney < 0
                                {
                                    // Mirrors the rising branch with the same step sizes, but the
                                    // background does not flash while money falls.
                                    if (j > 0)
                                    {
                                        addMoney += 1;
                                        currentMoney -= 1;
                                    }
                                    if (j >= 10 & j < 300)
                                    {
                                        addMoney += 10;
                                        currentMoney -= 10;
                                    }
                                    if (j >= 300 & j < 3000)
                                    {
                                        addMoney += 100;
                                        currentMoney -= 100;
                                    }
                                    if (j >= 3000 & j < 30000)
                                    {
                                        addMoney += 1000;
                                        currentMoney -= 1000;
                                    }
                                    if (j >= 30000)
                                    {
                                        addMoney += 10000;
                                        currentMoney -= 10000;
                                    }
                                }

                                // Exactly zero ends the run: particles and flashing stop, and the
                                // next queued value starts after another 20-update wait.
                                if (addMoney == 0)
                                {
                                    endPlayMoney();
                                }

                                if (null != money)
                                {
                                    money.text = currentMoney.ToString();
                                }

                            }


                        }

                    }
            }
            catch { }
        }

        /// <summary>
        /// Swaps the gender sprite for the user-photo texture and loads the photo for the name
        /// already in unitName, so the name must be set first. A gender string that is not a number
        /// is cached as 0, e.g. "x" gives 0.
        /// </summary>
        public void setGender(string pGender)
        {
           gender.gameObject.SetActive(false);
           fb.gameObject.SetActive(true);

            int genderID = 0;
            if (!int.TryParse(pGender, out genderID))
                genderID = 0;

            Public.UITextureWithUserPhoto.UpdateGender(unitName.text, genderID);

            // The photo component is added on first use and reused after that.
            Public.UITextureWithUserPhoto ft = fb.gameObject.GetComponent<Public.UITextureWithUserPhoto>();
            if (ft == null)
                ft = fb.gameObject.AddComponent<Public.UITextureWithUserPhoto>();

            ft.LoadPhoto(unitName.text);
        }

        /// <summary>
        /// 設定好友顯示
        /// </summary>
        private void setGoodFriendIcon(string Name)
        {
            // Hidden first, so every early return leaves the icon off; it shows only if the data
            // center knows the player and the relationship counts as friend.
            friend.gameObject.SetActive(false);

            if (XMain.isDestroy)
                return;

            if (XMain.instance.lobby == null)
            {
                return;
            }

            if (XMain.instance.lobby.ChatRoom == null) 
            {
                return;
            }

            PlayerDataCenter playerDataCenter = XMain.instance.lobby.ChatRoom.PlayerDataCenter;
            Player player = playerDataCenter.GetPlayer(Name);
            if (null == player)
            {
                return;
            }

            var playerRelationship = player.Relationship.Value;
            if (playerRelationship.IsFriend())
            {
                friend.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Updates an occupied card; -1 for money, rank or gameRoom leaves that part unchanged.
        /// Money is not written to the label here but queued for updateMoney to animate.
        /// </summary>
        public void updateInfo(string name, long money, int a_rank, int gameRoom)
        {
            unitName.text = name;

            if (money != -1)
            {
                // While the card is hidden, a queue holding more than two entries drops the oldest
                // entry before adding the new value, so the queue stays short.
                if (!this.gameObject.activeSelf)
                {
                    //若沒有被前景則清除快取資料
                    if(this.moneyQueue.Count>2)
                    {
                        long temp = moneyQueue.Dequeue();
                        moneyQueue.Enqueue(money);
                    }
                    else
                    {
                        moneyQueue.Enqueue(money);
                    }
                }
                else
                {
                    // While the card is shown every value is queued, so several changes play back
                    // one after another.
                    moneyQueue.Enqueue(money);
                }
            }
                    
            if (a_rank != -1)
            {

                rank.gameObject.SetActive(true);

                    // 0 maps to rank_n, 1 to 7 to rank_1 to rank_7, and any other value except -1
                    // to rank_8, e.g. 12 or -3 gives rank_8.
                    switch (a_rank)
                    {
                        case 0:
                            {
                                rank.spriteName = "rank_n";
                            }
                            break;
                        case 1:
                            {
                                rank.spriteName = "rank_1";
                            }
                            break;
                        case 2:
                            {
                                rank.spriteName = "rank_2";
                            }
                            break;
                        case 3:
                            {
                                rank.spriteName = "rank_3";
                            }
                            break;
                        case 4:
                            {
                                rank.spriteName = "rank_4";
                            }
                            break;
                        case 5:
                            {
                                rank.spriteName = "rank_5";
                            }
                            break;
                        case 6:
                            {
                                rank.spriteName = "rank_6";
                            }
                            break;
                        case 7:
                            {
                                rank.spriteName = "rank_7";
                            }
                            break;
                        default:
                            {
                                rank.spriteName = "rank_8";
                            }
                            break;
                    }
                    
            }

            if (gameRoom != -1)
            {
                // The room number is turned into a game name for the label.
                game.text = RentetiaUtility.GetGameName(gameRoom);
            }
        }

        /// <summary>
        /// Fills a free card; a card whose name is not empty is left as it is. Money is written
        /// straight to the label and to currentMoney, giving the baseline that later runs count
        /// from.
        /// </summary>
        public void addNewInfo(string name, long money, int a_rank, int gameRoom)
        {
            if (null != unitName)
            {
                if (!string.IsNullOrEmpty(unitName.text))
                {
                    //玩家仍在清單中
                    return;
                }
            }

            // The gender sprite shows and the rank stays hidden unless a rank is given below; the
            // empty-card placeholder is hidden.
            gender.gameObject.SetActive(true);
            rank.gameObject.SetActive(false);
            dialog.gameObject.SetActive(false);

            // The friend lookup uses the incoming name, before it is written to the label.
            setGoodFriendIcon(name);

            unitName.text = name;
            if (money != -1)
            {
                this.money.text = money.ToString();
                currentMoney = money;
            }

            if (a_rank != -1)
            {
                rank.gameObject.SetActive(true);
                // Same rank mapping as updateInfo: 0 gives rank_n, 1 to 7 their own sprite,
                // anything else rank_8.
                switch (a_rank)
                {
                    case 0:
                        {
                            rank.spriteName = "rank_n";
                        }
                        break;
                    case 1:
                        {
                            rank.spriteName = "rank_1";
                        }
                        break;
                    case 2:
                        {
                            rank.spriteName = "rank_2";
                        }
                        break;
                    case 3:
                        {
                            rank.spriteName = "rank_3";
                        }
                        break;
                    case 4:
                        {
                            rank.spriteName = "rank_4";
                        }
                        break;
                    case 5:
                        {
                            rank.spriteName = "rank_5";
                        }
                        break;
                    case 6:
                        {
                            rank.spriteName = "rank_6";
                        }
                        break;
                    case 7:
                        {
                            rank.spriteName = "rank_7";
                        }
                        break;
                    default:
                        {
                            rank.spriteName = "rank_8";
                        }
                        break;
                }

            }

            if (gameRoom != -1)
            {
                game.text = RentetiaUtility.GetGameName(gameRoom);
            }
        }

        /// <summary>
        /// Ends a run: clears the run flag and wait counter so the next queued value waits 20
        /// updates again, turns off the flash, and stops and hides both particle effects.
        /// </summary>
        private void endPlayMoney()
        {
            playMoneyRun = false;
            delayPlayMoneyRun = 0;
           
            if (flashBackground != null)
            {
                flashBackground.enabled = false;
            }

           
                if (null != coinsGold)
                {
                    if (coinsGold.isPlaying || coinsGold.gameObject.activeSelf)
                    {
                        coinsGold.Stop();
                        coinsGold.gameObject.SetActive(false);
                    }

                }

                if (null != coinsSilver)
                {
                    if (coinsSilver.isPlaying || coinsSilver.gameObject.activeSelf)
                    {
                        coinsSilver.Stop();
                        coinsSilver.gameObject.SetActive(false);
                    }

                }

        }

        /// <summary>
        /// Takes the player off this card. The follow panel is told first, while unitName still
        /// holds the name; then the queue and remaining distance are dropped and Clear empties the
        /// name, which frees the card.
        /// </summary>
        public void stopFollow()
        {
            if (unitName.text.Equals(string.Empty))
                return;

            if (!XMain.isDestroy)
            {
                if (null != XMain.instance.lobby)
                {
                    if (null != XMain.instance.lobby.followPanel)
                    {
                        XMain.instance.lobby.followPanel.deleteFollowPlayer(ID, unitName.text);
                    }
                }
            }

            addMoney = 0;
            moneyQueue.Clear();
            endPlayMoney();
            Clear();           
        }

        /// <summary>
        /// Clicks on an empty card are ignored.
        /// </summary>
        public void onClickThis(GameObject gameObject)
        {
                if (!string.IsNullOrEmpty(unitName.text))
                {
                    XMain.instance.lobby.OpenPlayerInfo(unitName.text, 0, Public.TriggerSource.Unknow);
                }
        }

        /// <summary>
        /// Shows or hides the card and swallows any exception from doing so.
        /// </summary>
        public void setActive(bool a)
        {
            try
            {
                gameObject.SetActive(a);
                if (a)
                {
                    // On showing with two or more queued values, the oldest goes straight to the
                    // label without animation and without changing currentMoney; the rest still
                    // animate, counting from currentMoney.
                    if (moneyQueue.Count > 1)
                    {
                        money.text = moneyQueue.Dequeue().ToString();
                    }
                }
            }
            catch
            {
            }
        }
    }
}
