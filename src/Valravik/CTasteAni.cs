/*
 * Shows a word sprite chosen by TasteState as a six-state animation advanced by tick, which a
 * caller must invoke each frame because the class has no Update of its own. Init must run first:
 * it caches the UISprite, records the starting position and scale, and hides the sprite.
 * TasteAniPlay activates the object, picks sprite and sound, and enters state 1, where the sprite
 * rises, grows and drops to (376, -235). State 2 makes a small bounce, state 3 holds, state 4
 * fades alpha out, and state 5 waits before TasteAniEnd hides the object and restores the recorded
 * transform. The fCurrent values reach the cached vectors and the transform only through
 * fixPositioning and fixSize while bUpdate is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
    public class CTasteAni : MonoBehaviour
    {
        public enum TasteState
        {
            Nice = 0,
            Good,
            BigWin,
        }

        // 원하는 Effect 초기화.
        public void Init()
        {
            m_Taste = gameObject.GetComponent<UISprite>() as UISprite;

            vecTastePos = gameObject.transform.localPosition;
            vecTasteSize = gameObject.transform.localScale;
            vecResetPos = vecTastePos;
            vecResetSize = vecTasteSize;

            m_Taste.alpha = 0.0F;
        }

        // Effect 출력 적용.
        public void tick()
        {
            if (bAnimationPlay)
            {
                fTimer += Time.deltaTime;
                
                // One state step per frame at most, paced at 1/30 s; the remainder carries over.
                if (fTimer > fRate)
                {
                    fTimer = (fRate > 0) ? (fTimer - fRate) : (0.0F);

                    // 등장 모션 재생전 체크
                    if (iStateCurrent == 0)
                    {
                        fTime = 0.0F;

                        // Reached on the tick after TasteAniEnd, which leaves bAnimationPlay set;
                        // clearing it here stops further steps.
                        bAnimationPlay = false;
                    }
                    // 등장 모션 재생
                    else if (iStateCurrent == 1)
                    {
                        // For the first five steps the sprite moves 10 up and 1 left each (50 up,
                        // 5 left); after that it falls 10 per step until it passes -235.
                        ++fTime;

                       //  보여줄 문구의 이미지가 수직으로 천천히 대각선으로 이동.
                        if (fTime > 5.0F)
                        {
                            // 이미지가 정해진 위치까지 수직으로 이동이 완료되었을떼.
                            if (vecTastePos.y < -235.0F)
                            {
                                // vecTastePos was written by fixPositioning on the previous step,
                                // so this stop comes one step after the threshold is crossed;
                                // TasteAni1Stop then snaps to the landing spot and enters state 2.
                                bUpdate = false;
                                TasteAni1Stop();
                            }
                            else
                                fCurrentPosY -= 10.0F;
                        }
                        else
                        {
                            fCurrentPosX -= 1.00F;
                            fCurrentPosY += 10.0F;
                        }

                        // 이미지의 크기가 작게 나타났다가 점점 커짐.
                        if (vecTasteSize.x < 1.0F)
                            fCurrentSizeX += 0.2F; 
                        else
                            vecTasteSize.x = 1.0F;

                        // Each axis grows 0.2 per step while its cached size, written by fixSize
                        // on the previous step, is below 1; from 0 it takes about five steps to
                        // reach 1, after which it is pinned to 1.
                        if (vecTasteSize.y < 1.0F)
                            fCurrentSizeY += 0.2F;
                        else
                            vecTasteSize.y = 1.0F;

                        // These also run after TasteAni1Stop, which sets bUpdate again and loads
                        // the snapped values into fCurrent, so they rewrite the same position and
                        // scale.
                        fixSize();
                        fixPositioning();
                    }
                    // 유지 모션 재생
                    else if (iStateCurrent == 2)
                    {
                        // Steps 1 to 4 lift the sprite 1.5 each (6 in all); from step 5 it drops 3
                        // per step until the cached y is at or below -235.
                        ++fTime;

                        // 이미지가 5프레임동안 수직 아래로 버티는 듯한 느낌.
                        if(fTime > 0.0F && fTime < 5.0F)
                        {
                            fCurrentPosY += 1.5F;
                        }                       
                        // 보여줄 문구의 이미지가 수직으로 땅으로 떨어짐.
                        else if(fTime >= 5.0F)
                        {
                            if (vecTastePos.y > -235.0F)
                                fCurrentPosY -= 3.0F;
                            else
                            {
                                // bUpdate stays false after TasteAni2Stop, so the fixPositioning
                                // call below leaves the snapped position alone until TasteAniPlay
                                // sets it again.
                                bUpdate = false;
                                TasteAni2Stop();
                            }
                        }

                        fixPositioning();
                    }
                    else if (iStateCurrent == 3)
                    {
                        ++fTime;

                        // fTime counts whole steps from 0, so the exact comparison is met on the
                        // 30th step, about one second.
                        if (fTime == 30.0F)
                            iStateCurrent = 4;
                    }
                    // 퇴장 모션 재생
                    else if (iStateCurrent == 4)
                    {
                        // Alpha drops 0.05 per step, so from 1 it takes about 20 steps to reach
                        // zero; fTime is reset so state 5 can count its own wait.
                        m_Taste.alpha -= 0.05F;

                        if (m_Taste.alpha <= 0.0F)
                        {
                            fTime = 0;
                            iStateCurrent = 5;
                        }
                    }
                    else if(iStateCurrent == 5)
                    {
                        ++fTime;

                        // Waits 31 steps after the fade before hiding and restoring.
                        if (fTime > 30.0F)
                            TasteAniEnd();
                    }
                }
            }
        }

        // Postion의 보정을 적용
        private void fixPositioning()
        {
            if (bUpdate)
            {
                vecTastePos.x = fCurrentPosX;
                vecTastePos.y = fCurrentPosY;

                gameObject.transform.localPosition = vecTastePos;
            }
        }

        // 사이즈의 보정값 적용.
        private void fixSize()
        {
            if (bUpdate)
            {
                vecTasteSize.x = fCurrentSizeX;
                vecTasteSize.y = fCurrentSizeY;
                gameObject.transform.localScale = vecTasteSize;
            }
        }

        // 문구 이미지 Set
        private void SetUISprite(TasteState _state)
        {
            // Enum order and sprite names differ: Nice uses word2, Good word1, BigWin word3. An
            // index outside 0 to 2 leaves the current sprite name unchanged.
            switch(_state)
            {
                case TasteState.Nice: m_Taste.spriteName = "word2"; break;
                case TasteState.Good: m_Taste.spriteName = "word1"; break;
                case TasteState.BigWin: m_Taste.spriteName = "word3"; break;
            }
        }

        // taste play **Change SetState
        public void TasteAniPlay(int index)
        {
            bAnimationPlay = true;

            // Object Active On.
            this.gameObject.SetActive(true);

            // 현재 Posision, Size, alpha값 초기화 후 애니메이션은 준비 상태로 바뀜.

            // 초기값 set.
            fCurrentPosX = vecTastePos.x;
            // Starts from the cached position and scale; after a finished run these equal the Init
            // values, since TasteAniEnd restores them.
            fCurrentPosY = vecTastePos.y;
            fCurrentSizeX = vecTasteSize.x;
            fCurrentSizeY = vecTasteSize.y;
            m_Taste.alpha = 1.0F;
            SetUISprite((TasteState)index);
            iStateCurrent = 1;
            bUpdate = true;

            // Index 1 plays sound 10 and index 2 plays sound 11; any other index, including 0,
            // plays sound 12.
            if(index == 1)
            {
                AudioSource asSound1 = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(10), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                
            }
            else if(index == 2)
            {
                AudioSource asSound2 = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(11), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
            else
            {
                AudioSource asSound3 = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(12), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
        }

        // taste 등장 애니메이션 종료 후 유지 애니메이션 시작.
        private void TasteAni1Stop()
        {
            // Snaps to the landing spot at full scale so state 2 starts from exact values however
            // far the drop went past -235.
            SetPosAndSize();

            fTime = 0.0f;
            iStateCurrent = 2;
            bUpdate = true;
        }

        // 유지모션 종료.
        private void TasteAni2Stop()
        {
            SetPosAndSize();

            fTime = 0.0f;
            iStateCurrent = 3;
        }

        // taste가 출력되었을 떄 작동하는 애니메이션(스프라이트)을 종료, 리셋.
        private void TasteAniEnd()
        {
            fTime = 0.0f;
            this.gameObject.SetActive(false);

            iStateCurrent = 0;

            // Reset also clears bUpdate, so no fix call moves the object before TasteAniPlay runs
            // again.
            Reset();
        }

        // 문구 이미지 Postion 리셋.
        private void Reset()
        {
            vecTastePos = vecResetPos;
            vecTasteSize = vecResetSize;

            gameObject.transform.localPosition = vecTastePos;
            gameObject.transform.localScale = vecTasteSize;

            bUpdate = false;
        }

        // Set Position & size
        private void SetPosAndSize()
        {
            // The landing spot; its y matches the -235 thresholds tested in states 1 and 2.
            vecTastePos.x = 376;
            vecTastePos.y = -235;
            gameObject.transform.localPosition = vecTastePos;
            fCurrentPosX = vecTastePos.x;
            fCurrentPosY = vecTastePos.y;

            vecTasteSize.x = 1.0F;
            vecTasteSize.y = 1.0F;
            gameObject.transform.localScale = vecTasteSize;
            fCurrentSizeX = vecTasteSize.x;
            fCurrentSizeY = vecTasteSize.y;
        }


        private UISprite m_Taste;

        // Particle Timer => 1sec * Rate.
        private float fTimer = 0.0f;
        /// <summary>
        /// One tick step, 1/30 s.
        /// </summary>
        private float fRate = 1.0F / 30.0F / 1.0F; // 1sec * 1, 1sec * 2, 1sec * 5 ...

        // Ani standard Timer
        private float fTime;

        // 문구 출력에 필요한 변수.
        private Vector3 vecTastePos = new Vector3(0.0F, 0.0F, 0.0F);

        // Anitmating state value.
        private int iStateCurrent = 0;

        // 문구 이미지 모션 재생에 필요한 변수.
        float fCurrentPosX;
        float fCurrentPosY;
        float fCurrentSizeX;
        float fCurrentSizeY;

        /// <summary>
        /// While false the fCurrent values may still change, but fixPositioning and fixSize write
        /// nothing.
        /// </summary>
        private bool bUpdate = false;

        // 애니메이션이 play, stop 필요.
        private bool bAnimationPlay = false;

        // 처음 설정으로 리셋하기위해
        Vector3 vecTasteSize = new Vector3(0.0F, 0.0F, 0.0F);
        /// <summary>
        /// Init snapshots that Reset restores.
        /// </summary>
        Vector3 vecResetPos = new Vector3(0.0F, 0.0F, 0.0F);
        Vector3 vecResetSize = new Vector3(0.0F, 0.0F, 0.0F);
    }
}
