/*
 * Builds a grid of wall tiles and runs the sequence where one tile is blown open and the rest fly
 * away to reveal multipliers. Start instantiates w × h tiles from a prefab, parents each row under
 * a child named Panel plus the row number, names each tile after its index and applies a flip from
 * a table. A pick runs BoomEffectPlay, either directly or through StartWallPage, which picks tile
 * 7; it plays the blast, has AssignOdds give the picked tile the round's result and the others
 * random values, scatters the other tiles and after three seconds returns to the main page.
 * isSelectWall and isSetResultProcess allow one pick and one result per round until Reset clears
 * them.
 */
using UnityEngine;
using System.Collections;

namespace Game05
{
    public class WallFrameMachine : MonoBehaviour
    {
        /// <summary>
        /// Column spacing in local units between neighbouring tiles.
        /// </summary>
        public int deltaX;
        public int deltaY;
        public GameObject framePrefeb;
        public WallFrameUnit[] singleFields;
        Vector3 boomPos = Vector3.zero;
        private int total;
        private int animateType = 0;
        private int counter = 0;
        private int step = 0;
        private int done = 0;
        public ParticleSystem boomEffect;
        private ParticleSystem fixedBoomEffect;
        private GSpriteAniCtrl smokyAni;

        public bool isSelectWall = false;

        [HideInInspector]
        public bool isAutoSelectWall = false;

        public enum WallFlipState
        {
            Nothing = 0,
            Horizontally = 1,
            Vertically = 2,
            Both = 3
        }

        /// <summary>
        /// One flip per tile index, applied to both the wall sprite and its blue effect; it has 15
        /// entries like wallEndPos and highValue, matching the default 5 × 3 grid.
        /// </summary>
        public WallFlipState[] currentWallFilp =
        {
            WallFlipState.Both, WallFlipState.Horizontally, WallFlipState.Nothing,
            WallFlipState.Vertically, WallFlipState.Horizontally, WallFlipState.Both,
            WallFlipState.Nothing, WallFlipState.Nothing, WallFlipState.Vertically,
            WallFlipState.Vertically, WallFlipState.Vertically, WallFlipState.Nothing,
            WallFlipState.Nothing, WallFlipState.Nothing, WallFlipState.Both
        };

        public int textureHeight = 150;

        public int textureWidth = 150;

        public int w = 5;

        public int h = 3;

        public float movePosX = -348.0f;

        /// <summary>
        /// Index of the picked tile; 7 is both the default and the tile StartWallPage picks.
        /// </summary>
        private int selectIndex = 7;

        /// <summary>
        /// Per-tile landing target and throw height, filled by BoomEffectPlay before the tiles are
        /// launched.
        /// </summary>
        private Vector3[] wallEndPos = new Vector3[15];
        private int[] highValue = new int[15];

        /// <summary>
        /// Set once the picked tile has received the round's result, so later AssignOdds calls do
        /// not overwrite it until Reset.
        /// </summary>
        private bool isSetResultProcess = false; 

        // Use this for initialization
        void Start()
        {
            total = w * h;

            singleFields = new WallFrameUnit[total];

            for (int i = 0; i < total; i++)
            {
                GameObject tempFrame = Instantiate(framePrefeb) as GameObject;

                // Row is index / w and column is index % w: with w = 5, tile 7 goes under Panel1
                // at x = movePosX + 2 * deltaX.
                int tempparentIndex = i / w;
                tempFrame.transform.parent = transform.Find(string.Format("Panel{0}", tempparentIndex));


                tempFrame.transform.localScale = new Vector3(1, 1, 1);

                tempFrame.transform.localPosition = new Vector3(movePosX + deltaX * (i % w), -2, 0);

                // The index is stored as the name because BoomEffectPlay parses a frame's name
                // back into the tile index.
                tempFrame.name = string.Format("{0}", i);

                singleFields[i] = tempFrame.GetComponent<WallFrameUnit>();

                singleFields[i].construct(this);

                switch (currentWallFilp[i])
                {
                    case WallFlipState.Nothing:
                        singleFields[i].wall.flip = UIBasicSprite.Flip.Nothing;
                        singleFields[i].blueEffectSprite.flip = UIBasicSprite.Flip.Nothing;
                        break;
                    case WallFlipState.Horizontally:
                        singleFields[i].wall.flip = UIBasicSprite.Flip.Horizontally;
                        singleFields[i].blueEffectSprite.flip = UIBasicSprite.Flip.Horizontally;
                        break;
                    case WallFlipState.Vertically:
                        singleFields[i].wall.flip = UIBasicSprite.Flip.Vertically;
                        singleFields[i].blueEffectSprite.flip = UIBasicSprite.Flip.Vertically;
                        break;
                    case WallFlipState.Both:
                        singleFields[i].wall.flip = UIBasicSprite.Flip.Both;
                        singleFields[i].blueEffectSprite.flip = UIBasicSprite.Flip.Both;
                        break;
                }
            }

            smokyAni = boomEffect.transform.Find("smokyAni").GetComponent<GSpriteAniCtrl>();
            fixedBoomEffect = transform.Find("FixedBoom/rock2").GetComponent<ParticleSystem>();
            boomEffect.gameObject.SetActive(false);
            fixedBoomEffect.gameObject.SetActive(false);
        }

        public void WallHorizontalMaveAni()
        {
            // Sound 24 plays once for the slide, then every tile starts Ani2Play with false.
            SoundManager.GetInstance.PlayOnce(24);
            for (int i = 0; i < total; i++)
            {
                singleFields[i].Ani2Play(false);
            }
        }

        public void StartWallPage()
        {
            for (int i = 0; i < total; i++)
            {
                singleFields[i].BtnBlueEffectEnabled(false);
            }

            isAutoSelectWall = true;

            // The object two parents above tile 7's blue effect is passed as the frame; its name
            // is parsed as the index and its parent's position places the blast.
            Coroutine tCoStartCameraAni = CoroutineMgr.GetInstance.StartCoroutine(BoomEffectPlay(singleFields[7].blueEffect.gameObject.transform.parent.parent.gameObject));
        }

        public IEnumerator BoomEffectPlay(GameObject frame)
        {
            // Only the first pick of a round goes on; later calls end at once until Reset.
            if (isSelectWall) yield break;
            isSelectWall = true;

            for (int i = 0; i < total; i++)
            {
                singleFields[i].BtnBlueEffectEnabled(false);
            }

            // An automatic pick slides the walls first and waits 0.8 s; a manual pick slides them
            // only after its result is assigned.
            if (isAutoSelectWall)
            {
                WallHorizontalMaveAni();
                yield return new WaitForSeconds(0.8f);
            }

            //炸彈特效
            selectIndex = int.Parse(frame.name);
            Vector3 framePos = frame.transform.localPosition;
            Vector3 btnPanelPos = frame.transform.parent.localPosition;

            // Blast x adds the tile's x to its panel's, and y is the panel's own; a panel at (0,
            // 150) with tile x -48 gives (-48, 150).
            boomPos.x = btnPanelPos.x + framePos.x;
            boomPos.y = btnPanelPos.y;

            boomEffect.gameObject.transform.localPosition = boomPos;
            boomEffect.gameObject.SetActive(true);
            boomEffect.Play();

            SmokyAniPlay(true);

            // The picked wall is hidden by setting its alpha to 0; the fly-away below also skips
            // it.
            singleFields[selectIndex].wall.alpha = 0;

            if (isAutoSelectWall == false)
            {
                // A manual pick gets its result at once, before the walls slide and the 1.5 s
                // wait.
                AssignOdds(int.Parse(frame.name), Game05Main.GetInstance.cannonResult);

                WallHorizontalMaveAni();
                yield return new WaitForSeconds(1.5f);
            }

            fixedBoomEffect.gameObject.SetActive(true);
            fixedBoomEffect.Play();

            Game05Main.GetInstance.ChangeBG2Depth(false, 1);

            // Targets are chosen relative to the pick by row (index / 5) and column (index % 5).
            int valueX = selectIndex % 5;

            for (int i = 0; i < total; i++)
            {
                Vector3 pos = Vector3.zero;

                pos = singleFields[i].wall.transform.localPosition;
                pos.y = -600;

                // Throw height depends on row: a higher row index than the pick gives 50 to 99,
                // the same row 150, a lower row 200 to 249.
                if ((i / 5) > (selectIndex / 5))
                {
                    highValue[i] = Random.Range(50, 100);
                }
                else if ((i / 5) == (selectIndex / 5))
                {
                    highValue[i] = Random.Range(150, 150);
                }
                else if ((i / 5) < (selectIndex / 5))
                {
                    highValue[i] = Random.Range(200, 250);
                }

                // x target depends on column: left of the pick a value from the -130 to -90 range,
                // right 90 to 129, same column -10 to 9; y is always -600 and z keeps the wall's
                // own. With pick 7, tile 3 gets height 200 to 249 and x 90 to 129.
                if ((i % 5) < valueX)
                {
                    pos.x = Random.Range(-90,-130);
                }
                else if ((i % 5) > valueX)
                {
                    pos.x = Random.Range(90, 130);
                }
                else if ((i % 5) == valueX)
                {
                    pos.x = Random.Range(-10, 10);
                }

                wallEndPos[i] = pos;
            }

            // 大概落地後，再設置結果
            if (isAutoSelectWall == true)
            {
                AssignOdds(int.Parse(frame.name), Game05Main.GetInstance.cannonResult);
            }

            for (int i = 0; i < total; i++)
            {
                singleFields[i].Ani2Stop();

                // Every tile stops sliding, but only the tiles other than the picked one flip and
                // change sprite.
                if (singleFields[i].frameUnitName != frame.name)
                {
                    singleFields[i].SetFlopAni();
                    singleFields[i].ChangeUISprite();
                }
            }

            // After a short wait, sound 23 plays and each tile other than the picked one flies to
            // its target with its height.
            yield return new WaitForSeconds(0.03f);
            SoundManager.GetInstance.PlayOnce(23);
            for (int i = 0; i < total; i++)
            {
                if (singleFields[i].frameUnitName != frame.name)
                {
                    singleFields[i].WallBoomPlay(wallEndPos[i], highValue[i]);
                }
            }

            boomEffect.gameObject.SetActive(false);
            // ChangeMainPage runs on the shared CoroutineMgr, so the page switch still happens
            // three seconds later after this coroutine has ended.
            Coroutine tCoStartCameraAni = CoroutineMgr.GetInstance.StartCoroutine(ChangeMainPage());
        }

        void SmokyAniPlay(bool isShow)
        {
            if (isShow == true)
            {
                SoundManager.GetInstance.PlayOnce(7);
                // Resets the smoke animation, then shows and enables it with bPlayOnce set.
                smokyAni.Reset();
                smokyAni.gameObject.SetActive(true);
                smokyAni.bPlayOnce = true;
                smokyAni.enabled = true;
            }
            else
            {
                smokyAni.gameObject.SetActive(false);
            }
        }

        private IEnumerator ChangeMainPage()
        {
            yield return new WaitForSeconds(3.0f);

            // Turns the picked tile's card effect off shortly before switching to the main page.
            singleFields[selectIndex].CardEffectIsPlay(false); //試吃扣分
            yield return new WaitForSeconds(0.1f);
            Game05Root.GetInstance.ChangePage((int)EnGame05PageType.Main_Page);
        }
        /// <summary>
        /// 卡置計算後,顯示卡片計算結果
        /// </summary>
        public void ShowCardMask()
        {
            singleFields[selectIndex].ShowCardMask(true);
        }
        /// <summary>
        /// 分配各牆面的倍率，選中的牆面使用指定結果
        /// </summary>
        /// <param name="iIndex"></param>
        /// <param name="iOdds"></param>
        public void AssignOdds(int iIndex, int iOdds)
        {
            int i, j;
            // Indexed by multiplier value 0 to 22; a 1 marks a value already used, so the other
            // tiles get distinct values that also differ from the result.
            int[] SelectOdds = new int[23];

            // Pre-marks a result of 0 to 20 so no other tile draws it; 21 and 22 are not
            // pre-marked, so value 5, which is shown as 21 or 22, stays open to the others.
            if (iOdds >= 0 && iOdds <= 20)
            {
                SelectOdds[iOdds] = 1;
            }

            for (i = 0; i < 15; i++)
            {
                if (i == iIndex)
                {
                    // Results 21 and 22 turn on the picked tile's card effect with the second flag
                    // set.
                    if (iOdds == 21 || iOdds == 22)
                    {
                        singleFields[iIndex].CardEffectIsPlay(true, true);
                    }
                    else
                    {
                        singleFields[iIndex].CardEffectIsPlay(true, false);
                    }

                    // Only the first call of a round gives the picked tile its result.
                    if (isSetResultProcess == false)
                    {
                        singleFields[iIndex].AssignOdds(iOdds, true);

                        isSetResultProcess = true;
                    }

                    // This indexing needs iOdds within 0 to 22.
                    SelectOdds[iOdds] = 1;

                    continue;
                }

                // Draws 1 to 20 until an unused value comes up; at most one of those twenty is
                // pre-marked and at most 15 tiles draw, so a free value always remains. With
                // result 7, the other 14 tiles get distinct values from the 19 left.
                do
                {
                    j = Random.Range(1, 21);
                    if (SelectOdds[j] == 1)
                        j = 0;
                } while (j == 0);

                // A draw of 5 is shown as 21 or 22 with equal chance, but it is 5 that gets marked
                // as used.
                if (j == 5)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        singleFields[i].AssignOdds(21, false);
                    }
                    else
                    {
                        singleFields[i].AssignOdds(22, false);
                    }
                }
                else
                {
                    singleFields[i].AssignOdds(j, false);
                }

                SelectOdds[j] = 1;
            }
        }

        public void Reset()
        {
            // Clears the round flags and restores the default pick so a new BoomEffectPlay and
            // result can happen, then resets each tile.
            isSelectWall = false;
            isAutoSelectWall = false;
            selectIndex = 7;
            isSetResultProcess = false;

            for (int i = 0; i < total; i++)
            {
                singleFields[i].Reset();
            }
        }
    }
}
