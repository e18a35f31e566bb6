/*
 * Drives the bonus gate: two mirrored rows of eleven wheel sprites on an arc and three gate
 * sprites, advanced one step per tick call. open shakes the object, moves the wheels along their
 * arc one after another, then hides them and slides the gate halves apart. Once the gate is done,
 * it asks the bonus animation to lower its arms. close counts down, swaps the music, slides the
 * gate shut, then reveals the wheels again. The wheel steps run while gateAction is set, and the
 * gate steps run while gateOpen or gateClose is set. Both are handled in the same tick.
 */
using UnityEngine;


namespace Selnoto
{
    //闸门伸展效果
    public class CBonusRoll : DrawBase
    {
        //============================
        // 外部常數
        //============================
        public static int NO_ACTION = 0;
        /// <summary>
        /// tick's switch uses literal cases. 4 (OPEN) shakes the object. 1 (OPEN-3) moves the
        /// wheels while opening. 2 (CLOSE-1 or OPEN-2) moves them while closing. 3 (CLOSE) waits on
        /// the gate. 0 has no case and is idle.
        /// </summary>
        public static int OPEN = 4;
        public static int CLOSE = 3;
        public static int WAIT_GATE = 0;
        public static int SHAKE = 2;

        //============================
        // 參考
        //============================
        public CGame37Main game37Main;

        //============================
        // 控件
        //============================

        // 左右輪子
        private DrawBase[] ironsL;
        private DrawBase[] ironsR;

        // 門
        private DrawBase[] gate;

        //============================
        // 狀態變數
        //============================
        public int state;			// 狀態
        /// <summary>
        /// Read only in state 3. 0 means lower the arms once the gate has opened, and 2 means move
        /// the wheels back once the gate has closed.
        /// </summary>
        private int next;			// 下個狀態

        /// <summary>
        /// Counts tick calls: upward in states 4 and 1, and downward from 117 in states 3 and 2.
        /// </summary>
        private int timer;
        /// <summary>
        /// Gate animation step: 0 up to 20 while opening, 19 down to 0 while closing.
        /// </summary>
        private int gateTime;

        //============================
        // 常數
        //============================
        public float _rollRadius { get { return 430; } }			// 車輪軌道半徑
        /// <summary>
        /// Wheel i rests at 10 + 7.6·i degrees, so wheel 0 is at 10 and wheel 10 at 86.
        /// </summary>
        public float _CHANGE_ANGLE { get { return 7.6f; } }			// 每個車輪角度間隔

        //============================
        // 變數
        //============================
        public bool gateAction;
        private bool gateOpen;              //朝左右滚动的门
        private bool gateClose;
        /// <summary>
        /// Per-tick angle change indexed by timer % 7, so indices 0 to 6 are always in range. One
        /// 7-tick cycle sums to 6.6, scaled by (1 + timer/7)/40. For example, timer 18 uses index
        /// 4, giving 4.6·3/40 = 0.345 degrees.
        /// </summary>
        private float[] rotationSet = { -0.3f, -0.5f, 0.8f, 2, 4.6f, 0, 0 };
        /// <summary>
        /// Rest positions of gate[0], gate[1] and gate[2]; reset, setGet and the gate shake all
        /// measure from these.
        /// </summary>
        private int[] arySrcPosX = new int[]{ 617-72, 633-73, 639 - 73 };
        private int[] arySrcPosY = new int[]{ 123, 162, 135};

        //============================
        // 內部變數
        //============================
        private int i;
        private float rot;

        /// <summary>
        /// Wheels are created from index 10 down with depth 5 + (10 - i), so wheel 0 is drawn on
        /// top at 15. The closing reset call places them at rest and visible.
        /// </summary>
        public void init(CGame37Main _game37Main)
        {
            game37Main = _game37Main;

            gateAction = false;
            gateOpen = false;
            gateClose = false;

            ironsL = new DrawBase[11];
            ironsR = new DrawBase[11];
            gate = new DrawBase[3];

            for (i = 10; i >= 0; i--)
            {
                ironsR[i] = CRes._Res.createDraw<DrawBase>("lronsR_" + i, CRes._Res.Atlas_1, "lron_3", 0, 0, gameObject, 5 + (10 - i), UIWidget.Pivot.TopLeft);
                ironsR[i].pivot = UIWidget.Pivot.Center;
                ironsR[i].height -= 9;
            }
            for (i = 10; i >= 0; i--)
            {
                ironsL[i] = CRes._Res.createDraw<DrawBase>("lronsL_" + i, CRes._Res.Atlas_1, "lron_4", 0, 0, gameObject, 5 + (10 - i), UIWidget.Pivot.TopLeft);
                ironsL[i].pivot = UIWidget.Pivot.Center;
                ironsL[i].height -= 9;
            }
            string[] imgNames = { "lron_1", "lron_2", "lron_5" };
            for (i = 0; i < 3; i++)
            {
                // Gates get depths 18, 17 and 16. The first two are vertically filled so
                // fillAmount can shrink them, and gate[1]'s fill is inverted. gate[2] is then
                // raised to 18 and hidden.
                gate[i] = CRes._Res.createDraw<DrawBase>("bonus" + imgNames[i], CRes._Res.Atlas_1, imgNames[i], 0, 0, gameObject, 18 - i, UIWidget.Pivot.TopLeft);
                if (i != 2)
                {
                    gate[i].type = UIBasicSprite.Type.Filled;
					gate[i].fillDirection = UIBasicSprite.FillDirection.Vertical;
                }
            }
            gate[1].invert = true;
            gate[2].depth = 18;
            gate[2].visible = false;
            
            reset();
            
        }

        //============================
        // 私有函式
        //============================
        private void initIronsPos(bool bVisible)
        {
            for (i = 10; i >= 0; i--)
            {
                // Each wheel lies on a circle of radius 430 centred at (636, 607). Wheel 0 on the
                // right is at about x 710.7, y 183.5, and its left twin uses the negated angle, x
                // about 561.3. Each rotation equals its angle, so the sprites tilt along the arc.
                ironsR[i].x = 636 + Mathf.Sin((10 + i * _CHANGE_ANGLE) / 180f * Mathf.PI) * _rollRadius;
                ironsR[i].y = 607 - Mathf.Cos((10 + i * _CHANGE_ANGLE) / 180f * Mathf.PI) * _rollRadius;
                ironsR[i].rotation = 10 + i * _CHANGE_ANGLE;
                ironsL[i].x = 636 + Mathf.Sin((-(10 + i * _CHANGE_ANGLE)) / 180f * Mathf.PI) * _rollRadius;
                ironsL[i].y = 607 - Mathf.Cos((-(10 + i * _CHANGE_ANGLE)) / 180f * Mathf.PI) * _rollRadius;
                ironsL[i].rotation = -(10 + i * _CHANGE_ANGLE);
                ironsR[i].visible = bVisible;
                ironsL[i].visible = bVisible;
            }

        }

        //============================
        // API 
        //============================
        // 重置
        public void reset()
        {
            state = NO_ACTION;
            next = NO_ACTION;
			timer = 0;
            gateTime = 0;

            gateAction = false;
            gateOpen = false;
            gateClose = false;

            // 車輪
            initIronsPos(true);

            // 門
            gate[2].x = arySrcPosX[2];
            gate[2].y = arySrcPosY[2];
			gate[2].width = 150;
            gate[0].x = arySrcPosX[0];
            gate[0].y = arySrcPosY[0];
            gate[1].x = arySrcPosX[1];
            gate[1].y = arySrcPosY[1];
        }

        //计时机
        public void tick()
        {
            //开关闸行为
            if (gateAction)
            {
				// Only one state branch runs per call; the gate block below still runs on the same
				// call.
				switch (state)
                {
                    // The object jitters by -3 to 3 on both axes while timer goes from 0 to 11, 12
                    // calls in all. At 11 it recentres and sets timer to 0, and the increment
                    // below makes state 1 begin at timer 1, which triggers the gate-open sound.
                    case 4:
                        x = Random.Range(0, 7) - 3;
                        y = Random.Range(0, 7) - 3;
                        if (timer > 10)
                        {
                            setLocal(0, 0);
							timer = 0;
							state = OPEN-3;
                        }
						timer ++;
                        break;
                    
					case 1:                          // 開門
                    case 2:                          // 關門
                        if (state == OPEN-3 && timer == 1)
						{
							var sound = SoundManager.playSound (SoundManager.SOUND_TYPE.BONUS_SOUND_GATE_OPEN, false);
						}
                        
                        // Reachable only in state 2, where the timer falls; this ends the closing
                        // wheel motion.
                        if (timer < 0)
                        {
                            state = 0;
                            return;
                        }

						if (timer % 7 == 1 && state == OPEN-3)
						{
							SoundManager.playGateSound();
						}	
						else if (timer % 7 == 6 && state == OPEN-2) {
							SoundManager.playGateSound();
						}

						// With k = timer/7, wheels with i ≥ 10 - k are moved, then wheels with i ≥
						// 11 - k are hidden. Hidden wheels fail the visible check and stop moving.
						// For example, at timer 15 (k = 2), wheels 9 and 10 end up hidden, wheel 8
						// moves, and wheels 0 to 7 stay at rest.
						for (i = 10; i >= 0; i--)
						{
							if (10 - timer / 7 <= i)
							{
								if (ironsL[i].visible)
								{
									// 動作
									if (state != 2)
									{
										// Opening adds the delta to the left wheel's angle and
										// closing subtracts it; the right wheel always takes the
										// negated angle, which keeps the two rows symmetric about
										// x 636.
										rot = ironsL[i].rotation + rotationSet[timer % 7] * (1 + timer / 7) / 40f;
									}
									else
									{
										rot = ironsL[i].rotation - rotationSet[timer % 7] * (1 + timer / 7) / 40f;
									}

									// 位置設定 Left
									ironsL[i].x = 636 + Mathf.Sin(rot / 180f * Mathf.PI) * _rollRadius;
									ironsL[i].y = 607 - Mathf.Cos(rot / 180f * Mathf.PI) * _rollRadius;
									ironsL[i].rotation = rot;

									// 位置設定 Right
									ironsR[i].x = 636 + Mathf.Sin(-rot / 180f * Mathf.PI) * _rollRadius;
									ironsR[i].y = 607 - Mathf.Cos(-rot / 180f * Mathf.PI) * _rollRadius;
									ironsR[i].rotation = -rot;

									// 開門
									if (i == 0 && timer == 74 && state != 2)
									{
										ironsL[0].visible = false;
										ironsR[0].visible = false;
										initIronsPos(false);

										SoundManager.playSound(SoundManager.SOUND_TYPE.BONUS_SOUND_GATE_BIG, false);
										var sound = SoundManager.playSound (SoundManager.SOUND_TYPE.BONUS_SOUND_GATE_OPEN, false);

										openGate();
										state = 3;
										next = 0;   //下个状态是将手臂下拉
										return;
									}
								}
							}
							if (10 - timer / 7 <= i - 1)
							{
								ironsL[i].visible = false;
								ironsR[i].visible = false;		
							}
							else
							{
								ironsL[i].visible = true;
								ironsR[i].visible = true;
							}
						}
						if (state == OPEN - 3)
                        {
                            timer++;
                        }
                        else
                        {
                            timer--;
                        }

                        break;

                    case 3:
                        // Waits until the gate block clears gateOpen at gateTime 20, then has the
                        // bonus animation lower its arms, stops the wheel action and goes idle.
                        if (next == 0 && !gateOpen)
                        {
                            game37Main.bonusAnimation.downArm();
                            gateAction = false;
                            state = next;
							var sound = SoundManager.playSound(SoundManager.SOUND_TYPE.BONUS_SOUND_BG_HEAD, false);
							SoundManager.stopSound( SoundManager.SOUND_TYPE.SOUND_BG );
                        }
                        else if (next == 2)
                        {
							// Closing counts down from 117, switching the music at 110. At 76 the
							// gate starts closing and the timer drops to 75, where it stays until
							// gateClose clears.
							if (timer == 110){
								SoundManager.stopSound(SoundManager.SOUND_TYPE.BONUS_SOUND_BG);
								var sound0 = SoundManager.playSound(SoundManager.SOUND_TYPE.SOUND_BG, true);
							}
                            if (timer > 76)
                            {
                                timer--;
                            }
                            else if (timer == 76)
                            {
                                SoundManager.playSound(SoundManager.SOUND_TYPE.BONUS_SOUND_GATE_BIG, false);

                                var sound = SoundManager.playSound(SoundManager.SOUND_TYPE.BONUS_SOUND_GATE_CLOSE, false);
  
                                closeGate();
                                timer--;
                            }
                            else if (!gateClose)
                            {
                                // State 2 begins at timer 75, so k = 10 and only wheel 0 shows at
                                // first. One more wheel reappears each 7 ticks as the timer falls,
                                // until the timer drops below 0.
                                state = next;

								var sound0 = SoundManager.playSound (SoundManager.SOUND_TYPE.BONUS_SOUND_GATE, false);
								// 蓋上門 無光效 使他可以無縫接上
								for (i = 0; i < 11; i++) {
									ironsL [i].visible = false;
									ironsR [i].visible = false;
								}
                            }
                        }
                        break;
                }
            }
            // 開闸
            if (gateOpen || gateClose)
            {
                // 設定圖片資訊
                if (gateTime == 0 && gateClose)
                {
                    // 關門代表此次演出結束
                    gateClose = false;
                    // Closing ends at gateTime 0. With the flag cleared, this block stops after
                    // this call, though gateTime is still incremented to 1 below.
                    gate[2].visible = false;
                }
                else if (gateTime < 10)
                {
                    // 抖動
                    gate[0].x = arySrcPosX[0] + (3 - Mathf.Abs((int)(gateTime / 2f + 1))) * ((gateTime % 2) * 2 - 1);
                    gate[1].x = arySrcPosX[1] + (3 - Mathf.Abs((int)(gateTime / 2f + 1))) * ((gateTime % 2) * 2 - 1);
                    gate[0].y = arySrcPosY[0] + (3 - Mathf.Abs((int)(gateTime / 2f + 1))) * ((gateTime % 2) * 2 - 1);
                    gate[1].y = arySrcPosY[1] + (3 - Mathf.Abs((int)(gateTime / 2f + 1))) * ((gateTime % 2) * 2 - 1);
                }
                else if (gateTime < 20)
                {
                    // 開門
                    if (gateTime == 11)
                    {
                        // x is restored after the shake, since only y changes during the slide.
                        gate[0].x = arySrcPosX[0];
                        gate[1].x = arySrcPosX[1];
                    }
                    if (gateOpen)
                    {
                        // Opening runs gateTime 11 to 19, with pata going from 0 to 8/9. gate[1]
                        // slides by 46·pata and its fill shrinks to 1 - pata. gate[0] uses
                        // 0.8·pata, so at 19 their fills are about 0.11 and 0.29.
                        float pata = (gateTime - 11) / 9f;
                        gate[1].y = arySrcPosY[1] + 46 * pata;
                        gate[1].fillAmount = 1f - pata;

                        //close 左右速度不同 往右比較快
                        pata *= 0.8f;
                        gate[0].y = arySrcPosY[0] - 50 * pata;
                        gate[0].fillAmount = 1f - pata;

                    }
                    else
                    {
                        // Closing runs gateTime 19 down to 10, with pata going from 0 to 0.9. At
                        // 19 both fills are 0 and the gates are fully offset; at 10 the fills are
                        // 0.9.
                        float pata = (19 - gateTime) / 10f;
                        gate[0].y = arySrcPosY[0] - 50 * (1f - pata);
                        gate[1].y = arySrcPosY[1] + 46 * (1f - pata);

                        gate[0].fillAmount = pata;
                        gate[1].fillAmount = pata;
                    }
                }
                else
                {
                    // Reached at gateTime 20: opening ends, gateOpen clears, and state 3 may
                    // proceed.
                    gate[0].visible = false;
                    gate[1].visible = false;
                    gateOpen = false;
                    gate[2].visible = false;
                }
                // 演出門
                if (gateTime >= 9 && gateTime <= 12)
                {
                    gate[2].visible = true;
                }
                else if (gate[2].isVisible)
                {
                    gate[2].visible = false;
                }
                // 時間經過
                if (gateClose)
                {
                    gateTime--;
                }
                else
                {
                    gateTime++;
                }
            }
        }

        // 開 
        public void open()
        {
            // Starts the sequence with the state 4 shake; reset is needed before reuse, since
            // wheels hidden by opening stay hidden.
            state = OPEN;
            timer = 0;
            gateAction = true;
        }

        // 關
        public void close()
        {
            // State 3 with next 2 begins the 117-tick countdown described in tick.
            next = CLOSE-1;
            state = CLOSE;
            timer = 117;
            gateAction = true;
        }

        // 開門火箭
        private void openGate()
        {
            // gateTime counts up from 0, and setGet(true) puts both gate halves back at rest
            // before the shake.
            gateOpen = true;
            gateTime = 0;
            setGet(true);
        }

        // 關門火箭
        private void closeGate()
        {
            gateClose = true;
            // gateTime counts down from 19, and gate positions come from the closing slide on each
            // tick rather than from setGet.
            gateTime = 19;
            setGet(false);  
        }

        // Close 需要每次update 避免影響bonus roll
        private void setGet(bool isSetPoisition)
        {
            gate[0].visible = true;
            gate[1].visible = true;
            if (isSetPoisition)
            {
                gate[0].x = arySrcPosX[0];
                gate[0].y = arySrcPosY[0];
                gate[1].x = arySrcPosX[1];
                gate[1].y = arySrcPosY[1];
            }
        }

    }
}
