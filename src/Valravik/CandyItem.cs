/*
 * Animates one candy icon in a column through frame-stepped vertical moves and a shrink, and
 * raises events when each sequence finishes. construct must run first to cache the child sprites
 * and the column x. After that the owner calls tick every frame, and fallAway, dropIn and dropTo
 * choose an animation type and a target height that tick advances step by step. A drop-in and a
 * drop-to each hand over to a small bounce before their finish event fires. Tint, bonus animation
 * and pay-line alpha are set directly by separate calls.
 */
using UnityEngine;

namespace Valravik
{
    public class CandyItem : MonoBehaviour
    {
        public delegate void FUNDEF_Finish();

        private UISprite IconUISprite;
        private GameObject IconObj;
        private static int iCandySpecies;

        private UISprite IconBgUISprite;

        /// <summary>
        /// Seconds of accumulated frame time needed before one animation step is taken, about 60
        /// steps per second.
        /// </summary>
        private float fRate = 1f / 60f;
        private float fCurrentHead;
        /// <summary>
        /// Selects the branch in tick: 0 idle, 1 fall away, 2 and 3 drop in, 4 and 6 bounce, 5 drop
        /// to, 7 shrink.
        /// </summary>
        private int iAnimateType = 0;


        private float fTimer;
        /// <summary>
        /// Counts ticks, not steps, so the rise phases and the type 3 delay are measured in frames.
        /// </summary>
        private float fToPos;
        private float fTime;
        private float fStartTime;
        private Vector3 vecIconPos = new Vector3(0, 0, 0);
        /// <summary>
        /// Target y for fallAway.
        /// </summary>
        private float fMin_Icon_Hight = -335;
        private GameObject m_BonusAni;
        private Vector3 vecItemSize = new Vector3(0, 0, 0);
        private Vector3 vecResetItemSize = new Vector3(1f, 1f, 1f);
        private float fItemMinSize = 0.6f;
        private float fCurrentSizeX;
        private float fCurrentSizeY;
        /// <summary>
        /// While false, fixSize does not write the size counters back to the scale.
        /// </summary>
        private bool bUpdate = false;

        public bool m_bAnimateEnable = false;

        /// <summary>
        /// Column x given to construct; position writes reuse it so only y changes.
        /// </summary>
        private int m_iPosX = 0;
        /// <summary>
        /// 1 after darkenColor, 0 after unDarkenColor.
        /// </summary>
        private int m_iColor = 0;

        public event FUNDEF_Finish m_FUNFallAwayNext;

        public event FUNDEF_Finish m_FUNOnFillDone;

        public event FUNDEF_Finish m_FUNOnEliminateDone;

        /// <summary>
        /// Also raised at once by dropTo when the item already sits at the target.
        /// </summary>
        public event FUNDEF_Finish m_FUNOnFallDownDone;


        /// <summary>
        /// Looks up the children "icon", "iconBG" and "bonusIconAni" and keeps the current scale;
        /// the other members use these references, so this must run before them.
        /// </summary>
        public void construct(GameObject obj, int posX)
        {
            IconObj = obj;

            IconUISprite = gameObject.transform.Find("icon").GetComponent<UISprite>();
            IconBgUISprite = gameObject.transform.Find("iconBG").GetComponent<UISprite>();
            m_BonusAni = gameObject.transform.Find("bonusIconAni").gameObject;
            vecItemSize = transform.localScale;
            m_iPosX = posX;
        }

        public void reset(int position = int.MinValue, int candyIndex = int.MinValue, bool stopAnim = false)
        {
            IconUISprite.spriteName = "icon" + candyIndex;

            IconObj.transform.localPosition = new Vector3(m_iPosX, position, 0);
        }

        private void setRandomIcon()
        {
            IconUISprite.spriteName = "icon" + (int) (Random.value * 8f);
        }

        /// <summary>
        /// Runs at most one step per call. Once accumulated time passes 1/60 s it subtracts one
        /// interval and keeps the surplus, so at 30 frames per second each call adds about 0.033 s,
        /// removes 0.0167 s and still steps every call.
        /// </summary>
        public void tick()
        {
            if (m_bAnimateEnable)
            {
                fTimer += Time.deltaTime;
                fTime += 1f;
                if (fTimer > fRate)
                {
                    fTimer = fTimer - fRate <= 0f ? 0f : fTimer - fRate;

                    if (iAnimateType == 0)
                    {
                        return;
                    }
                    else if (iAnimateType == 1)
                    {
                        // Rises 21 per step for the first two ticks, then falls 51 per step. From
                        // y 0 it reaches 42, then -315 after seven falls, then -366, and the next
                        // step snaps to -335 and ends.
                        if (fTime < 3f)
                        {
                            fCurrentHead += 21f;
                        }
                        else
                        {
                            if (fCurrentHead > fToPos)
                            {
                                fCurrentHead -= 51f;
                            }
                            else
                            {
                                fCurrentHead = fToPos;
                                animateType1End();
                            }
                        }

                        fixPos();
                    }
                    else if (iAnimateType == 2)
                    {
                        // Falls 40 per step. From position+498, twelve steps reach position+18,
                        // the next overshoots to position-22, and the one after snaps to the
                        // target and starts the type 4 bounce.
                        if (fCurrentHead > fToPos)
                        {
                            fCurrentHead -= 40f;
                        }
                        else
                        {
                            fCurrentHead = fToPos;
                            animateType3End();
                        }

                        fixPos();
                    }
                    else if (iAnimateType == 3)
                    {
                        // Holds the start height until fTime passes fStartTime, so callers can
                        // delay each item by a tick count.
                        if (fTime > fStartTime)
                        {
                            if (fCurrentHead > fToPos)
                            {
                                fCurrentHead -= 40f;
                            }
                            else
                            {
                                fCurrentHead = fToPos;
                                animateType3End();
                            }
                        }

                        fixPos();
                    }
                    else if (iAnimateType == 4)
                    {
                        // Four ticks of +3 (fTime 1 to 4) lift the item by 12. Steps of -8 then
                        // give 4 and -4, then a snap to the target, after which the fill event
                        // fires.
                        if (fTime < 5f)
                        {
                            fCurrentHead += 3f;
                        }
                        else
                        {
                            if (fCurrentHead > fToPos)
                            {
                                fCurrentHead -= 8f;
                            }
                            else
                            {
                                fCurrentHead = fToPos;
                                animateType4End();
                            }
                        }

                        fixPos();
                    }
                    else if (iAnimateType == 5)
                    {
                        if (fCurrentHead > fToPos)
                        {
                            fCurrentHead -= 40f;
                        }
                        else
                        {
                            fCurrentHead = fToPos;
                            animateType5End();
                        }

                        fixPos();
                    }
                    else if (iAnimateType == 6)
                    {
                        // Two ticks of +3 lift the item by 6. One -8 step gives -2, then it snaps
                        // to the target.
                        if (fTime < 3f)
                        {
                            fCurrentHead += 3f;
                        }
                        else
                        {
                            if (fCurrentHead > fToPos)
                            {
                                fCurrentHead -= 8f;
                            }
                            else
                            {
                                fCurrentHead = fToPos;
                                animateType6End();
                            }
                        }

                        fixPos();
                    }
                    else if (iAnimateType == 7)
                    {
                        // The end test runs before this step's shrink and reads the scale last
                        // written by fixSize; once it ends, bUpdate is false and the shrink below
                        // no longer changes the scale. From scale 1, fifteen steps reach about
                        // 0.625, the sixteenth clamps to 0.6 and the seventeenth ends.
                        if (vecItemSize.x <= fItemMinSize && vecItemSize.y <= fItemMinSize)
                        {
                            bUpdate = false;
                            animateType7End();
                        }

                        if (vecItemSize.x - 0.025f > fItemMinSize)
                        {
                            fCurrentSizeX -= 0.025f;
                        }
                        else
                        {
                            fCurrentSizeX = fItemMinSize;
                        }

                        if (vecItemSize.y - 0.025f > fItemMinSize)
                        {
                            fCurrentSizeY -= 0.025f;
                        }
                        else
                        {
                            fCurrentSizeY = fItemMinSize;
                        }

                        fixSize();
                    }
                }
            }
        }

        /// <summary>
        /// Moves this object's transform, not IconObj.
        /// </summary>
        private void fixPos()
        {
            vecIconPos.x = m_iPosX;
            vecIconPos.y = fCurrentHead;
            gameObject.transform.localPosition = vecIconPos;
        }

        private void fixSize()
        {
            if (bUpdate)
            {
                vecItemSize.x = fCurrentSizeX;
                vecItemSize.y = fCurrentSizeY;
                gameObject.transform.localScale = vecItemSize;
            }
        }

        /// <summary>
        /// The End methods that chain to a next type set iAnimateType and m_bAnimateEnable again
        /// after calling this.
        /// </summary>
        private void SetAniStopReset()
        {
            iAnimateType = 0;
            fTime = 0f;
            m_bAnimateEnable = false;
        }


        private void animateType1End()
        {
            SetAniStopReset();
            if (m_FUNFallAwayNext != null)
            {
                m_FUNFallAwayNext();
            }
        }

        private void animateType2End()
        {
            SetAniStopReset();
            iAnimateType = 4;
            m_bAnimateEnable = true;
        }

        /// <summary>
        /// Shared end of both drop-in types: clears the delay, starts the type 4 bounce and plays
        /// sound 1 about half the time.
        /// </summary>
        private void animateType3End()
        {
            fStartTime = 0f;
            SetAniStopReset();
            iAnimateType = 4;
            m_bAnimateEnable = true;
            if (Random.value > 0.5f)
            {
                SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(1), false);
            }
        }

        private void animateType4End()
        {
            SetAniStopReset();
            if (m_FUNOnFillDone != null)
            {
                m_FUNOnFillDone();
            }
        }

        //掉落動畫
        private void animateType5End()
        {
            SetAniStopReset();
            iAnimateType = 6;
            m_bAnimateEnable = true;
        }

        /// <summary>
        /// Plays sound 1 every time, unlike the drop-in end.
        /// </summary>
        private void animateType6End()
        {
            SetAniStopReset();
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(1), false);
            onDropOutDone(); //每個candy掉完的時候 會執行這裡
        }

        /// <summary>
        /// Starts the shrink from the current scale and enables writing it back.
        /// </summary>
        private void animateType7Play()
        {
            fCurrentSizeX = vecItemSize.x;
            fCurrentSizeY = vecItemSize.y;
            iAnimateType = 7;
            bUpdate = true;
            m_bAnimateEnable = true;
        }

        /// <summary>
        /// Unlike SetAniStopReset, leaves fTime unchanged.
        /// </summary>
        private void animateType7End()
        {
            iAnimateType = 0;
            bUpdate = false;
            m_bAnimateEnable = false;
        }

        /// <summary>
        /// Reads the start height from IconObj, while fixPos then moves this object's transform.
        /// </summary>
        public void fallAway()
        {
            iAnimateType = 1;
            fCurrentHead = IconObj.transform.localPosition.y;
            fToPos = fMin_Icon_Hight;
            m_bAnimateEnable = true;
            fTime = 0f;
        }

        /// <summary>
        /// Places the item 498 above its target with the new sprite and normal tint. sync picks the
        /// immediate fall (type 2); otherwise type 3 waits nextStartTime ticks.
        /// </summary>
        public void dropIn(int resultIdx, int position, bool sync, int nextStartTime = 0)
        {
            fStartTime = 0f;
            IconUISprite.spriteName = "icon" + resultIdx;
            fCurrentHead = 498 + position;
            unDarkenColor();
            vecIconPos.x = m_iPosX;
            vecIconPos.y = fCurrentHead;
            gameObject.transform.localPosition = vecIconPos;
            fToPos = position;
            if (sync)
            {
                iAnimateType = 2;
            }
            else
            {
                iAnimateType = 3;
                fStartTime = nextStartTime;
            }

            m_bAnimateEnable = true;
            fTime = 0f;
        }

        /// <summary>
        /// Depth 17 is the value getDepth tests for; onElimiateDone sets it back to 2.
        /// </summary>
        public void eliminate(int index)
        {
            IconUISprite.depth = 17;
        }

        /// <summary>
        /// Ends any shrink and restores scale 1, depth 2 and zero rotation before raising the
        /// eliminate event.
        /// </summary>
        public void onElimiateDone()
        {
            animateType7End();
            vecItemSize = vecResetItemSize;
            gameObject.transform.localScale = vecItemSize;
            IconUISprite.depth = 2;
            gameObject.transform.localEulerAngles = Vector3.zero;
            if (m_FUNOnEliminateDone != null)
            {
                m_FUNOnEliminateDone();
            }
        }

        /// <summary>
        /// Compares the int target with the float y; if they are equal, no animation or sound runs.
        /// </summary>
        public void dropTo(int position)
        {
            unDarkenColor();
            if (position == gameObject.transform.localPosition.y)
            {
                onDropOutDone();
            }
            else
            {
                fCurrentHead = gameObject.transform.localPosition.y;
                fToPos = position;
                iAnimateType = 5;
                m_bAnimateEnable = true;
                fTime = 0f;
            }
        }

        private void onDropOutDone()
        {
            if (m_FUNOnFallDownDone != null)
            {
                m_FUNOnFallDownDone();
            }
        }

        /// <summary>
        /// Sprite "icon7" swaps the icon for the bonus animation object; any other sprite is
        /// darkened instead.
        /// </summary>
        public void activeBonusItemEffect()
        {
            if (IconUISprite.spriteName == "icon7")
            {
                m_BonusAni.SetActive(true);
                IconUISprite.gameObject.SetActive(false);
            }
            else
            {
                darkenColor();
            }
        }

        /// <summary>
        /// The same sprite-name test decides which of the two effects is undone.
        /// </summary>
        public void inactiveBonusItemEffect()
        {
            if (IconUISprite.spriteName == "icon7")
            {
                m_BonusAni.SetActive(false);
                IconUISprite.gameObject.SetActive(true);
            }
            else
            {
                unDarkenColor();
            }
        }

        public void darkenColor()
        {
            IconUISprite.color = Color.gray;
            m_iColor = 1;
        }

        public void unDarkenColor()
        {
            // Saturation 0 at brightness 1 is white in the HSB model, so the sprite is left
            // untinted.
            IconUISprite.color = HSBColor.ToColor(0f, 0f, 1f);
            m_iColor = 0;
        }

        public int getColor
        {
            get { return m_iColor; }
        }

        public void ActivePayLineEffect()
        {
            IconUISprite.alpha = 1f;
            IconBgUISprite.alpha = 1f;
        }

        /// <summary>
        /// Hides only the background; the icon alpha stays as it was.
        /// </summary>
        public void inactivePayLineEffect()
        {
            IconBgUISprite.alpha = 0f;
        }

        /// <summary>
        /// Because the argument is an int, only whole alpha values can be set, such as 0 to hide
        /// and 1 to show.
        /// </summary>
        public void setIconAlpha(int iValue)
        {
            IconUISprite.alpha = iValue;
        }

        public bool getDepth()
        {
            return IconUISprite.depth == 17;
        }

        /// <summary>
        /// True only when the background alpha is exactly 1, as ActivePayLineEffect sets it.
        /// </summary>
        public bool getBgAlpha()
        {
            return IconBgUISprite.alpha == 1f;
        }

        /// <summary>
        /// The cast drops any fraction toward zero.
        /// </summary>
        public int getCurrentHead()
        {
            return (int) fCurrentHead;
        }
    }
}
