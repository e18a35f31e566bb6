/*
 * Generates a random outcome as a CMission. makeMission draws 15 symbol values and asks CFinder
 * for winning results, then pays them through countBounty. Every position on a winning path is
 * held, and only the unheld positions are redrawn. This repeats until a round has no wins or its
 * wins add no new held position. Each round is kept as a CSingleField in the mission. The first
 * round of a base game also checks for free-game and bonus symbols: free games are three more
 * missions built the same way, and makeBonus builds the bonus card draw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game35
{
    /// <summary>
    /// 自机抽选.
    /// </summary>
    public class CMissionMaker
    {
        /// <summary>
        /// Reused for every round and for the nested free-game calls; each round hands its 15
        /// values to startFind and gets back the list of winning results.
        /// </summary>
        private CFinder finder;

        public CMissionMaker()
        {
            finder = new CFinder();
        }
    
        /// <summary>
        /// free selects a free-game mission. Such a mission skips the first-round free and bonus
        /// check, draws every value with pickNumber(false), and never recurses. A base mission
        /// (free false) that finds three or more free symbols in its first round gets exactly three
        /// free missions attached. The returned mission holds one CSingleField per round played, in
        /// order.
        /// </summary>
        public CMission makeMission(bool free)
        {
            // Passed to both countBounty and makeBonus, so round pays and bonus pays share one
            // unit; for example, a kind-0 result of quantity 3 pays 2000 * 3 = 6000.
            int singleBet = 2000;//不分浅滩和深滩, 都按照深滩朴素的打赏倍率计算.

            // Positions held from the previous round. A held position keeps its value and is not
            // redrawn. All start unheld, so the first round draws all 15.
            bool[] hold = new bool[15];
            for(int i = 0; i < 15; ++i)
            {
                hold[i] = false;
            }

            int[] fields = new int[15];
            CMission mission = new CMission();
            // True only for the first pass of a base game, and false from the start for a free
            // mission. The free and bonus check and the first-round odds of pickNumber therefore
            // apply to that single round only.
            bool firstFree = true;
            // Results of the previous round, null before the first. countBounty compares against
            // it so that a win that is still present in the next round is not paid a second time.
            List<CResult> last = null;
            if(free)
            {
                firstFree = false;
            }
            // Each pass is one round. The loop ends when a round has no results, or when the
            // round's winning paths hold no position that was not already held.
            while(true)
            {
                // Only unheld positions get new values; held positions keep the symbol they had in
                // the round before.
                for(int i = 0; i < 15; ++i)
                {
                    if(!hold[i])
                    {
                        fields[i] = pickNumber(firstFree);
                    }
                }

                // fields is overwritten on later passes, so each round copies the values into its
                // own CSingleField array.
                CSingleField singleField = new CSingleField();
                for (int i = 0; i < 15; ++i)
                {
                    singleField.fields[i] = fields[i];
                }
                // The round is stored before its wins are checked, so the last stored round is
                // always the one that ended the loop.
                mission.subs.Add(singleField);

                List<CResult> results = finder.startFind(fields);
                if (firstFree)
                {
                    // Values 13 and 27 are counted together as free symbols, and 28 as bonus
                    // symbols, over all 15 positions; for example, 13, 27 and 13 anywhere give
                    // freeNumber 3, which starts free games.
                    int freeNumber = 0;
                    int bonusNumber = 0;
                    for(int i = 0; i < 15; ++i)
                    {
                        if (fields[i] == 13 || fields[i] == 27)
                        {
                            freeNumber++;
                        }

                        if (fields[i] == 28)
                        {
                            bonusNumber++;
                        }
                    }

                    if(freeNumber >= 3)
                    {
                        mission.haveFree = true;
                        // Free symbols are marked in freeLocation and held from the first round
                        // on, so no later redraw of this mission replaces them.
                        for (int i = 0; i < 15; ++i)
                        {
                            if (fields[i] == 13 || fields[i] == 27)
                            {
                                mission.freeLocation[i] = true;
                                singleField.hold[i] = true;
                            }
                        }
                    }            

                    // Three or more 28 values start the bonus. Their positions are marked, one
                    // bonus draw is built, and its total is added to the mission total. Only this
                    // bonus total is added to totalBounty here; round pays stay in each
                    // CSingleField.
                    if(bonusNumber >= 3)
                    {
                        mission.haveBonus = true;
                        for (int i = 0; i < 15; ++i)
                        {
                            if (fields[i] == 28)
                            {
                                mission.bonusLocation[i] = true;
                            }
                        }

                        mission.bonus = makeBonus(singleBet);
                        mission.totalBounty += mission.bonus.totalbounty;
                    }
                }
                else
                {
                    // Later rounds mark the free positions as held again. This keeps them in place
                    // for the next redraw and includes them in the finish comparison.
                    for (int i = 0; i < 15; ++i)
                    {
                        if (mission.freeLocation[i])
                        {
                            singleField.hold[i] = true;
                        }
                    }
                }

                // Cleared after the first pass whatever it found, so the first-round branch runs
                // at most once per mission.
                firstFree = false;
                // With no wins, the round stays in subs with null results and a bounty of 0, and
                // the cascade ends.
                if (results.Count == 0)
                {
                    break;
                }
                else
                {
                    singleField.results = results;

                    // Pays only results that differ from every result of the previous round; on
                    // the first round, last is null and every result is paid.
                    singleField.bounty = countBounty(last, results, singleBet);

                    // All current results are stored, not only the newly paid ones, so the next
                    // round is compared with this whole round.
                    last = results;

                    singleField.needReveal = true;
                    // The union of all winning paths becomes held, on top of any free positions
                    // already marked in this round.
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

                    // Compares this round's holds with the holds it started from. If they are
                    // identical, the wins added no new held position and the loop stops without
                    // another redraw.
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

                    // The new holds carry into the next round, which redraws only the positions
                    // that are still unheld.
                    for (int i = 0; i < 15; ++i)
                    {
                        hold[i] = singleField.hold[i];
                    }
                }
            }


            // Only a base mission attaches free games, and the nested calls pass true, so
            // recursion is exactly one level deep. Each of the three free missions starts with no
            // holds and runs its own cascade.
            if(!free && mission.haveFree)
            {
                mission.freeGames = new List<CMission>();
                mission.freeGames.Add(makeMission(true));
                mission.freeGames.Add(makeMission(true));
                mission.freeGames.Add(makeMission(true));          
            }

            return mission;
        }

        /// <summary>
        /// Returns a value from 0 to 28, because Random.Range with int arguments excludes the upper
        /// bound 29. With firstRound true it returns 28 with a 10% chance, else 27 with 10% of the
        /// rest, else the uniform draw, which can itself be 13, 27 or 28. With firstRound false it
        /// redraws until the value is none of 13, 27 or 28, so later rounds and free games never
        /// produce free or bonus symbols.
        /// </summary>
        public int pickNumber(bool firstRound)
        {
            int number = 0;
            while (true)
            {
                number = UnityEngine.Random.Range(0, 29);
                if (firstRound)
                {
                    if (UnityEngine.Random.Range(0, 100) < 10)
                    {
                        return 28;          
                    }

                    if (UnityEngine.Random.Range(0, 100) < 10)
                    {
                        return 27;
                    }

                    break;
                }
                else
                {
                    if (number != 13 && number != 27 && number != 28) 
                    {
                        break;
                    }
                }
            }
            return number;
        }


        /// <summary>
        /// Draws five distinct values from 0 to 26, rejecting 13, and pays each by its value mod
        /// 14: remainder 0 pays 11, remainders 9 to 13 pay 10, and any other remainder pays itself
        /// plus 1. Example: card 16 gives remainder 2 and pays 3; card 14 gives 0 and pays 11; card
        /// 23 gives 9 and pays 10. totalbounty sums each pay times singleBet.
        /// </summary>
        public CSingleBonus makeBonus(long singleBet)
        {
            CSingleBonus bonus = new CSingleBonus();

            int index = 0;
            // Marks values already taken, so the five cards are distinct. A repeated or rejected
            // draw loops again without advancing index.
            bool[] pick = new bool[28];
            long i = 0;
            for(; i < 28; ++i)
            {
                pick[i] = false;;
            }

            while (true) 
            {
                bonus.cards[index] = (long)UnityEngine.Random.Range(0, 27);//大王小王不控制.
                if(bonus.cards[index] == 13 || bonus.cards[index] == 27)
                {
                    continue;
                }

                if(pick[bonus.cards[index]])
                {
                    continue;
                }
                pick[bonus.cards[index]] = true;

                index++;
                if(index == 5)
                {
                    break;
                }
            }

            // Example of the total with singleBet 2000 and cards paying 3, 11, 10, 2 and 5: (3 +
            // 11 + 10 + 2 + 5) * 2000 = 62000.
            for(index = 0; index < 5; ++index)
            {
                i = bonus.cards[index] % 14;
                if(i == 0)
                {
                    bonus.bounty[index] = 11;
                }
                else if(i >= 9)
                {
                    bonus.bounty[index] = 10;
                }
                else
                {
                    bonus.bounty[index] = i + 1;
                }

                bonus.totalbounty += bonus.bounty[index] * singleBet;
            }
            return bonus;
        }

        /// <summary>
        /// Counts the bounty.
        /// </summary>
        /// <returns>The bounty.</returns>
        /// <param name="lastResults">Last results.</param>
        /// <param name="currentResults">Current results.</param>
        /// <param name="bet">单位投注.</param>
        public int countBounty(List<CResult> lastResults, List<CResult> currentResults, int bet)
        {
            // Selects the results to pay. On the first round every current result is paid. Later
            // rounds pay only the results for which sameWith matches none of the previous round's
            // results. Example: previous results A and B, current results A and C; only C is paid.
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

            // Sums a pay for each selected result from a table chosen by kind (0 or a
            // CConst.fiveKind value), with separate multipliers of bet for quantities 3 to 9 and
            // for 10 or more. Quantities below 3 and kinds not listed add nothing.
            int bonus = 0;
            for(int i = 0; i < all.Count; ++i)
            {
                CResult result = all[i];
                // Kind 0 has the largest multiplier at every quantity. With bet 2000, quantity 4
                // pays 54000 and 10 or more pays 40,000,000, which still fits in int.
                if(result.kind == 0)
                {
                    if(result.qunatity == 3)
                    {
                        bonus += bet * 3;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += bet * 27;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += bet * 80;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += bet * 240;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 720;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 2100;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 6500;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 20000;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.LEOPARD)
                {
                    if(result.qunatity == 3)
                    {
                        // Fractional multipliers are computed in float and the int cast drops the
                        // fraction; with bet 2000, 2.5f gives exactly 5000.
                        bonus += (int)(bet * 2.5f);
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += bet * 15;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += bet * 40;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += bet * 100;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 250;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 600;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 1500;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 4000;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.PENGUIN)
                {
                    if(result.qunatity == 3)
                    {
                        // From quantity 4 upward the multiplier doubles at each step: 8, 16, 32
                        // and on up to 512 for 10 or more.
                        bonus += bet * 2;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += bet * 8;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += bet * 16;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += bet * 32;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 64;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 128;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 256;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 512;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.PANDA)
                {
                    if(result.qunatity == 3)
                    {
                        // With bet 2000, quantity 3 pays 3000 (1.5f) and quantity 4 pays 7000
                        // (3.5f); both factors are exact in float.
                        bonus += (int)(bet * 1.5f);
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (int)(bet * 3.5f);
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += bet * 5;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += bet * 8;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += bet * 12;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 18;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet * 25;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 40;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.FISH)
                {
                    if(result.qunatity == 3)
                    {
                        // Quantity 3 pays exactly bet. The higher steps use non-integer float
                        // factors, so the int cast truncates the product toward zero.
                        bonus += bet;
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (int)(bet * 1.3f);
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (int)(bet * 1.7f);
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (int)(bet * 2.2f);
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += (int)(bet * 2.9f);
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += (int)(bet * 3.7f);
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += (int)(bet * 4.8f);
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += (int)(bet * 6.3f);
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.LOBSTER)
                {
                    if(result.qunatity == 3)    
                    {
                        bonus += (int)(bet * 0.9f);
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (int)(bet * 1.2f);
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (int)(bet * 1.5f);
                    }
                    else if(result.qunatity == 6)
                    {
                        // Quantity 6 is the only whole multiplier in this table apart from none,
                        // paying bet * 2.
                        bonus += bet * 2;
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += (int)(bet * 2.6f);
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += (int)(bet * 3.3f);
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += (int)(bet * 4.3f);
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += (int)(bet * 5.6f);
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.PEASANT)
                {
                    if(result.qunatity == 3)
                    {
                        bonus += (int)(bet * 0.8f);
                    }
                    else if(result.qunatity == 4)
                    {
                        // Quantity 4 pays exactly bet; 8 and 10 or more are also whole multiples
                        // (3 and 5).
                        bonus += bet;
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (int)(bet * 1.4f);
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (int)(bet * 1.8f);
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += (int)(bet * 2.3f);
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += bet * 3;
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += (int)(bet * 3.9f);
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += bet * 5;
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.MONKEY)
                {
                    if(result.qunatity == 3)
                    {
                        bonus += (int)(bet * 0.7f);
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (int)(bet * 0.9f);
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (int)(bet * 1.2f);
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (int)(bet * 1.5f);
                    }
                    else if(result.qunatity == 7)
                    {
                        // Quantity 7 pays bet * 2, the only whole multiplier in this table.
                        bonus += bet * 2;
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += (int)(bet * 2.6f);
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += (int)(bet * 3.4f);
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += (int)(bet * 4.4f);
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.HIPPO)
                {
                    if(result.qunatity == 3)
                    {
                        bonus += (int)(bet * 0.6f);
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (int)(bet * 0.8f);
                    }
                    else if(result.qunatity == 5)
                    {
                        // Quantity 5 pays exactly bet; below 5 the pay is less than the stake
                        // unit.
                        bonus += bet;
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (int)(bet * 1.3f);
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += (int)(bet * 1.7f);
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += (int)(bet * 2.2f);
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += (int)(bet * 2.9f);
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += (int)(bet * 3.8f);
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.ZEBRA)
                {
                    if(result.qunatity == 3)
                    {
                        // Every step up to quantity 5 pays less than bet; with bet 2000, quantity
                        // 3 pays 1000.
                        bonus += (int)(bet * 0.5f);
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (int)(bet * 0.6f);
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (int)(bet * 0.8f);
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (int)(bet * 1.1f);
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += (int)(bet * 1.4f);
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += (int)(bet * 1.9f);
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += (int)(bet * 2.4f);
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += (int)(bet * 3.1f);
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.GIRAFFE)
                {
                    if(result.qunatity == 3)
                    {
                        // With bet 2000, quantity 3 pays 800 and quantity 10 or more pays 5000
                        // (2.5f).
                        bonus += (int)(bet * 0.4f);
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (int)(bet * 0.5f);
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (int)(bet * 0.7f);
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (int)(bet * 0.9f);
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += (int)(bet * 1.1f);
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += (int)(bet * 1.5f);
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += (int)(bet * 1.9f);
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += (int)(bet * 2.5f);
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.KANGAROO)
                {
                    if(result.qunatity == 3)
                    {
                        // This table stays below bet up to quantity 7 and reaches 1.9 times bet
                        // only at 10 or more.
                        bonus += (int)(bet * 0.3f);
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (int)(bet * 0.4f);
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (int)(bet * 0.5f);
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (int)(bet * 0.7f);
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += (int)(bet * 0.9f);
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += (int)(bet * 1.1f);
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += (int)(bet * 1.4f);
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += (int)(bet * 1.9f);
                    }
                }
                else if(result.kind == (int)CConst.fiveKind.POLARBEAR)
                {
                    if(result.qunatity == 3)
                    {
                        // Quantities 4 and 5 share the same 0.3f factor, and quantity 9 pays
                        // exactly bet.
                        bonus += (int)(bet * 0.2f);
                    }
                    else if(result.qunatity == 4)
                    {
                        bonus += (int)(bet * 0.3f);
                    }
                    else if(result.qunatity == 5)
                    {
                        bonus += (int)(bet * 0.3f);
                    }
                    else if(result.qunatity == 6)
                    {
                        bonus += (int)(bet * 0.4f);
                    }
                    else if(result.qunatity == 7)
                    {
                        bonus += (int)(bet * 0.6f);
                    }
                    else if(result.qunatity == 8)
                    {
                        bonus += (int)(bet * 0.7f);
                    }
                    else if(result.qunatity == 9)
                    {
                        bonus += bet;
                    }
                    else if(result.qunatity >= 10)
                    {
                        bonus += (int)(bet * 1.3f);
                    }
                }
            }

            // The sum of the pays of all selected results; 0 when nothing new won.
            return bonus;
        } 
    }
}
