/*
 * Builds a CMission from a server byte record. transform reads the bonus card pairs and their
 * pays, then unpacks the remaining bytes into rows of 15 values. It plays these rows as rounds in
 * order, each row supplying values only for positions not held from the round before. Winning
 * paths from CFinder become holds, countBounty pays only wins not already in the previous round,
 * and the first round checks for free and bonus symbols. Rows left after the base game are turned
 * into free-game missions by getFreeGameMission. That method shares the row list and read index
 * with transform, so it can run only after transform has filled them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game35
{
    /// <summary>
    /// 接收服务器的数据,并且解析成应该的游戏样子.
    /// </summary>
    public class CParser 
    {
        /// <summary>
        /// Number of bonus card pairs in the record. When it is 0, no pair bytes are read and no
        /// pays are added to the bonus.
        /// </summary>
        private int bonusPairs;//彩金库.

        private CFinder finder;

        /// <summary>
        /// One entry per round, each holding 15 local symbol values; rebuilt on every transform
        /// call.
        /// </summary>
        private List<List<int>> allFields = new List<List<int>>();//数据源.

        /// <summary>
        /// Index of the next row to consume. It is shared by transform and getFreeGameMission, and
        /// each of them leaves it on the first row of the next mission.
        /// </summary>
        private int currendReadField;//读取.

        public CParser()
        {
            finder = new CFinder();
        }

        /// <summary>
        /// Transform the specified fields, from server bonaza.
        /// </summary>
        /// <returns>The transform.</returns>
        /// <param name="fields">Fields.</param>
        /// <param name="singleBet">投注的单位.</param>
        public CMission transform(ByteArray fields, long singleBet)
        {
            // Reading starts at byte 9, so the first nine bytes are skipped. After them come one
            // count byte, count card bytes, count rate bytes, and then packed value groups until
            // the data ends.
            fields.position = 9;

            CMission mission = new CMission();
            CSingleBonus  bonus = new CSingleBonus();
            bonusPairs = fields.readUnsignedByte();

            if(bonusPairs > 0)
            {
                bonus.totalbounty = 0;
                for(int i = 0; i < bonusPairs; ++i)
                {
                    // Cards and rates both go through toLocalCard, so server byte 0 becomes 28 and
                    // every other byte drops by one.
                    bonus.cards.Add(toLocalCard(fields.readUnsignedByte()));
                }

                for(int i = 0; i < bonusPairs; ++i)
                {
                    bonus.rate.Add(toLocalCard(fields.readUnsignedByte()));
                }

                for(int i = 0; i < bonusPairs; ++i)
                {
                    // ba is the card mod 14 plus 1; a result of 1 becomes 11, and 10 to 13 become
                    // 10. Example: card 15 gives 1 + 1 = 2; card 14 gives 1, which becomes 11;
                    // card 25 gives 11 + 1 = 12, which becomes 10.
                    long ba = bonus.cards[i] % 14;
                    ba++;
                    if(ba == 1)
                    {
                        ba = 11;
                    }
                    else if(ba == 10 || ba == 11 || ba == 12 || ba == 13)
                    {
                        ba = 10;
                    }

                    // Values 13 and 27 pay nothing whatever the rate. A card equal to its rate
                    // pays ba squared times bet; otherwise it pays ba times bet. Example with
                    // singleBet 100 and card 15 (ba 2): a matching rate pays 400, any other rate
                    // pays 200.
                    if(bonus.cards[i] == 13 || bonus.cards[i] == 27)
                    {
                        bonus.bounty.Add(0);
                    }
                    else if (bonus.cards[i] == bonus.rate[i])
                    {
                        bonus.bounty.Add(ba * ba * singleBet);
                    }
                    else 
                    {
                        bonus.bounty.Add(ba * singleBet);
                    }

                    bonus.totalbounty += bonus.bounty[i];
                }
            }

            // The bonus is always attached. Its total reaches mission.totalBounty only if four or
            // more 28 values appear in the first round.
            mission.bonus = bonus;

            allFields = new List<List<int>>();
            currendReadField = 0;
            // Reads rows while available is above zero. Each row takes five take3 groups of three
            // values, and each value is converted with toLocalCard.
            while (fields.available > 0)
            {
                List<int> row = new List<int>();
                for(int i = 0; i < 5; ++i)
                {
                    List<int> three = take3(fields);
                    row.Add(toLocalCard(three[0]));
                    row.Add(toLocalCard(three[1]));
                    row.Add(toLocalCard(three[2]));
                }
                allFields.Add(row);
            }

            bool[] hold = new bool[15];
            int[] fs = new int[15];
            for (int i = 0; i < 15; ++i)
            {
                hold[i] = false;
            }

            // First-round flag; the first-round branch sets it to false at its end.
            bool firstFree = true;
            List<CResult> last = null;
            // The same cascade as CMissionMaker, except that values come from row currendReadField
            // instead of random draws. The index advances only when the loop continues, so the
            // round that ends the loop leaves it pointing at its own row.
            while(true)
            {
                for(int i = 0; i < 15; ++i)
                {
                    // Held positions ignore this row's entries and keep their earlier values, so
                    // the row's values at those positions are never used.
                    if(!hold[i])
                    {
                        fs[i] = allFields[currendReadField][i];
                    }
                }

                CSingleField singleField = new CSingleField();
                for (int i = 0; i < 15; ++i)
                {
                    singleField.fields[i] = fs[i];
                }
                mission.subs.Add(singleField);

                List<CResult> results = finder.startFind(fs);
                if (firstFree)
                {
                    int freeNumber = 0;
                    int bonusNumber = 0;
                    for(int i = 0; i < 15; ++i)
                    {
                        if (fs[i] == 13 || fs[i] == 27)
                        {
                            freeNumber++;
                        }

                        if (fs[i] == 28)
                        {
                            bonusNumber++;
                        }
                    }

                    // Three or more values of 13 or 27 mark free positions in freeLocation and
                    // hold them from this round on.
                    if(freeNumber >= 3)
                    {
                        mission.haveFree = true;
                        for (int i = 0; i < 15; ++i)
                        {
                            if (fs[i] == 13 || fs[i] == 27)
                            {
                                mission.freeLocation[i] = true;
                                singleField.hold[i] = true;
                            }
                        }
                    }            

                    // CMissionMaker needs only three. No bonus is drawn here, because the total
                    // was already computed from the record's pairs.
                    if(bonusNumber >= 4)//跟PC保持一致.
                    {
                        mission.haveBonus = true;
                        for (int i = 0; i < 15; ++i)
                        {
                            if (fs[i] == 28)
                            {
                                mission.bonusLocation[i] = true;
                            }
                        }

                        mission.totalBounty += mission.bonus.totalbounty;
                    }

                    firstFree = false;
                }
                else
                {
                    // Later rounds mark the free positions as held again, so they survive every
                    // refill and count in the finish comparison.
                    for (int i = 0; i < 15; ++i)
                    {
                        if (mission.freeLocation[i])
                        {
                            singleField.hold[i] = true; 
                        }
                    }
                }

                // A round with no wins ends the cascade and keeps null results and a bounty of 0.
                if (results.Count == 0)
                {
                    break;
                }
                else
                {
                    singleField.results = results;

                    // Calls the long countBounty below, which pays only results not found in the
                    // previous round.
                    singleField.bounty = countBounty(last, results, singleBet);

                    // Keeps the whole round's results, not only the paid ones, for the next
                    // comparison.
                    last = results;

                    singleField.needReveal = true;
                    foreach (var result in results)
                    {
                        for (int i = 0; i < 15; ++i)
                        {
                            if(result.path[i])
                            {
                                singleField.hold[i] = true;
                            }
                        }
                    }

                    // If the holds after adding the winning paths equal the holds the round
                    // started with, no new position was won and the cascade stops.
                    bool finish = true;
                    for(int i = 0; i < 15; ++i)
                    {
                        if(singleField.hold[i] != hold[i])
                        {
                            finish = false;
                            break;
                        }
                    }

                    if(finish)
                    {
                        break;
                    }

                    for (int i = 0; i < 15; ++i)
                    {
                        hold[i] = singleField.hold[i];
                    }
                }

                // Moves to the next row only when another round follows.
                currendReadField++;
            }

            currendReadField++;//查看其余的字段. 因为开始是免费游戏.
            // Each getFreeGameMission call consumes the rows of one cascade, so this builds one
            // free mission per remaining cascade until the row list is used up. freeGames stays
            // null when no rows remain.
            while(currendReadField != allFields.Count)
            {
                if(mission.freeGames == null)
                {
                    mission.freeGames = new List<CMission>();
                }
                mission.freeGames.Add(getFreeGameMission(singleBet)); 
            }

            return mission;
        }

        /// <summary>
        /// Builds one free-game mission from the rows starting at currendReadField, using the same
        /// hold-and-refill cascade without any free or bonus detection. transform must have filled
        /// allFields first. If the rows end before the cascade does, indexing allFields throws.
        /// </summary>
        public CMission getFreeGameMission(long singleBet)
        {
            CMission mission = new CMission();

            bool[] hold = new bool[15];
            for(int i = 0; i < 15; ++i)
            {
                hold[i] = false;
            }
                
            int[] fs = new int[15];
            // Null for the first round, so that round pays every result it finds.
            List<CResult> last = null;
            while(true)
            {
                for(int i = 0; i < 15; ++i)
                {
                    if(!hold[i])
                    {
                        fs[i] = allFields[currendReadField][i];
                    }
                }
                    
                CSingleField singleField = new CSingleField();
                for (int i = 0; i < 15; ++i)
                {
                    singleField.fields[i] = fs[i];
                }
                mission.subs.Add(singleField);
                    
                List<CResult> results = finder.startFind(fs);
                // Nothing in this method sets freeLocation, so these holds are whatever a new
                // CMission starts with.
                for (int i = 0; i < 15; ++i)
                {
                    if (mission.freeLocation[i])
                    {
                        singleField.hold[i] = true; 
                    }
                }
                    
                if (results.Count == 0)
                {
                    break;
                }
                else
                {
                    singleField.results = results;
                        
                    singleField.bounty = countBounty(last, results, singleBet);
                        
                    last = results;
                        
                    singleField.needReveal = true;
                    foreach (var result in results)
                    {
                        for (int i = 0; i < 15; ++i)
                        {
                            if(result.path[i])
                            {
                                singleField.hold[i] = true;
                            }
                        }
                    }
                        
                    // Stops when this round's winning paths add no held position.
                    bool finish = true;
                    for(int i = 0; i < 15; ++i)
                    {
                        if(singleField.hold[i] != hold[i])
                        {
                            finish = false;
                            break;
                        }
                    }
                        
                    if(finish)
                    {
                        break;
                    }
                        
                    for (int i = 0; i < 15; ++i)
                    {
                        hold[i] = singleField.hold[i];
                    }
                }
                    
                currendReadField++;
            }

            // Moves past the row of the round that ended the loop. Example: a two-round mission
            // starting at row 4 reads rows 4 and 5 and leaves the index at 6, the next mission's
            // first row.
            currendReadField++;
            return mission;
        }

        /// <summary>
        /// Shifts server values down by one and maps the resulting -1, or any other negative value,
        /// to 28. Example: server 1 becomes 0, server 14 becomes 13, and server 0 becomes 28.
        /// </summary>
        public int toLocalCard(int serverCard)
        {
            int ret = serverCard - 1;
            if(ret < 0)
            {
                ret = 28;
            }
            return ret;
        }

        /// <summary>
        /// 从byteArray读取数据.
        /// </summary>
        /// <returns>The three.</returns>
        /// <param name="fields">Fields.</param>
        public List<int> take3(ByteArray fields)
        {
            // Reads a value with ByteArray.readInt(fields, 2), drops its lowest bit, and splits
            // the rest into three values, highest first, with 5 bits each for the lower two.
            // Example: raw 6274 shifts to 3137, giving first 3137 >> 10 = 3, second (3137 >> 5) &
            // 31 = 2 and third 3137 & 31 = 1.
            int read = ByteArray.readInt(fields, 2);
            read >>= 1;
            int first= read >> 10;
            int second = (read >> 5) & 31;
            int third = read & 31;
            return new List<int>(){first, second, third};
        }

        /// <summary>
        /// 计算打赏金额.
        /// </summary>
        /// <returns>The bounty.</returns>
        /// <param name="lastResults">Last results.</param>
        /// <param name="currentResults">Current results.</param>
        /// <param name="bet">单位打赏.</param>
        public long countBounty(List<CResult> lastResults, List<CResult> currentResults, long bet)
        {
            // Same selection as the generator's countBounty: the first round pays all results, and
            // later rounds pay only results that sameWith matches with no result of the previous
            // round.
            List<CResult> all = null;
            if(lastResults == null)
            {
                all = currentResults;
            }
            else
            {  
                all = new List<CResult>();
                for(int i = 0; i < currentResults.Count; ++i)
                {
                    CResult r = currentResults[i];
                    bool same = false;
                    for(int j = 0; j < lastResults.Count; ++j)
                    {
                        CResult last = lastResults[j];
                        if(r.sameWith(last))
                        {
                            same = true;
                            break;
                        }
                    }

                    if(!same)
                    {
                        all.Add(r);
                    }
                }
            }

            // Pays are long and use integer tenths, so they round down. A kind-0 result of
            // quantity 3 pays (bet * 15) / 10, which is 150 for bet 100 and 4 for bet 3.
            long bonus = 0;
            for(int i = 0; i < all.Count; ++i)
            {
                CResult result = all[i];
                if(result.kind == 0)
                {
                    // The kind-0 multipliers roughly double at each step: 1.5, 3, 6, 12, 25, 50,
                    // 100 and 200 for 10 or more.
                    if(result.qunatity == 3)
                    {
                        bonus += (bet * 15) / 10;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += bet * 3;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += bet * 6;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += bet * 12;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 25;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 50;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 100;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 200;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.LEOPARD)
                {
                    if(result.qunatity == 3)
                    {
                        // Leopard steps are 1.4, 2.8 and 5.6 in tenths, then whole multiples from
                        // 11 up to 180.
                        bonus += (bet * 14) / 10;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (bet * 28) / 10;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (bet * 56) / 10;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += bet * 11;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 22;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 44;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 90;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 180;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.PENGUIN)
                {
                    if(result.qunatity == 3)
                    {
                        // Penguin: 1.3 and 2.6 in tenths, then 5 doubling up to 160 for 10 or
                        // more.
                        bonus += (bet * 13) / 10;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (bet * 26) / 10;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += bet * 5;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += bet * 10;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 20;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 40;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 80;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 160;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.PANDA)
                {
                    if(result.qunatity == 3)
                    {
                        // With bet 10, quantity 3 pays (10 * 12) / 10 = 12 and quantity 6 pays (10
                        // * 95) / 10 = 95.
                        bonus += (bet * 12) / 10;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (bet * 24) / 10;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (bet * 48) / 10;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (bet * 95) / 10;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 19;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 38;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 76;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 150;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.FISH)
                {
                    if(result.qunatity == 3)
                    {
                        // Fish doubles from 1.1 to 8.8 in tenths, then continues in whole
                        // multiples from 17 to 140.
                        bonus += (bet * 11) / 10;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (bet * 22) / 10;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (bet * 44) / 10;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (bet * 88) / 10;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 17;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 35;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 70;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 140;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.LOBSTER)
                {
                    if(result.qunatity == 3)    
                    {
                        // Quantity 3 pays exactly bet, and each step doubles up to 64 before 130
                        // for 10 or more.
                        bonus += bet;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += bet * 2;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += bet * 4;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += bet * 8;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 16;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 32;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 64;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 130;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.PEASANT)
                {
                    if(result.qunatity == 3)
                    {
                        bonus += (bet * 9) / 10;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (bet * 18) / 10;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (bet * 36) / 10;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (bet * 72) / 10;
                    }
                    else if(result.qunatity == 7)
                    {
                        // Quantity 7 uses 145 tenths, so bet 3 pays 435 / 10 = 43.
                        bonus += (bet * 145) / 10;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 29;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 60;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 120;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.MONKEY)
                {
                    if(result.qunatity == 3)
                    {
                        // Monkey steps 0.8, 1.6, 3.2 and 6.4 in tenths, then 13, 26, 50 and 100.
                        bonus += (bet * 8) / 10;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (bet * 16) / 10;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (bet * 32) / 10;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (bet * 64) / 10;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 13;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 26;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 50;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 100;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.HIPPO)
                {
                    if(result.qunatity == 3)
                    {
                        // With bet 1, quantities 3 and 4 pay 0 and 1 after the division.
                        bonus += (bet * 7) / 10;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (bet * 14) / 10;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (bet * 28) / 10;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (bet * 56) / 10;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 11;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 22;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 45;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 90;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.ZEBRA)
                {
                    if(result.qunatity == 3)
                    {
                        // Zebra: tenths up to quantity 5 (2.5), then whole multiples 5, 10, 20, 40
                        // and 80.
                        bonus += (bet * 6) / 10;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (bet * 12) / 10;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (bet * 25) / 10;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += bet * 5;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 10;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 20;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 40;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 80;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.GIRAFFE)
                {
                    if(result.qunatity == 3)
                    {
                        // Giraffe quantity 3 pays half of bet, rounded down; bet 1 pays 0.
                        bonus += (bet * 5) / 10;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += bet;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += bet * 2;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += bet * 4;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 8;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 16;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 30;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 60;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.KANGAROO)
                {
                    if(result.qunatity == 3)
                    {
                        // Kangaroo stays in tenths up to quantity 7 (6.4); bet 2 pays 0 for
                        // quantity 3 because 8 / 10 is 0.
                        bonus += (bet * 4) / 10;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (bet * 8) / 10;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (bet * 16) / 10;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (bet * 32) / 10;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += (bet * 64) / 10;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 13;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 26;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 50;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.POLARBEAR)
                {
                    if(result.qunatity == 3)
                    {
                        // Any bet of 3 or less pays 0 for quantity 3, because (bet * 3) / 10 is
                        // below 1.
                        bonus += (bet * 3) / 10;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (bet * 6) / 10;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (bet * 12) / 10;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (bet * 25) / 10;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 5;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 10;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 20;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 40;
                    }
                }
            }

            // The sum over selected results; 0 when the round has no new win.
            return bonus;
        }
    }
}
