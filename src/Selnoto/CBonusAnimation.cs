/*
 * Plays the bonus-round visuals for the main game object passed to init: a crossfade between the
 * normal and bonus backgrounds, two mirrored arms that swing down and back up, five flickering
 * light sprites, and a game-over board. The parts are chained through coroutines. downArm lowers
 * the arms and then starts the light loop, which runs while m_bGoldRoll is true. intoBonus sets
 * that flag when its fade ends, and outBonus clears it. Clearing the flag fades the lights, drops
 * the board, and raises the arms again. outBoard turns true only after the board has left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Selnoto
{

    public class CBonusAnimation : DrawBase
    {

        //============================
        // 參考
        //============================
        public CGame37Main m_game37Main;

        //============================
        // 控件
        //============================

        // 手臂
        private DrawBase[] aryArm;
        private DrawBase[] aryArmLightning;

        // 遊戲結束
        private DrawBase gameoverBorad;
        /// <summary>
        /// Child of gameoverBorad, so it moves and hides with the board; only its alpha is animated
        /// on its own.
        /// </summary>
        private DrawBase gameOverWord;

        // 進入 / 退出 Bonus 的震動光效
        private DrawBase[] aryLightingAnimation;

        //============================
        // 變數
        //============================

        public bool outBoard;					// 是否脫離



        //Flag 送獎勵時使用
        public bool m_bGoldRoll;

        //============================
        // 常數
        //============================
        private static int ARM_Y = -20;


        //============================
        // 內部變數
        //============================
        private int lightingIndex = 0;
        /// <summary>
        /// Frame counter that paces the sprite-frame swaps in the light loop; reset, intoBonus and
        /// the start of the loop set it back to 0.
        /// </summary>
        private int timer = 0;
        /// <summary>
        /// Resting y of the game-over board: the drop stops here and the shake is centred on it.
        /// </summary>
        private static int POS_Y = 46;
        /// <summary>
        /// Loop counter used by startShowGameOver's loops; the other methods declare a local i that
        /// hides it.
        /// </summary>
        private int i = 0;

        /// <summary>
        /// Must run before any other method, since every sprite array and widget used later is
        /// created here and nothing else checks for null.
        /// </summary>
        public void init(CGame37Main _mother)
        {
            m_game37Main = _mother;


            //============================
            // 手臂
            //============================
            aryArm = new DrawBase[2];
            aryArmLightning = new DrawBase[2];

            for (int i = 0; i < 2; i++)
            {
                // Arms are drawn at depth 6; each lightning sprite is a child of its arm, one
                // depth above this widget.
                aryArm[i] = CRes._Res.createDraw<DrawBase>("arm_" + i, CRes._Res.Atlas_1, "bonus_1", 0, 0, gameObject, 6, UIWidget.Pivot.TopLeft);
                aryArmLightning[i] = CRes._Res.createDraw<DrawBase>("aryArmLightning_" + i, CRes._Res.Atlas_4, "7", 0, 0, aryArm[i].gameObject, depth + 1, UIWidget.Pivot.TopLeft);

                aryArm[i].visible = false;
                aryArmLightning[i].visible = false;
            }
            aryArm[0].setLocal(60, ARM_Y);
            // The second arm sits at x 1217 and is turned 180 degrees about Y, so it is drawn as a
            // mirror image of the first.
            aryArm[1].setLocal(1160 + 57, ARM_Y);
            aryArm[1].rotationY = 180;

            aryArmLightning[0].setLocal(-434, 218);
            aryArmLightning[1].setLocal(-434, 218);


            //============================
            // 震動光效
            //============================
            aryLightingAnimation = new DrawBase[5];
            // Top-left positions of the five light sprites, indexed the same as
            // aryLightingAnimation.
            int[] aryPosX = { 87, 259, 463, 848, 1004 };
            int[] aryPosY = { 193, -13, -13, -13, 92 };

            for (int i = 0; i < 5; i++)
            {
                // Sprite i starts on frame "(i+1)_1", for example i = 0 gives "1_1"; the light
                // loop later changes only the suffix after the underscore.
                aryLightingAnimation[i] = CRes._Res.createDraw<DrawBase>("light", CRes._Res.Atlas_4, (i + 1) + "_1", aryPosX[i], aryPosY[i], gameObject, depth + 3, UIWidget.Pivot.TopLeft);
                aryLightingAnimation[i].visible = false;
            }


            // gameover
            gameoverBorad = CRes._Res.createDraw<DrawBase>("gameoverBorad", CRes._Res.Atlas_4, "bonus_0", 390, ARM_Y, gameObject, depth + 3, UIWidget.Pivot.TopLeft);
            gameoverBorad.visible = false;

            // Placed at (32, 168) inside the board, one depth above it; it is marked visible but
            // only shows while the board is visible.
            gameOverWord = CRes._Res.createDraw<DrawBase>("gameoverBorad", CRes._Res.Atlas_4, "bonus_2", 32, 200 - 32, gameoverBorad.gameObject, gameoverBorad.depth + 1, UIWidget.Pivot.TopLeft);
            gameOverWord.visible = true;


            outBoard = false;
        }



        //============================
        // 私有函式
        //============================
        // 設定影子可見否
        private void setLightAniVisible(bool bVisible)
        {
            for (int i = 0; i < 5; i++)
            {
                aryLightingAnimation[i].visible = bVisible;
            }
        }

        /// <summary>
        /// Gives all five lights the same alpha, which lets the fade loops read only the first
        /// light's alpha.
        /// </summary>
        private void setLightAniAlpth(float f)
        {
            for (int i = 0; i < 5; i++)
            {
                aryLightingAnimation[i].alpha = f;
            }
        }

        //============================
        // API 
        //============================
        // 重置
        public void reset()
        {
            // Clearing this also ends a running light loop on its next frame, and that loop then
            // still plays its fade-out, the game-over board and the arm raise.
            m_bGoldRoll = false;

            outBoard = false;
            timer = 0;

            // Only the bonus shadow's alpha is zeroed here; bonusBg and the normal backgrounds
            // keep whatever alpha and visibility they had.
            m_game37Main.bonusRollbgShadow.alpha = 0;

            aryArm[0].visible = false;
            aryArm[1].visible = false;

            gameoverBorad.visible = false;

            setLightAniVisible(false);
        }

        public void intoBonus()
        {
            // Lights start fully transparent. m_bGoldRoll is set only when the background fade
            // inside startSwitchBonusFrame finishes.
            timer = 0;
            setLightAniAlpth(0);
            StartCoroutine(startSwitchBonusFrame(true));
        }

        public void downArm()
        {
            StartCoroutine(startDownArm(true));
        }

        public void endBonus()
        {
            // Only clears the flag; no coroutine is stopped and no widget is changed.
            outBoard = false;
        }

        public void outBonus()
        {
            // When the reverse fade finishes it clears m_bGoldRoll, which makes the light loop
            // start the ending sequence.
            StartCoroutine(startSwitchBonusFrame(false));
        }

        /// <summary>
        /// 震動的ani
        /// </summary>
        /// <param name="bStart"></param>
        /// <returns></returns>
        IEnumerator startLightShinLoop(bool bStart)
        {
            // Start branch: shows the lights, fades them in and cycles their frames until
            // m_bGoldRoll goes false. It then starts itself again with false as a new coroutine
            // and ends.
            if (bStart == true)
            {
                setLightAniVisible(true);
                setLightAniAlpth(0);
                timer = 0;

				SoundManager.playSound (SoundManager.SOUND_TYPE.BONUS_SOUND_LIGHTING, true);
                while (m_bGoldRoll == true)
                {
                    // The fade-in adds 0.05 per frame, about 20 frames from 0; any overshoot past
                    // 1 is clamped by the next check.
                    if (aryLightingAnimation[0].alpha < 1f)
                    {

                        for (int i = 0; i < 5; i++)
                        {
                            aryLightingAnimation[i].alpha += 0.05f;
                        }

                        if (aryLightingAnimation[0].alpha > 1.0f)
                        {
                            setLightAniAlpth(1);
                        }
                    }
                    // On frames 0, 3, 6 and so on the suffix advances. lightingIndex cycles 0, 1,
                    // 2, so names run "k_1", "k_2", "k_3", "k_1". It is never reset, so the cycle
                    // continues where it last stopped.
                    if (timer % 3 == 0)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            aryLightingAnimation[i].spriteName = (i + 1) + "_" + (1 + lightingIndex).ToString("0");
                        }
                        lightingIndex = (lightingIndex + 1) % 3;
                    }
                    timer++;

                    yield return new WaitForEndOfFrame();
                }
                StartCoroutine(startLightShinLoop(false));
                yield break;
            }

            m_bGoldRoll = false;

            // The fade-out uses the first light's alpha to decide when all five are gone, and
            // frames now swap every 5 frames instead of every 3.
            while (aryLightingAnimation[0].alpha > 0)
            {
                for (int i = 0; i < 5; i++)
                {
                    aryLightingAnimation[i].alpha -= 0.05f;
                }

                if (timer % 5 == 0)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        aryLightingAnimation[i].spriteName = (i + 1) + "_" + (1 + lightingIndex).ToString("0");
                    }
                    lightingIndex = (lightingIndex + 1) % 3;
                }
                timer++;

                yield return new WaitForEndOfFrame();
            }

            // The board animation runs in parallel and is not awaited. The arms start rising 0.5 s
            // later, while the board is still moving.
            StartCoroutine(startShowGameOver());

			SoundManager.stopSound (SoundManager.SOUND_TYPE.BONUS_SOUND_LIGHTING);

            setLightAniVisible(false);

            yield return new WaitForSeconds(0.5f);
            StartCoroutine(startDownArm(false));
        }


        /// <summary>
        /// Both directions step the alphas by 0.05 per frame until the incoming background reaches
        /// 1, about 20 frames. The outgoing background and both shadows change by the same amount
        /// on the same frames.
        /// </summary>
        IEnumerator startSwitchBonusFrame(bool bBonus)
        {
            if (bBonus)
            {
                m_game37Main.bonusBg.visible = true;
                m_game37Main.bonusRollbgShadow.visible = true;

                m_game37Main.bonusBg.alpha = 0;
                m_game37Main.bonusRollbgShadow.alpha = 0;
                while (m_game37Main.bonusBg.alpha < 1.0f)
                {
                    m_game37Main.bonusBg.alpha += 0.05f;
                    m_game37Main.bonusRollbgShadow.alpha += 0.05f;

                    m_game37Main.rollBg.alpha -= 0.05f;
                    m_game37Main.rollBgShadow.alpha -= 0.05f;
                    yield return new WaitForEndOfFrame();
                }
                m_game37Main.rollBg.visible = false;
                m_game37Main.rollBgShadow.visible = false;
                
                // If startLightShinLoop(true) begins before this line runs, its while loop exits
                // at once and the ending sequence plays.
                m_bGoldRoll = true;
            }
            else
            {
                m_game37Main.rollBg.visible = true;
                m_game37Main.rollBgShadow.visible = true;

                m_game37Main.rollBg.alpha = 0;
                m_game37Main.rollBgShadow.alpha = 0;
                while (m_game37Main.rollBg.alpha < 1.0f)
                {
                    m_game37Main.bonusBg.alpha -= 0.05f;
                    m_game37Main.bonusRollbgShadow.alpha -= 0.05f;

                    m_game37Main.rollBg.alpha += 0.05f;
                    m_game37Main.rollBgShadow.alpha += 0.05f;
                    yield return new WaitForEndOfFrame();
                }
                // The outgoing alphas are zeroed explicitly, since the repeated 0.05 steps may not
                // land exactly on 0.
                m_game37Main.bonusBg.alpha = 0;
                m_game37Main.bonusRollbgShadow.alpha = 0;
                m_game37Main.bonusBg.visible = false;
                m_game37Main.bonusRollbgShadow.visible = false;

                // Clearing the flag here is what ends the light loop started after the arms came
                // down.
                m_bGoldRoll = false;
                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// 透明度漸變
        /// </summary>
        /// <returns></returns>
        public IEnumerator startShowGameOver()
        {
            gameoverBorad.visible = true;
            // The board starts one board height below 0 and rises height/8 per frame until it
            // reaches POS_Y; the next check clamps any overshoot to 46.
            gameoverBorad.y = -gameoverBorad.height;

			SoundManager.playSound (SoundManager.SOUND_TYPE.BONUS_SOUND_BARD_OUT, false);
            while (gameoverBorad.y < POS_Y)
            {
                gameoverBorad.y += gameoverBorad.height / 8;
                if (gameoverBorad.y > POS_Y)
                {
                    gameoverBorad.y = POS_Y;

                }
                yield return new WaitForEndOfFrame();
            }


            // 震動
            for (i = 0; i < 5; i++)
            {
                // Random.Range with ints excludes the maximum, so the offset is -5 to 4 on each of
                // 5 frames.
                gameoverBorad.y = POS_Y + Random.Range(-5, 5);
                yield return new WaitForEndOfFrame();
            }
            gameoverBorad.y = POS_Y;

            // 變色
            for (i = 0; i < 48; i++)
            {
                // The 180 factors cancel, leaving sin(i/48·π). i = 0 gives alpha 1, i = 24 gives
                // 0.5, and i = 47 gives about 0.97. The two loops make two pulses over 96 frames,
                // and the alpha is then set back to 1.
                gameOverWord.alpha = 1.0f - Mathf.Sin(i * 180f / 48f / 180f * Mathf.PI) * 0.5f;
                yield return new WaitForEndOfFrame();
            }

            for (i = 0; i < 48; i++)
            {
                gameOverWord.alpha = 1.0f - Mathf.Sin(i * 180f / 48f / 180f * Mathf.PI) * 0.5f;
                yield return new WaitForEndOfFrame();
            }
            gameOverWord.alpha = 1.0f;

            // 脫離
            while (gameoverBorad.y > -gameoverBorad.height)
            {
                // Moves height/8 per frame until y is at or below -height; there is no clamp on
                // the way out.
                gameoverBorad.y -= gameoverBorad.height / 8;
                yield return new WaitForEndOfFrame();

            }
            gameoverBorad.visible = false;

            yield return new WaitForSeconds(1.5f);
            // Raised 1.5 s after the board is hidden; reset and endBonus clear it again.
            outBoard = true;
        }

        /// <summary>
        /// Down: both arms start at -90 and gain 6 degrees per frame until arm 0 reaches 0, which
        /// takes 15 frames. After a 0.5 s pause the light loop starts. Up: the same 15 steps in
        /// reverse, then both arms are hidden. Only arm 0's angle is tested, and arm 1 follows in
        /// lockstep.
        /// </summary>
        IEnumerator startDownArm(bool bDown)
        {
            if (bDown)
            {
                for (int i = 0; i < 2; i++)
                {
                    aryArm[i].rotation = -90;
                    aryArm[i].visible = true;
                }
                while (aryArm[0].rotation < 0)
                {
                    aryArm[0].rotation += 6f;
                    aryArm[1].rotation += 6f;
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForSeconds(0.5f);
				StartCoroutine(startLightShinLoop(true));
            }
            else
            {
                while (aryArm[0].rotation > -90)
                {
                    aryArm[0].rotation -= 6f;
                    aryArm[1].rotation -= 6f;
                    yield return new WaitForEndOfFrame();
                }
                aryArm[0].visible = false;
                aryArm[1].visible = false;
            }
        }
    }
}
