/*
 * Drives one animal icon of the free game. It picks the sprite-animation names for an animal type,
 * places the icon on one of three rows and slides it along x. It also fires Animator triggers on
 * separate animal and wild layers, and can grey the icon out or fade it. Movement is stepped by
 * call count: MoveX records the endpoints and the step size, and each owner call to OnUpdate
 * advances the slide until it reports the end through the optional callback. The Lock, Shock and
 * Unlock end handlers forward to the free-game flow on Game60Main.instance. Call SetPos before
 * MoveX, because MoveX changes only x and keeps the row's y.
 */
using UnityEngine;

namespace Game60.FreeGame
{
    public class FGIconAnimal : MonoBehaviour
    {
        #region 宣告變數
        /// <summary>
        /// Callback fired once when a MoveX slide completes; the value passed is the row set by
        /// SetPos, cast to int.
        /// </summary>
        public delegate void OnMoveEnd(int animalIndex);
        public enum enumAnimalAniType
        {
            Run,
            Shock,
            Lock,
            Unlock,
        }
        /// <summary>
        /// Last animal animation requested, returned by GetAnimalAniType; it is not read back from
        /// the Animator, so it can differ from what is actually playing.
        /// </summary>
        private enumAnimalAniType m_enumAnimalAniType;
        public enum enumWildAniType
        {
            Init,
            Prize,
        }
        private enumWildAniType m_enumWildAniType;
        #region 外部撈取
        [SerializeField]
        private Animator m_anim;
        [SerializeField]
        private Transform m_trans;
        [SerializeField]
        private SpriteAnimation m_sprAniRun;
        [SerializeField]
        private SpriteAnimation m_sprAniShock;
        [SerializeField]
        private SpriteAnimation m_sprAniLock;
        [SerializeField]
        private SpriteAnimation m_sprAniWildPrize;
        [SerializeField]
        private UISprite m_sprRun;
        [SerializeField]
        private UISprite m_sprShock;
        [SerializeField]
        private UISprite m_sprLock;
        [SerializeField]
        private UISprite m_sprFence;
        [SerializeField]
        private UISprite m_sprUnLock;
        [SerializeField]
        private UISprite m_sprWildInit;
        [SerializeField]
        private UISprite m_sprWildPrize;
        [SerializeField]
        private TweenColor m_TweenColorRun;
        [SerializeField]
        private TweenColor m_TweenColorShock;
        [SerializeField]
        private TweenColor m_TweenColorLock;
        [SerializeField]
        private TweenColor m_TweenColorWildInit;
        [SerializeField]
        private TweenColor m_TweenColorWildPrize;
        [SerializeField]
        private TweenAlpha m_TweenAlpha;
        [SerializeField]
        private UIWidget m_UIWidget;
        [SerializeField]
        private TweenAlpha m_TweenAlphaSmoke;
        #endregion
        #endregion
        #region 變數宣告
        private FreeGameMgr.enumAnimalType m_enumAnimalType;
        private FreeGameMgr.enumLevel m_enumLevel;
        /// <summary>
        /// Row position chosen by SetPos; x is reset to 0 there on every call, and only y depends
        /// on the level.
        /// </summary>
        private float m_fPosX;
        private float m_fPosY;
        /// <summary>
        /// Slide endpoints. SetPos writes both x and y, while MoveX writes only x, so the row's y
        /// carries through every later move.
        /// </summary>
        private Vector3 m_posFrom = Vector3.zero;
        private Vector3 m_posTo = Vector3.zero;
        /// <summary>
        /// Progress of the current slide, from 0 upward, and the amount added to it on each
        /// OnUpdate call (1 / tick).
        /// </summary>
        private float m_fTime;
        private float m_fDevTime;
        private bool m_bMoving;
        private OnMoveEnd m_OnMoveEnd;
        private Color m_colorWhite = Color.white;
        private Color m_colorGray = Color.gray;
        /// <summary>
        /// Lets SetMask(true) skip its work when the grey is already applied, so repeated calls
        /// don't restart the tweens from white.
        /// </summary>
        private bool m_bMaskIsShow;
        #endregion

        /// <summary>
        /// The icon starts hidden, and Show must be called before it appears.
        /// </summary>
        public void OnStart()
        {
            Hide();
        }
        // 顯示動物
        public void Show()
        {
            m_trans.gameObject.SetActive(true);
            // Restores full opacity and stops the fade and smoke tweens, undoing any earlier
            // PlayFadeOut or PlaySmoke; smoke is set to 0 so it starts invisible.
            m_UIWidget.alpha = 1;
            m_TweenAlpha.enabled = false;
            m_TweenAlphaSmoke.enabled = false;
            m_TweenAlphaSmoke.value = 0;
        }
        // 隱藏動物
        public void Hide()
        {
            m_trans.gameObject.SetActive(false);
        }
        // 設定Depth
        public void SetDepth(int baseDepth)
        {
            // NGUI draws higher depth on top. The three animal sprites sit at the base, fence and
            // unlock one above them, and both wild sprites two above; for example, base 10 gives
            // 10, 11 and 12.
            m_sprRun.depth = baseDepth;
            m_sprShock.depth = baseDepth;
            m_sprLock.depth = baseDepth;
            m_sprFence.depth = baseDepth + 1;
            m_sprUnLock.depth = baseDepth + 1;
            m_sprWildInit.depth = baseDepth + 2;
            m_sprWildPrize.depth = baseDepth + 2;
        }
        // 移動X軸
        public void MoveX(float fromX, float toX, float tick)
        {
            // Clears any callback left from a previous move, so the three-argument form never
            // fires a stale one. The four-argument overload sets its callback only after this line
            // runs.
            m_OnMoveEnd = null;
            m_posFrom.x = fromX;
            // Jumps to the start point immediately, keeping the y set by SetPos.
            m_trans.localPosition = m_posFrom;
            m_posTo.x = toX;
            // Guards the division below. A tick of 0 or less becomes 1, so the first OnUpdate
            // lands on the target and the second one ends the move.
            if (tick <= 0)
            {
                tick = 1;
            }
            // tick is the number of OnUpdate calls the slide takes. For example, tick 20 gives
            // 0.05 per call, so the slide ends after about 20 calls; it can be one more because
            // float rounding meets an end test that is strictly greater than 1.
            m_fDevTime = 1 / tick;
            m_fTime = 0;
            m_bMoving = true;
        }
        // 移動X軸
        public void MoveX(float fromX, float toX, float tick, OnMoveEnd _OnMoveEnd)
        {
            MoveX(fromX, toX, tick);
            // Must come after the call above, which sets m_OnMoveEnd to null.
            m_OnMoveEnd = _OnMoveEnd;
        }
        // 設置煙霧
        public void PlaySmoke()
        {
            m_TweenAlphaSmoke.enabled = true;
            // Resetting to the beginning replays the smoke on every call, even if the tween is
            // already running.
            m_TweenAlphaSmoke.ResetToBeginning();
        }
        // 播放動物
        public void PlayAnimal(enumAnimalAniType aniType)
        {
            // Undoes a running or finished fade, so the animal is visible again for the new
            // animation.
            m_UIWidget.alpha = 1;
            m_TweenAlpha.enabled = false;
            m_enumAnimalAniType = aniType;
            // Resets all four animal triggers first, so an earlier trigger that was never consumed
            // can't fire after this one. Wild triggers are left alone, so the two layers run
            // independently.
            ClearAnimalTrigger();
            switch (aniType)
            {
                case enumAnimalAniType.Run:
                    m_anim.SetTrigger("Run");
                    break;
                case enumAnimalAniType.Shock:
                    m_anim.SetTrigger("Shock");
                    break;
                case enumAnimalAniType.Lock:
                    m_anim.SetTrigger("Lock");
                    break;
                case enumAnimalAniType.Unlock:
                    m_anim.SetTrigger("Unlock");
                    break;
                default:
                    break;
            }
        }
        // 取得動物動畫類型
        public enumAnimalAniType GetAnimalAniType()
        {
            return m_enumAnimalAniType;
        }

        // 播放Wild
        public void PlayWild(enumWildAniType aniType)
        {
            m_enumWildAniType = aniType;
            // Clears only the wild triggers and leaves the animal triggers untouched.
            ClearWildTrigger();
            switch (aniType)
            {
                case enumWildAniType.Init:
                    m_anim.SetTrigger("WildInit");
                    break;
                case enumWildAniType.Prize:
                    m_anim.SetTrigger("WildPrize");
                    break;
                default:
                    break;
            }
        }
        // 取得Wild動畫類型
        public enumWildAniType GetWildAniType()
        {
            return m_enumWildAniType;
        }

        // 設定動物類型
        public void SetAnimal(FreeGameMgr.enumAnimalType animalType)
        {
            // Only assigns sprite names. Each SpriteAnimation reads them when it next loads a
            // sequence, which happens on Play or at each loop restart, while the wild initial
            // sprite changes at once. An unlisted type keeps the previous names.
            m_enumAnimalType = animalType;
            switch (animalType)
            {
                case FreeGameMgr.enumAnimalType.Cow:
                    m_sprAniRun.m_sLoopAnimationName = "Icon_FG_01_Run_00";
                    m_sprAniShock.m_sStartAnimationName = "Icon_FG_01_Shock_00";
                    m_sprAniLock.m_sLoopAnimationName = "Icon_FG_01_Lock_00";
                    m_sprWildInit.spriteName = "Icon_FG_WILDx3_0000";
                    m_sprAniWildPrize.m_sLoopAnimationName = "Icon_FG_WILDx3_00";
                    break;
                case FreeGameMgr.enumAnimalType.Pig:
                    m_sprAniRun.m_sLoopAnimationName = "Icon_FG_02_Run_00";
                    m_sprAniShock.m_sStartAnimationName = "Icon_FG_02_Shock_00";
                    m_sprAniLock.m_sLoopAnimationName = "Icon_FG_02_Lock_00";
                    m_sprWildInit.spriteName = "Icon_FG_WILDx2.5_0000";
                    m_sprAniWildPrize.m_sLoopAnimationName = "Icon_FG_WILDx2.5_00";
                    break;
                case FreeGameMgr.enumAnimalType.Sheep:
                    m_sprAniRun.m_sLoopAnimationName = "Icon_FG_03_Run_00";
                    m_sprAniShock.m_sStartAnimationName = "Icon_FG_03_Shock_00";
                    m_sprAniLock.m_sLoopAnimationName = "Icon_FG_03_Lock_00";
                    m_sprWildInit.spriteName = "Icon_FG_WILDx2_0000";
                    m_sprAniWildPrize.m_sLoopAnimationName = "Icon_FG_WILDx2_00";
                    break;
                case FreeGameMgr.enumAnimalType.Chicken:
                    m_sprAniRun.m_sLoopAnimationName = "Icon_FG_04_Run_00";
                    m_sprAniShock.m_sStartAnimationName = "Icon_FG_04_Shock_00";
                    m_sprAniLock.m_sLoopAnimationName = "Icon_FG_04_Lock_00";
                    m_sprWildInit.spriteName = "Icon_FG_WILDx1.5_0000";
                    m_sprAniWildPrize.m_sLoopAnimationName = "Icon_FG_WILDx1.5_00";
                    break;
                default:
                    break;
            }
        }
        // 取得動物類型
        public FreeGameMgr.enumAnimalType GetAnimalType()
        {
            return m_enumAnimalType;
        }
        // 設定動物於那個層級與擺放位置
        public void SetPos(FreeGameMgr.enumLevel level)
        {
            m_enumLevel = level;
            // Every row is centred at x 0, and only y differs: Level1 is -290, Level2 is -145 and
            // Level3 is 0. An unlisted level keeps the previous y.
            m_fPosX = 0;
            switch (level)
            {
                case FreeGameMgr.enumLevel.Level1:
                    m_fPosY = -290;
                    break;
                case FreeGameMgr.enumLevel.Level2:
                    m_fPosY = -145;
                    break;
                case FreeGameMgr.enumLevel.Level3:
                    m_fPosY = 0;
                    break;
                default:
                    break;
            }

            // Both endpoints are set to the same point, so the icon rests at the row position and
            // any later MoveX inherits this y.
            m_posFrom.x = m_fPosX;
            m_posFrom.y = m_fPosY;
            m_posTo.x = m_fPosX;
            m_posTo.y = m_fPosY;
            m_trans.localPosition = m_posFrom;
        }

        // 設定遮罩
        public void SetMask(bool isShow)
        {
            // Greys the five sprites by tweening each one from white to gray, but only when the
            // mask isn't already shown, so repeated calls don't snap back to white.
            if (isShow)
            {
                if (!m_bMaskIsShow)
                {
                    m_TweenColorRun.from = m_colorWhite;
                    m_TweenColorRun.to = m_colorGray;
                    m_TweenColorRun.ResetToBeginning();
                    m_TweenColorRun.enabled = true;

                    m_TweenColorLock.from = m_colorWhite;
                    m_TweenColorLock.to = m_colorGray;
                    m_TweenColorLock.ResetToBeginning();
                    m_TweenColorLock.enabled = true;

                    m_TweenColorShock.from = m_colorWhite;
                    m_TweenColorShock.to = m_colorGray;
                    m_TweenColorShock.ResetToBeginning();
                    m_TweenColorShock.enabled = true;

                    m_TweenColorWildInit.from = m_colorWhite;
                    m_TweenColorWildInit.to = m_colorGray;
                    m_TweenColorWildInit.ResetToBeginning();
                    m_TweenColorWildInit.enabled = true;

                    m_TweenColorWildPrize.from = m_colorWhite;
                    m_TweenColorWildPrize.to = m_colorGray;
                    m_TweenColorWildPrize.ResetToBeginning();
                    m_TweenColorWildPrize.enabled = true;

                    m_bMaskIsShow = true;
                }
            }
            else
            {
                // Stops the tweens and writes white directly, because a disabled tween leaves the
                // colour where it stopped. This branch runs on every false call, whatever the flag
                // says.
                m_TweenColorRun.enabled = false;
                m_TweenColorLock.enabled = false;
                m_TweenColorShock.enabled = false;
                m_TweenColorWildInit.enabled = false;
                m_TweenColorWildPrize.enabled = false;

                m_sprRun.color = m_colorWhite;
                m_sprLock.color = m_colorWhite;
                m_sprShock.color = m_colorWhite;
                m_sprWildInit.color = m_colorWhite;
                m_sprWildPrize.color = m_colorWhite;
                m_bMaskIsShow = false;
            }
        }

        //播放淡出
        public void PlayFadeOut()
        {
            // Restarts the fade from its beginning on each call; Show and PlayAnimal disable it
            // again and reset alpha to 1.
            m_TweenAlpha.ResetToBeginning();
            m_TweenAlpha.enabled = true;
        }
        #region 被呼叫
        //當動畫Lock結束時
        public void WhenAnimalLockEnd()
        {
            // The Lock, Shock and Unlock end handlers keep no state here; they only tell the
            // free-game flow, reached through the Game60Main singleton, that the animation
            // finished.
            Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetAnimalLockEnd();
        }
        //當動畫Shock結束時
        public void WhenAnimalShockEnd()
        {
            Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetAnimalShockEnd();
        }
        //當動畫Unlock結束時
        public void WhenAnimalUnlockEnd()
        {
            Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetAnimalUnlockEnd();
        }
        //當動畫移動結束時
        public void WhenAnimalMoveEnd()
        {
            // The callback is set only when the four-argument MoveX was used.
            if (m_OnMoveEnd != null)
            {
                m_OnMoveEnd((int)m_enumLevel);
            }
        }
        #endregion

        /// <summary>
        /// Not Unity's Update, so it runs only when the owner calls it. The slide's speed is per
        /// call, not per second.
        /// </summary>
        public void OnUpdate()
        {
            //移動
            if (m_bMoving)
            {
                m_fTime += m_fDevTime;
                // Vector3.Lerp clamps its factor to 0..1, so when m_fTime overshoots 1 on the last
                // step the icon still lands exactly on m_posTo.
                m_trans.localPosition = Vector3.Lerp(m_posFrom, m_posTo, m_fTime);
                if (m_fTime > 1)
                {
                    // Clearing the flag before the callback lets the callback start a new MoveX
                    // without that move being cancelled.
                    m_bMoving = false;
                    WhenAnimalMoveEnd();
                }
            }
        }

        #region 一般用
        // 清除動物觸發
        private void ClearAnimalTrigger()
        {
            m_anim.ResetTrigger("Run");
            m_anim.ResetTrigger("Shock");
            m_anim.ResetTrigger("Lock");
            m_anim.ResetTrigger("Unlock");
        }

        // 清除Wild觸發
        private void ClearWildTrigger()
        {
            m_anim.ResetTrigger("WildInit");
            m_anim.ResetTrigger("WildPrize");
        }
        #endregion
    }
}
