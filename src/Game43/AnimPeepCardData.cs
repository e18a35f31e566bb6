/*
 * Models a card that is revealed in stages. createCard turns a card index into a point and a
 * flower, and for indices 21 to 32 it also draws a random flip direction of 1 or 2. getMaxStage
 * then fixes how many stages the card has. A caller raises the stage with setAndCheckStage and
 * refreshes mayPoints; getMayPoints narrows them from a wide range at stage 1 to the exact point
 * at the last stage. canRotate and setRotate let a card at stage 3 of 4 jump to its fourth stage,
 * and setShow records once how the card ended up open.
 */
namespace Game43
{
    using System.Collections.Generic;
    using UnityEngine;

    public class AnimPeepCardData : MonoBehaviour
    {
        /// <summary>
        /// getCardSideType maps point ranges to these values; eNone is 0 and the others take the
        /// explicit values 2 to 5.
        /// </summary>
        public enum enumSideType
        {
            eNone,
            eTwo = 2,
            eThree = 3,
            eFour = 4,
            ePublic = 5
        }


        /// <summary>
        /// Mutable state of one card being peeped; stage starts at 0 and mayPoints stays empty
        /// until setMayPoint runs.
        /// </summary>
        public class cardData
        {
            public int id;

            public int point;

            public int flower;

            /// <summary>
            /// 0 when the card has no flip direction, otherwise 1 or 2 as drawn by createCard.
            /// </summary>
            public int flipFlag;

            /// <summary>
            /// Current reveal stage, kept no higher than maxStage by setAndCheckStage; setRotate
            /// can lift it from 3 to 4.
            /// </summary>
            public int stage;

            public int maxStage;

            /// <summary>
            /// Points the card may still have at its current stage, as filled by getMayPoints.
            /// </summary>
            public List<int> mayPoints = new List<int>();

            public bool show;

            /// <summary>
            /// Set only by the first setShow call; later calls leave it unchanged.
            /// </summary>
            public int openType;

            public bool rotate;

            public enumSideType sideType;

            public cardData(int id, int point, int flower, int flipFlag, int maxStage, enumSideType sideType)
            {
                this.id = id;
                this.point = point;
                this.flower = flower;
                this.flipFlag = flipFlag;
                this.maxStage = maxStage;
                this.sideType = sideType;
            }

            public void setAndCheckStage(int stage)
            {
                // Clamps to maxStage, so asking for stage 4 on a card whose maxStage is 3 leaves
                // it at 3, and isMaxStage becomes true.
                this.stage = stage;
                if (stage >= this.maxStage)
                {
                    this.stage = this.maxStage;
                }
            }

            /// <summary>
            /// Marks the card rotated. Only a card at stage 3 with maxStage 4 also advances, to
            /// stage 4, which is then its last stage.
            /// </summary>
            public void setRotate()
            {
                this.rotate = true;
                if (this.stage == 3 && this.maxStage == 4)
                {
                    this.stage = 4;
                }
            }

            public void setShow(int openType)
            {
                // The first call wins: a second call with another openType keeps show true and
                // keeps the earlier openType.
                if (!this.show)
                {
                    this.show = true;
                    this.openType = openType;
                }
            }

            /// <summary>
            /// Same condition setRotate uses to advance the stage, so callers test this before
            /// rotating.
            /// </summary>
            public bool canRotate()
            {
                if (this.stage == 3 && this.maxStage == 4)
                {
                    return true;
                }
                return false;
            }

            public bool isMaxStage()
            {
                return this.stage == this.maxStage;
            }

            public void setMayPoint()
            {
                // Recomputes from the card's current stage, point, flower and flipFlag, so call it
                // after every stage change.
                this.mayPoints = getMayPoints(this);
            }
        }


        public static enumSideType getCardSideType(int point)
        {
            // Later checks overwrite earlier ones, but the ranges do not overlap. Above 10 gives
            // ePublic, 1 to 3 eNone, 4 and 5 eTwo, 6 to 8 eThree, 9 and 10 eFour, and 0 or below
            // stays eNone.
            enumSideType result = enumSideType.eNone;
            if (10 < point)
            {
                result = enumSideType.ePublic;
            }
            if (point == 1 || point == 2 || point == 3)
            {
                result = enumSideType.eNone;
            }
            if (point == 4 || point == 5)
            {
                result = enumSideType.eTwo;
            }
            if (point == 6 || point == 7 || point == 8)
            {
                result = enumSideType.eThree;
            }
            if (point == 9 || point == 10)
            {
                result = enumSideType.eFour;
            }
            return result;
        }


        public static cardData createCard(int id, int resultIndex)
        {
            int index = resultIndex;
            // Four consecutive indices share a point, and flower is the index modulo 4. Index 21
            // gives point 6 and flower 1, index 24 gives point 6 and flower 0, and index 32 gives
            // point 8 and flower 0.
            int point = (index - 1) / 4 + 1;
            int flower = index % 4;
            int flipFlag = 0;
            enumSideType cardSideType = getCardSideType(point);
            // Indices 21 to 32 are exactly the cards with points 6 to 8. Random.Range with int
            // bounds excludes the upper bound 3, so flipFlag becomes 1 or 2.
            if (index >= 21 && index <= 32)
            {
                flipFlag = Random.Range(1, 3);
            }
            int maxStage = getMaxStage(point, flower, flipFlag);
            return new cardData(id, point, flower, flipFlag, maxStage, cardSideType);
        }

        /// <summary>
        /// Returns 0 for a point outside 1 to 13. Points 6 to 8 get 4 stages only when flower is 0
        /// or the flip direction leaves the point ambiguous: flipFlag 1 with point 6, or flipFlag 2
        /// with point 8, stops at 3.
        /// </summary>
        public static int getMaxStage(int point, int flower, int flipFlag)
        {
            int result = 0;
            // Points above 10 and point 1 get 2 stages; 2 to 5 and 9 to 10 get 3; 6 to 8 get 3 or
            // 4 as worked out below.
            if (10 < point)
            {
                result = 2;
            }
            else if (point == 1)
            {
                result = 2;
            }
            else if (point == 2 || point == 3)
            {
                result = 3;
            }
            else if (point == 4 || point == 5)
            {
                result = 3;
            }
            else if (point == 6 || point == 7 || point == 8)
            {
                if (flower == 0)
                {
                    result = 4;
                }
                else
                {
                    // Example: point 7 with flower 2 and flipFlag 1 gets 4 stages, while point 6
                    // with the same flower and flip gets 3.
                    if (flipFlag == 1)
                    {
                        if (point == 6)
                        {
                            result = 3;
                        }
                        else
                        {
                            result = 4;
                        }
                    }
                    else if (flipFlag == 2)
                    {
                        if (point == 8)
                        {
                            result = 3;
                        }
                        else
                        {
                            result = 4;
                        }
                    }
                    else
                    {
                        // This is flipFlag 0 with a non-zero flower. createCard never produces it
                        // for points 6 to 8, because those cards always draw 1 or 2.
                        result = 3;
                    }
                }
            }
            else if (point == 9 || point == 10)
            {
                result = 3;
            }
            return result;
        }


        public static List<int> getMayPoints(cardData cardData)
        {
            int point = cardData.point;
            int flower = cardData.flower;
            int flipFlag = cardData.flipFlag;
            int stage = cardData.stage;
            List<int> list = new List<int>();
            // Stage 1 splits points into three groups: above 10, 1 to 3, and 4 to 10.
            if (stage == 1)
            {
                if (10 < point)
                {
                    list.Add(11);
                    list.Add(12);
                    list.Add(13);
                }
                else if (point == 1 || point == 2 || point == 3)
                {
                    list.Add(1);
                    list.Add(2);
                    list.Add(3);
                }
                else
                {
                    list.Add(4);
                    list.Add(5);
                    list.Add(6);
                    list.Add(7);
                    list.Add(8);
                    list.Add(9);
                    list.Add(10);
                }
            }
            else if (stage == 2)
            {
                // Stage 2 narrows to a pair or trio, and for points above 10 it already gives the
                // exact point.
                if (10 < point)
                {
                    list.Add(point);
                }
                else if (point == 1)
                {
                    list.Add(1);
                }
                else if (point == 2 || point == 3)
                {
                    list.Add(2);
                    list.Add(3);
                }
                else if (point == 4 || point == 5)
                {
                    list.Add(4);
                    list.Add(5);
                }
                else if (point == 6 || point == 7 || point == 8)
                {
                    list.Add(6);
                    list.Add(7);
                    list.Add(8);
                }
                else if (point == 9 || point == 10)
                {
                    list.Add(9);
                    list.Add(10);
                }
            }
            else if (stage == 3)
            {
                // Stage 3 gives the exact point except for 6 to 8, where the result depends on
                // flipFlag and flower. For example, point 7 with flipFlag 1 and flower 2 gives 7
                // and 8, while point 6 with the same values gives just 6.
                if (10 < point)
                {
                    list.Add(point);
                }
                else if (point == 1)
                {
                    list.Add(1);
                }
                else if (point == 2)
                {
                    list.Add(2);
                }
                else if (point == 3)
                {
                    list.Add(3);
                }
                else if (point == 4)
                {
                    list.Add(4);
                }
                else if (point == 5)
                {
                    list.Add(5);
                }
                else if (point == 6 || point == 7 || point == 8)
                {
                    // These cases match getMaxStage: each one that leaves a single point here
                    // belongs to a card that gets only 3 stages.
                    if (flipFlag == 1)
                    {
                        if (flower == 0)
                        {
                            if (point == 6)
                            {
                                list.Add(6);
                                list.Add(7);
                            }
                            else
                            {
                                list.Add(7);
                                list.Add(8);
                            }
                        }
                        else if (point == 6)
                        {
                            list.Add(6);
                        }
                        else
                        {
                            list.Add(7);
                            list.Add(8);
                        }
                    }
                    else if (flipFlag == 2)
                    {
                        if (flower == 0)
                        {
                            if (point == 8)
                            {
                                list.Add(7);
                                list.Add(8);
                            }
                            else
                            {
                                list.Add(6);
                                list.Add(7);
                            }
                        }
                        else if (point == 8)
                        {
                            list.Add(8);
                        }
                        else
                        {
                            list.Add(6);
                            list.Add(7);
                        }
                    }
                    else
                    {
                        list.Add(6);
                        list.Add(7);
                        list.Add(8);
                    }
                }
                else if (point == 9)
                {
                    list.Add(9);
                }
                else if (point == 10)
                {
                    list.Add(10);
                }
            }
            else if (stage == 4 && (point == 6 || point == 7 || point == 8))
            {
                if (flipFlag == 1)
                {
                    if (flower == 0)
                    {
                        list.Add(point);
                    }
                    else if (point != 6)
                    {
                        list.Add(point);
                    }
                }
                else if (flipFlag == 2)
                {
                    if (flower == 0)
                    {
                        list.Add(point);
                    }
                    else if (point != 8)
                    {
                        list.Add(point);
                    }
                }
                else
                {
                    list.Add(6);
                    list.Add(7);
                    list.Add(8);
                }
            }
            return list;
        }
    }
}
