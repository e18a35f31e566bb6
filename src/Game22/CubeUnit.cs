/*
 * Animates one cube of a slot-style board as a state machine counted in frames. Public start
 * methods set targets, speeds and durations and pick an eAnimState. Update then advances m_iTimer
 * once per frame. When a phase's count runs out, the cube snaps to its exact target and either
 * chains into the next state or returns to IDLE and passes an event string to m_CallBack. Rotation
 * is stored as quarter turns: m_iIconPos fixes the x angle that brings an icon face forward, and
 * m_iRotateCount fixes the y angle. Position moves between m_vInitPos, m_vHeadPos and per-call
 * targets, and m_iPosState records which of these the cube is at for later cover moves. Each start
 * method overwrites the current state, so starting a phase before the previous callback arrives
 * abandons that phase midway.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game22
{
    public class CubeUnit : MonoBehaviour
    {
        /// <summary>
        /// Receives the event names that Update passes when a phase ends, such as "NG_CubeSlotOver"
        /// or "NG_CubeBoomRoundOver".
        /// </summary>
        public delegate void m_delegate(string _State);

        // 動畫狀態
        public enum eAnimState
        {
            IDLE,
            NG_uWaitTopBoom, // 頂部格子爆炸狀態
            NG_uTopBoomOverDelay, // 頂部格子爆炸完畢delay
            NG_uTopCubeRaise, // 頂部格子歸位狀態
            NG_uCubeSLot_State01, // 老虎機轉動狀態01
            NG_uCubeSLot_State02, // 老虎機轉動狀態02
            NG_uCubeBoom_State01, // 格子爆炸狀態01
            NG_uCubeBoom_State02, // 格子爆炸狀態02
            NG_uCubeBoom_State03, // 格子爆炸狀態03
            NG_uCubeBoom_State04, // 格子爆炸狀態04
            NG_uCubeCover_State01, // 下蓋直線移動時間
            NG_uCubeCover_State02, // 下蓋晃動時間
            NG_uCubeInSideAnim_State01, // 側方格子移動轉動狀態
            NG_uCubeInSideAnim_State02, // 側方格子晃動狀態
            NG_uCubeInSideAnim_State03, // 側方格子控制台轉動狀態
            NG_uCubeInSideAnim_State04, // 側方格子往外移動狀態
            NG_uCubeInSideAnim_State05, // 側方格子晃動狀態
            NG_uCubeStartIntoBonus01, // 進入bonus動畫
            NG_uCubeStartIntoBonus02, // 進入bonus動畫
        } // eAnimState End
        /// <summary>
        /// A default-constructed enum value is IDLE, so a new cube does nothing in Update until a
        /// start method sets a state.
        /// </summary>
        private eAnimState m_eAnimState = new eAnimState();

        // Transform
        Transform m_Myself;
        // Icon管理器
        CubeIconMgr m_IconMgr;

        // 星星Prefab
        public GameObject StarPrefab;

        /// <summary>
        /// Assigned by StartBoom or SpinToBoom, then shown by the boom states and hidden by
        /// CloseBoomEffect.
        /// </summary>
        GameObject m_BoomEffect;
        /// <summary>
        /// Set only by StartBoom. The boom states call SetActive on it without checking for null,
        /// so StartBoom needs a non-null _Frame.
        /// </summary>
        GameObject m_Frame;
        /// <summary>
        /// Created by ShowBonusIcon and destroyed when NG_uCubeStartIntoBonus02 finishes.
        /// </summary>
        GameObject m_Star;

        /// <summary>
        /// Values 1 to 4 make ShakeEffect and CalculateState move along z or x. SetMove01 places
        /// the cube only for 51 to 54. Any value of 5 or more makes SetHeadPos use m_vInitPos and
        /// ShakeEffect bounce on y.
        /// </summary>
        int m_iDirectionState; // 位置狀態Up = 1, Left = 2, Down = 3, Right = 4, UpDirect = 51, LeftDirect = 52, DownDirect = 53, RightDirect = 54
        /// <summary>
        /// Advanced by the cover shake: 1 becomes 2 after a shake, and 2 becomes 0 once the cube
        /// stands on m_vInitPos again.
        /// </summary>
        int m_iPosState; // 動畫時位置狀態: 0 = 靜止在盤面上, 1 = 移動到中心, 2 = 中心到盤面上

        // 動畫時間
        int m_iAnimTime;
        /// <summary>
        /// Counts frames within the current state. Every state resets it to 0 before moving on, so
        /// all durations here are frame counts, not seconds.
        /// </summary>
        int m_iTimer;

        /// <summary>
        /// Written by SpinToBoom and at the end of the boom sequence. NG_uWaitTopBoom places it on
        /// face m_iIconPos.
        /// </summary>
        int m_iTargetIcon; // 中心Icon
        /// <summary>
        /// The x angle that turns this face forward is (4 - m_iIconPos) * -90. For example, slot 1
        /// gives -270 and slot 2 gives -180.
        /// </summary>
        int m_iIconPos; // 中心位置
        /// <summary>
        /// Stored by SetNextIcon and written onto face m_iIconPos when NG_uCubeBoom_State02 ends.
        /// </summary>
        int m_iNextIcon; // 下個停止的Icon
        /// <summary>
        /// Degrees per frame, used by both the slot spin and SetMove01's quarter turn about y.
        /// </summary>
        float m_fRotateSpeed; // 旋轉速度
        /// <summary>
        /// Kept in 0..3 by SetMove01. Every y angle in this class is m_iRotateCount * -90.
        /// </summary>
        int m_iRotateCount;

        int m_iSetIndex; // 設定圖片時的Index

        /// <summary>
        /// BoomShakeEffect ramps it through 30, 60, 90 and 120, then holds it at 120. StartBoom and
        /// SpinToBoom reset it to 0.
        /// </summary>
        float m_fBoomShakeSpeed; // 爆炸的Shake時間
        /// <summary>
        /// A shake phase lasts (int)(360 / m_fShakeSpeed) frames, which is one sine cycle. For
        /// example, 30 gives 12 frames.
        /// </summary>
        public float m_fShakeSpeed; // 晃動速度
        /// <summary>
        /// Amplitude, in local units, of the sine offset that ShakeEffect adds to m_vTargetPos.
        /// </summary>
        public float i_Radius;  // 晃動半徑
        /// <summary>
        /// Scratch vector reused by SetEffectTranform for the star's position, then its angles,
        /// then its scale.
        /// </summary>
        Vector3 m_vSetEffectVec = Vector3.zero; // 設置特效的向量array
        Vector3 m_vRotateVec = Vector3.zero; // 旋轉的Vector
        Vector3 m_TempVec = Vector3.zero; // 暫存向量

        /// <summary>
        /// Captured from localPosition in Awake and replaceable through SetInitPos. SpinToBoom,
        /// TopPanelRaise, SetMove03 and CalculateState all measure from it.
        /// </summary>
        Vector3 m_vInitPos = Vector3.zero; // 初始位置
        /// <summary>
        /// Destination of the current phase. Each phase end writes it into localPosition, so
        /// rounding from the per-frame steps never remains, and shakes oscillate around it.
        /// </summary>
        Vector3 m_vTargetPos = Vector3.zero; // 旋轉後的位置
        /// <summary>
        /// Set by SetHeadPos. The boom sequence ends one side length below it, and a cover from
        /// m_iPosState 1 returns the cube to it.
        /// </summary>
        Vector3 m_vHeadPos = Vector3.zero; // 頭部的位置
        Vector3 DistanceVec3 = Vector3.zero;

        /// <summary>
        /// Phase angle in 0..360, shared by BoomShakeEffect and ShakeEffect. It is reset to 0 when
        /// a shake ends, so the next shake starts with no offset.
        /// </summary>
        float m_Nowdeg; // 晃動角度

        /// <summary>
        /// Distance per frame, computed by the setup methods as total distance divided by the frame
        /// count.
        /// </summary>
        float m_fMoveSpeed = 0;

        /// <summary>
        /// May be null, in which case every report is skipped.
        /// </summary>
        public m_delegate m_CallBack;

        float Magnitude = 0;

        // Use this for initialization
        void Awake()
        {
            m_Myself = transform;
            // A CubeIconMgr must sit on the same GameObject, because SetIcon and SetMat are called
            // on it without a null check.
            m_IconMgr = m_Myself.GetComponent<CubeIconMgr>();

            // The scene position at Awake becomes the default home until SetInitPos replaces it.
            m_vInitPos = m_Myself.localPosition;
        }

        // Update is called once per frame
        void Update()
        {
            // 判斷動畫狀態
            if (m_eAnimState == eAnimState.IDLE)
            {
                return;
            }

            if (m_eAnimState == eAnimState.NG_uWaitTopBoom) // 頂部格子爆炸狀態
            {
                // 讓格子爆炸並震動
                if (m_iTimer < m_iAnimTime)
                {
                    // Shakes on timer values 0 to m_iAnimTime - 1.
                    BoomShakeEffect();
                    // 第五幀開啟爆炸SpriteSheet
                    if (m_iTimer == 4)
                    {
                        // This effect is optional here, unlike in the StartBoom path.
                        if (m_BoomEffect != null)
                        {
                            m_BoomEffect.SetActive(true);
                        }
                    }
                }
                else if (m_iTimer == m_iAnimTime)
                {
                    // Runs on a single frame. The coroutine hides the effect 1.2 seconds later
                    // while the state machine moves on the next frame.
                    StartCoroutine(CloseBoomEffect());
                }
                else
                {
                    // Reached one frame after the coroutine starts.
                    m_eAnimState = eAnimState.NG_uTopBoomOverDelay;
                    m_iTimer = 0;
                    m_Nowdeg = 0.0f;
                    // 隨機出現位置
                    m_iIconPos = UnityEngine.Random.Range(1, 3);
                    m_TempVec.x = 0.0f;

                    // Keeps the current quarter turn about y while x is reset to 0.
                    m_TempVec.y = m_iRotateCount * -90;

                    m_IconMgr.SetIcon(m_iIconPos, m_iTargetIcon);
                    // 直接設定隨機5種圖
                    for (m_iSetIndex = 0; m_iSetIndex < 6; m_iSetIndex++)
                    {
                        if (m_iSetIndex != m_iIconPos)
                        {
                            m_IconMgr.SetIcon(m_iSetIndex, UnityEngine.Random.Range(0, 6));
                        }
                    }

                    m_Myself.localEulerAngles = m_TempVec;

                    // SpinToBoom set this target to m_vInitPos lowered by the side length, so the
                    // cube drops there in one jump.
                    m_Myself.localPosition = m_vTargetPos;
                    return;
                }
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.NG_uTopBoomOverDelay)
            {
                // Increments for 11 frames (timer 0 to 10) and reports on the following frame.
                if (m_iTimer > 10)
                {
                    m_eAnimState = eAnimState.IDLE;
                    m_iTimer = 0;

                    // 回報給老虎機-頂部爆炸完成
                    if (m_CallBack != null)
                    {
                        m_CallBack("NG_TopPanelBoomOver");
                    }
                }
                else
                {
                    ++m_iTimer;
                }
            }
            else if (m_eAnimState == eAnimState.NG_uTopCubeRaise) // 頂部格子歸位狀態
            {
                // 向原點移動
                if (m_iTimer < m_iAnimTime)
                {
                    // TopPanelRaise set the speed to distance / m_iAnimTime, so the cube arrives
                    // around the last frame. MoveTowards clamps the final step so it does not
                    // overshoot.
                    m_Myself.localPosition = MoveTowards(m_Myself.localPosition, m_vTargetPos, m_fMoveSpeed);
                }
                else
                {
                    m_Myself.localPosition = m_vTargetPos;
                    m_iTimer = 0;
                    m_eAnimState = eAnimState.IDLE;

                    // 回報給老虎機-頂部格子移動完成
                    if (m_CallBack != null)
                    {
                        m_CallBack("NG_TopPanelRaiseOver");
                    }
                    return;
                }
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.NG_uCubeSLot_State01) // 老虎機反覆上下轉動狀態01
            {
                // X軸前轉
                if (m_iTimer < 5)
                {
                    // Five frames of +4 tilt x forward to 20 degrees before the reverse spin
                    // starts.
                    m_vRotateVec.x += 4.0f;
                    m_Myself.localEulerAngles = m_vRotateVec;
                }
                else
                {
                    m_vRotateVec.x = 20.0f;
                    m_Myself.localEulerAngles = m_vRotateVec;

                    m_vRotateVec.y = m_iRotateCount * -90;
                    // Frames needed to spin from 20 back to the face angle. For example,
                    // m_iIconPos 2 at speed 10 gives (180 + 20) / 10 = 20 frames, ending at 20 -
                    // 200 = -180. The speed is truncated to int and the division is an integer
                    // division.
                    m_iAnimTime = (((4 - m_iIconPos) * 90) + 20) / (int)m_fRotateSpeed;

                    m_iTimer = 0;
                    m_eAnimState = eAnimState.NG_uCubeSLot_State02;
                    return;
                }
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.NG_uCubeSLot_State02) // 老虎機停止轉動狀態02
            {
                // 頭部停在應該的位置
                if (m_iTimer < m_iAnimTime)
                {
                    m_vRotateVec.x -= m_fRotateSpeed;
                    m_Myself.localEulerAngles = m_vRotateVec;
                }
                else
                {
                    // The snap removes any angle left over from the truncated frame count.
                    m_vRotateVec.x = (float)(4 - m_iIconPos) * -90;
                    m_Myself.localEulerAngles = m_vRotateVec;

                    m_iTimer = 0;
                    m_eAnimState = eAnimState.IDLE;

                    // 回報給老虎機-老虎機停止動畫完成
                    if (m_CallBack != null)
                    {
                        m_CallBack("NG_CubeSlotOver");
                    }
                    return;
                }
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.NG_uCubeBoom_State01) // 格子爆炸狀態01
            {
                // 延遲五幀啟動
                if (m_iTimer == 5)
                {
                    // Material 2 marks the center face during the shake. State03 restores material
                    // 1.
                    ChangeTargetMat(2);
                    m_Frame.SetActive(true);
                    m_eAnimState = eAnimState.NG_uCubeBoom_State02;
                    m_iTimer = 0;
                }
                else
                {
                    ++m_iTimer;
                }
            }
            else if (m_eAnimState == eAnimState.NG_uCubeBoom_State02) // 格子爆炸狀態02
            {
                // 讓格子爆炸並震動
                if (m_iTimer < m_iAnimTime)
                {
                    // Shakes for m_iAnimTime frames after the five-frame delay.
                    BoomShakeEffect();
                }
                else
                {
                    m_eAnimState = eAnimState.NG_uCubeBoom_State03;
                    m_iTimer = 0;
                    m_Nowdeg = 0;

                    m_Frame.SetActive(false);
                    m_BoomEffect.SetActive(true);
                    // The boom effect stays visible for about 1.2 seconds, independent of the
                    // states that follow.
                    StartCoroutine(CloseBoomEffect());

                    // 直接轉到正確角度
                    m_TempVec.x = (float)(4 - m_iIconPos) * -90;

                    m_TempVec.y = m_iRotateCount * -90;

                    // Snaps to the icon face angle and to m_vTargetPos, which StartBoom set one
                    // side length below m_vHeadPos.
                    m_Myself.localEulerAngles = m_TempVec;
                    m_Myself.localPosition = m_vTargetPos;

                    // 設定中心Icon
                    m_IconMgr.SetIcon(m_iIconPos, m_iNextIcon);
                    // Keeps TargetIcon in step with the icon now shown on face m_iIconPos.
                    TargetIcon = m_iNextIcon;

                    // 送給老虎機觸發特效
                    if (m_CallBack != null)
                    {
                        m_CallBack("NG_CubeBoomEffectPlay");
                    }
                    return;
                }
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.NG_uCubeBoom_State03) // 格子爆炸狀態03
            {
                // 延遲五幀啟動
                if (m_iTimer == 5)
                {
                    // 顏色換回原來的
                    ChangeTargetMat(1);

                    // Follows the five-frame restore delay.
                    m_eAnimState = eAnimState.NG_uCubeBoom_State04;
                    m_iTimer = 0;
                }
                else
                {
                    ++m_iTimer;
                }
            }
            else if (m_eAnimState == eAnimState.NG_uCubeBoom_State04) // 格子爆炸狀態04
            {
                // 延遲爆炸幀數
                if (m_iTimer > 15)
                {
                    // Reached after 16 counting frames. It ends the whole boom round that
                    // StartBoom began.
                    m_eAnimState = eAnimState.IDLE;
                    m_iTimer = 0;
                    // 送給老虎機觸發下個流程 - 告知爆炸狀態結束,一回合結束
                    if (m_CallBack != null)
                    {
                        m_CallBack("NG_CubeBoomRoundOver");
                    }
                }
                else
                {
                    ++m_iTimer;
                }
            }
            else if (m_eAnimState == eAnimState.NG_uCubeCover_State01) // 下蓋直線移動時間
            {
                // 格子直線向X移動
                if (m_iTimer < m_iAnimTime)
                {
                    // 移動到正確位置
                    // 是否為中心，不是則移動到原點
                    if (m_iPosState != 0 && m_fMoveSpeed != 0)
                    {
                        // A cube at rest (m_iPosState 0) or with zero speed stays put and only
                        // counts frames.
                        m_Myself.localPosition = MoveTowards(m_Myself.localPosition, m_vTargetPos, m_fMoveSpeed);
                    }
                }
                else
                {
                    // The snap also finishes moves that did not quite arrive within the truncated
                    // frame count.
                    m_Myself.localPosition = m_vTargetPos;
                    m_iTimer = 0;
                    // Only a cube that actually moved goes on to shake. A resting cube reports at
                    // once.
                    if (m_iPosState != 0 && m_fMoveSpeed > 0.0f)
                    {
                        // The shake lasts one full cycle, as computed from m_fShakeSpeed.
                        m_eAnimState = eAnimState.NG_uCubeCover_State02;
                        // 晃動動畫 一個循環360度
                        m_iAnimTime = (int)(360.0f / m_fShakeSpeed);
                    }
                    else
                    {
                        m_eAnimState = eAnimState.IDLE;

                        // 回報給老虎機-格子單一移動結束
                        if (m_CallBack != null)
                        {
                            m_CallBack("NG_CubeThisMoveOver");
                        }
                    }
                    return;
                }
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.NG_uCubeCover_State02) // 下蓋晃動時間
            {
                // 格子晃動
                if (m_iTimer < m_iAnimTime)
                {
                    // Mode 1 chooses the shake axis from m_iDirectionState and m_iPosState.
                    ShakeEffect(1, m_iDirectionState);
                }
                else
                {
                    m_Nowdeg = 0;
                    m_Myself.localPosition = m_vTargetPos;
                    // 判斷最後狀態
                    if (m_iPosState == 1)
                    {
                        // A cube that came back from m_vHeadPos is now treated as stepping back
                        // toward home.
                        m_iPosState = 2;
                    }
                    else if (m_iPosState == 2)
                    {
                        // Unity's Vector3 == compares approximately, so a cube that has stepped
                        // back onto m_vInitPos counts as home.
                        if (m_Myself.localPosition == m_vInitPos)
                        {
                            m_iPosState = 0;
                        }
                    }
                    m_iTimer = 0;
                    m_eAnimState = eAnimState.IDLE;

                    // 回報給老虎機-格子單一移動結束
                    if (m_CallBack != null)
                    {
                        m_CallBack("NG_CubeThisMoveOver");
                    }
                    return;
                }
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.NG_uCubeInSideAnim_State01) // 側方格子移動轉動狀態
            {
                // 向X軸移動同時轉90度
                if (m_iTimer < m_iAnimTime)
                {
                    // Moves and turns together. Each frame y drops by m_fRotateSpeed = 90 /
                    // _MoveTime, about 90 degrees over the phase.
                    m_Myself.localPosition = MoveTowards(m_Myself.localPosition, m_vTargetPos, m_fMoveSpeed);
                    m_vRotateVec.y -= m_fRotateSpeed;
                    m_Myself.localEulerAngles = m_vRotateVec;
                }
                else
                {
                    m_Myself.localPosition = m_vTargetPos;
                    // Snaps to the new quarter turn. When the count wraps from 3 to 0, y jumps
                    // from about -360 to 0, which is the same orientation.
                    m_vRotateVec.y = m_iRotateCount * -90;
                    m_Myself.localEulerAngles = m_vRotateVec;

                    m_iTimer = 0;
                    // Chains straight into a one-cycle shake on y.
                    m_eAnimState = eAnimState.NG_uCubeInSideAnim_State02;

                    // 晃動動畫 一個循環360度
                    m_iAnimTime = (int)(360.0f / m_fShakeSpeed);
                    return;
                }
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.NG_uCubeInSideAnim_State02) // 側方格子晃動狀態
            {
                // 格子晃動
                if (m_iTimer < m_iAnimTime)
                {
                    ShakeEffect(2, m_iDirectionState);
                }
                else
                {
                    m_Nowdeg = 0;
                    m_Myself.localPosition = m_vTargetPos;
                    m_iTimer = 0;
                    m_eAnimState = eAnimState.IDLE;

                    // 回報給老虎機-格子晃動結束
                    if (m_CallBack != null)
                    {
                        m_CallBack("NG_CubeOutwardOver");
                    }
                    return;
                }
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.NG_uCubeInSideAnim_State03) // 側方格子控制台轉動狀態
            {
                // 等待轉動結束
                if (m_iTimer < m_iAnimTime)
                {
                }
                else
                {
                    m_iTimer = 0;
                    m_eAnimState = eAnimState.IDLE;

                    // 回報給老虎機-格子移動結束
                    if (m_CallBack != null)
                    {
                        m_CallBack("NG_CubeCounterclockwiseOver");
                    }
                    return;
                }
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.NG_uCubeInSideAnim_State04) // 側方格子往外移動狀態
            {
                // 向初始位置移動
                if (m_iTimer < m_iAnimTime)
                {
                    // SetMove03 aimed this at m_vInitPos, with speed taken from the distance at
                    // the moment of the call.
                    m_Myself.localPosition = MoveTowards(m_Myself.localPosition, m_vTargetPos, m_fMoveSpeed);
                }
                else
                {
                    m_Myself.localPosition = m_vTargetPos;
                    m_iTimer = 0;
                    // After returning home, the cube shakes on y for one cycle before reporting.
                    m_eAnimState = eAnimState.NG_uCubeInSideAnim_State05;

                    // 晃動動畫 一個循環360度
                    m_iAnimTime = (int)(360.0f / m_fShakeSpeed);
                    return;
                }
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.NG_uCubeInSideAnim_State05) // 側方格子晃動狀態
            {
                // 格子晃動
                if (m_iTimer < m_iAnimTime)
                {
                    ShakeEffect(2, m_iDirectionState);
                }
                else
                {
                    m_Nowdeg = 0;
                    m_Myself.localPosition = m_vTargetPos;
                    m_iTimer = 0;
                    m_eAnimState = eAnimState.IDLE;

                    // 回報給老虎機-格子晃動結束
                    if (m_CallBack != null)
                    {
                        m_CallBack("NG_CubeInwardOver");
                    }
                    return;
                }
                ++m_iTimer;
            }
            else if (m_eAnimState == eAnimState.NG_uCubeStartIntoBonus01) // 進入bonus動畫(爆炸全白並旋轉)
            {
                // Reports after 60 frames. The star spawned by ShowBonusIcon remains until State02
                // finishes.
                if (m_iTimer == 60)
                {
                    // 回報給老虎機，播放中間LOGO動畫
                    if (m_CallBack != null)
                    {
                        m_CallBack("NG_ReadyPlayBonusLOGOAnim");
                    }
                    m_iTimer = 0;
                    m_eAnimState = eAnimState.IDLE;
                }
                else
                {
                    ++m_iTimer;
                }
            }
            else if (m_eAnimState == eAnimState.NG_uCubeStartIntoBonus02) // 進入bonus動畫(星星出現)
            {
                // Reports at frame 20 and keeps counting, so the star disappears 20 frames later.
                if (m_iTimer == 20)
                {
                    // 回報給老虎機，播放右上角獎項移動動畫
                    if (m_CallBack != null)
                    {
                        m_CallBack("NG_ReadyPlayIntoBonusAnim");
                    }
                    ++m_iTimer;
                }
                else if (m_iTimer == 40)
                {
                    m_iTimer = 0;
                    m_eAnimState = eAnimState.IDLE;
                    // Removes the star created by ShowBonusIcon, 40 frames after
                    // ShowBonusIconState02.
                    Destroy(m_Star);
                }
                else
                {
                    ++m_iTimer;
                }
            }
        } // Update End

        // 中心 Icon
        public int TargetIcon
        {
            get { return m_iTargetIcon; }
            set { m_iTargetIcon = value; }
        } // TargetIcon End

        public void SetNextIcon(int _NextIcon)
        {
            // Only stored here. The icon appears when the boom sequence reaches the end of
            // State02.
            m_iNextIcon = _NextIcon;
        }

        // 改變中心Icon顏色
        void ChangeTargetMat(int _MatNum)
        {
            // Changes the material on the current center face only.
            m_IconMgr.SetMat(m_iIconPos, _MatNum);
        } // ChangeTargetMat End

        // 開始旋轉
        public void StartRotate(float _RotateTime)
        {
            // The argument is used as degrees per frame: State02 subtracts it each frame and
            // divides the spin span by it.
            m_eAnimState = eAnimState.NG_uCubeSLot_State01;
            m_vRotateVec = Vector3.zero;
            m_vRotateVec.x = 0.0f;

            // Holds y at the current quarter turn, so the spin happens only about x.
            m_vRotateVec.y = (float)m_iRotateCount * -90;
            m_fRotateSpeed = _RotateTime;
        } // StartRotate End

        // 開啟土蓋動畫 - 移動
        public void SetMove01(int _CubeNum, float _SideInterval, float _MoveTime)
        {
            // Only directions 51 to 54 get a new target. For any other value the target stays at
            // the current position, so the cube turns in place.
            m_eAnimState = eAnimState.NG_uCubeInSideAnim_State01;
            m_vTargetPos = m_Myself.localPosition;
            // 格子往原點移動 - 直向移動
            if (m_iDirectionState == 51)
            {
                // The spacing is s = 0.1 + _SideInterval. For 51 with s = 0.12 and _CubeNum 3, the
                // target is (-0.12, 0, -0.24).
                m_vTargetPos.x = -(0.1f + _SideInterval);
                m_vTargetPos.y = 0.0f;
                m_vTargetPos.z = (0.1f + _SideInterval) * (1 - _CubeNum);
            }
            else if (m_iDirectionState == 52)
            {
                m_vTargetPos.x = (0.1f + _SideInterval) * (_CubeNum - 1);
                m_vTargetPos.y = 0.0f;
                m_vTargetPos.z = -(0.1f + _SideInterval);
            }
            else if (m_iDirectionState == 53)
            {
                m_vTargetPos.x = 0.1f + _SideInterval;
                m_vTargetPos.y = 0.0f;
                m_vTargetPos.z = (0.1f + _SideInterval) * (_CubeNum - 1);
            }
            else if (m_iDirectionState == 54)
            {
                m_vTargetPos.x = (0.1f + _SideInterval) * (1 - _CubeNum);
                m_vTargetPos.y = 0.0f;
                m_vTargetPos.z = 0.1f + _SideInterval;
            }

            // 設置動畫時間
            m_iAnimTime = (int)_MoveTime;

            // 設置旋轉角度
            m_vRotateVec = Vector3.zero;
            // Keeps the center icon facing forward while the cube turns about y.
            m_vRotateVec.x = (float)(4 - m_iIconPos) * -90;

            // y starts at the quarter turn from before the count advances, so the phase turns
            // exactly -90 in total.
            m_vRotateVec.y = (float)m_iRotateCount * -90;

            ++m_iRotateCount;
            if (m_iRotateCount == 4)
            {
                // Wraps the count from 4 back to 0.
                m_iRotateCount -= 4;
            }

            // For example, _MoveTime 30 gives 3 degrees per frame. Move speed is distance /
            // _MoveTime, and any fraction dropped from m_iAnimTime is covered by the final snap.
            m_fRotateSpeed = 90.0f / _MoveTime;

            // 設置移動速度 = 總移動量 / 動畫時間
            m_fMoveSpeed = Vector3.Distance(m_Myself.localPosition, m_vTargetPos) / _MoveTime;
        } // SetMove01 End

        // 開啟土蓋動畫 - 旋轉
        public void SetMove02(float _RotateTime)
        {
            // A pure wait: the next report comes after (int)_RotateTime frames, with no transform
            // change.
            m_eAnimState = eAnimState.NG_uCubeInSideAnim_State03;
            m_iAnimTime = (int)_RotateTime;
        } // SetMove02 End

        // 開啟土蓋動畫 - 移動
        public void SetMove03(float _MoveTime)
        {
            m_eAnimState = eAnimState.NG_uCubeInSideAnim_State04;
            // Returns to m_vInitPos. For example, with _MoveTime 10.5 the cube runs 10 frames at
            // distance / 10.5 each, and the snap covers the rest.
            m_vTargetPos = m_vInitPos;
            m_iAnimTime = (int)_MoveTime;
            m_fMoveSpeed = Vector3.Distance(m_Myself.localPosition, m_vTargetPos) / _MoveTime;

        } // SetMove03 End

        // 爆炸時的晃動Effect
        void BoomShakeEffect()
        {
            // 不停加速，到達120時固定
            if (m_fBoomShakeSpeed < 120)
            {
                // Steps 30, 60, 90, 120. After that the else branch keeps the speed at 120.
                m_fBoomShakeSpeed += 30;
            }
            else
            {
                m_fBoomShakeSpeed = 120;
            }

            m_Nowdeg += m_fBoomShakeSpeed;
            if (m_Nowdeg >= 360)
            {
                m_Nowdeg -= 360;
            }
            // Sine on x and cosine on y trace a one-degree circle around the face angle, which
            // gives the wobble.
            m_TempVec.x = (float)(4 - m_iIconPos) * -90 + 1.0f * Mathf.Sin(m_Nowdeg * Mathf.Deg2Rad);

            m_TempVec.y = (float)m_iRotateCount * -90 + 1.0f * Mathf.Cos(m_Nowdeg * Mathf.Deg2Rad);
            m_Myself.localEulerAngles = m_TempVec;
        } // BoomShakeEffect End

        // 開始爆炸格子
        public void StartBoom(float _SideLength, int _AnimTime, GameObject _Boom, GameObject _Frame)
        {
            // 從盤面外爆炸後出現對應Icon
            // 設置reset時的位置在框外
            m_eAnimState = eAnimState.NG_uCubeBoom_State01;
            // 設置位置狀態 = 移動到中心
            m_iPosState = 1;
            // State02 shakes for this many frames after the five-frame delay.
            m_iAnimTime = _AnimTime;
            m_fBoomShakeSpeed = 0.0f;

            // 設置爆炸特效跟高亮邊框
            m_BoomEffect = _Boom;
            m_Frame = _Frame;

            // 頭部位置以-y方向射出
            m_vTargetPos = m_vHeadPos;
            // The boom ends with the cube one side length below m_vHeadPos.
            m_vTargetPos.y = m_vHeadPos.y - _SideLength;
        } // StartBoom End

        // 頂部爆炸格子
        public void SpinToBoom(float _SideLength, int _AnimTime, GameObject _Boom, int _Icon)
        {
            // Starts shaking at once, without the highlight delay used by StartBoom.
            m_eAnimState = eAnimState.NG_uWaitTopBoom; // 直接爆炸
            m_iAnimTime = _AnimTime;
            m_fBoomShakeSpeed = 0.0f;

            // 以初始位置為目標位置來計算距離
            m_vTargetPos = m_vInitPos;

            // 設置爆炸特效
            m_BoomEffect = _Boom;
            // 頭部位置以-y方向射出
            m_vTargetPos.y = m_vInitPos.y - _SideLength;

            // Placed on a random face 1 or 2 when the shake ends.
            TargetIcon = _Icon;
        } // SpinToBoom End

        public void TopPanelRaise(int _AnimTime, int _Icon = 0)
        {
            m_eAnimState = eAnimState.NG_uTopCubeRaise;
            m_iAnimTime = _AnimTime;
            m_vTargetPos = m_vInitPos;
            // Distance over an int frame count. A target that is already reached gives speed 0 and
            // the cube only waits.
            m_fMoveSpeed = Vector3.Distance(m_Myself.localPosition, m_vTargetPos) / m_iAnimTime;
        } // TopPanelRaise End

        // 格子罩上封面
        public void StartCoverCube(float _MoveTime)
        {
            m_eAnimState = eAnimState.NG_uCubeCover_State01;
            // m_iAnimTime is set before the position-state branch, which may shorten it.
            m_iAnimTime = (int)_MoveTime;

            // 格子往下降，結束後震動
            // 目前位置在頂部 位置狀態： 1 => 0
            if (m_iPosState == 1)
            {
                m_vTargetPos = m_vHeadPos;
                // A cover from the head position takes 80 percent of the time. For example, 20
                // gives 16 frames.
                m_iAnimTime = (int)(_MoveTime * 0.8f);
            }
            // 位置狀態： 2 => 0
            else if (m_iPosState == 2)
            {
                // Steps one 0.1 unit toward home along the cube's direction.
                CalculateState();
            }
            else if (m_iPosState == 0)
            {
                // Speed becomes 0, so State01 neither moves nor shakes and reports directly.
                m_vTargetPos = m_Myself.localPosition;
            }

            // Shared by all three cases, and read by State01 to decide whether to move.
            m_fMoveSpeed = Vector3.Distance(m_Myself.localPosition, m_vTargetPos) / m_iAnimTime;
        } // StartCoverCube End

        // 播放BonusLOGO
        public void ShowBonusIcon()
        {
            // Reports NG_ReadyPlayBonusLOGOAnim after 60 frames.
            m_eAnimState = eAnimState.NG_uCubeStartIntoBonus01;

            // 生成星星
            m_Star = Instantiate(StarPrefab, Vector3.zero, Quaternion.identity);
            // Shares the cube's parent, so the star's local position is in the same space as
            // m_vTargetPos.
            m_Star.transform.parent = transform.parent;
            // 設置星星的實體
            SetEffectTranform("Star");
            m_Star.SetActive(true);
        } // ShowBonusIcon End

        // 播放BonusLOGO階層2
        public void ShowBonusIconState02()
        {
            m_eAnimState = eAnimState.NG_uCubeStartIntoBonus02;
        }

        void CalculateState()
        {
            // If the cube is already within 0.001 of m_vInitPos, this target makes the cover move
            // zero.
            m_vTargetPos = m_Myself.localPosition;

            float _Distance = 0.0f;
            _Distance = Vector3.Distance(m_Myself.localPosition, m_vInitPos);
            // 判斷是否已經最初始位置 誤差值0.001
            if (_Distance > 0.001f)
            {
                // 判斷移動方向
                if (m_iDirectionState == 1)
                {
                    // One cover advances the cube by a single 0.1 step, so several covers are
                    // needed to come back from far out.
                    m_vTargetPos.z += 0.1f;
                }
                else if (m_iDirectionState == 2)
                {
                    m_vTargetPos.x -= 0.1f;
                }
                else if (m_iDirectionState == 3)
                {
                    m_vTargetPos.z -= 0.1f;
                }
                else if (m_iDirectionState == 4)
                {
                    m_vTargetPos.x += 0.1f;
                }
            }
        } // CalculateState End

        // 晃動
        void ShakeEffect(int _State, int _direction)
        {
            // Wraps at 360, so the sine stays continuous across frames.
            m_Nowdeg += m_fShakeSpeed;
            if (m_Nowdeg >= 360)
            {
                m_Nowdeg -= 360;
            }
            // Offsets are added to a copy of the target, so shakes never accumulate drift.
            m_TempVec = m_vTargetPos;
            if (_State == 1)
            {
                // 判斷方向
                // 軟體bug 先用此方法
                if (_direction >= 5 || m_iPosState == 1)
                {
                    // The head position, and groups 5 and above, bounce vertically.
                    m_TempVec.y += i_Radius * Mathf.Sin(m_Nowdeg * Mathf.Deg2Rad);
                }
                else
                {
                    // 上右
                    if (_direction == 1)
                    {
                        // Directions 1 to 4 bounce along the same axis that CalculateState steps
                        // on.
                        m_TempVec.z += i_Radius * Mathf.Sin(m_Nowdeg * Mathf.Deg2Rad);
                    }
                    else if (_direction == 2)
                    {
                        m_TempVec.x -= i_Radius * Mathf.Sin(m_Nowdeg * Mathf.Deg2Rad);
                    }
                    else if (_direction == 3)
                    {
                        m_TempVec.z -= i_Radius * Mathf.Sin(m_Nowdeg * Mathf.Deg2Rad);
                    }
                    else if (_direction == 4)
                    {
                        m_TempVec.x += i_Radius * Mathf.Sin(m_Nowdeg * Mathf.Deg2Rad);
                    }
                }

                m_Myself.localPosition = m_TempVec;
            }
            else if (_State == 2)
            {
                // Mode 2, used by the side moves, always bounces on y.
                m_TempVec.y += i_Radius * Mathf.Sin(m_Nowdeg * Mathf.Deg2Rad);
                m_Myself.localPosition = m_TempVec;
            }
        } // ShakeEffect End

        // 設置Icon
        public void SetShowIcon(int _IconNum)
        {
            // Writes only the current center face.
            m_IconMgr.SetIcon(m_iIconPos, _IconNum);
        } // SetShowIcon End

        // 設置位置狀態：Default = 0, Move = 1, Shake = 2
        public void SetPosState(int _PosState)
        {
            // Overrides the value that the cover shakes and StartBoom maintain.
            m_iPosState = _PosState;
        } // SetPosState End

        public void SetHeadPos(Vector3 _Pos, int _GroupNum, int _CubeID)
        {
            // This value feeds ShakeEffect, CalculateState and SetMove01 alike.
            m_iDirectionState = _GroupNum;

            // reset時格子在初始位置
            if (_GroupNum >= 5)
            {
                // Copies the current m_vInitPos, so a later SetInitPos does not move this head
                // position.
                m_vHeadPos = m_vInitPos;
            }
            else
            {// reset時格子在盤面外
                m_vHeadPos = _Pos;
            }
        } // SetHeadPos End

        public void SetInitPos(Vector3 _vec)
        {
            // Also the target of SetMove03, TopPanelRaise and SpinToBoom.
            m_vInitPos = _vec;
        } // SetInitPos End

        public Vector3 GetInitPos()
        {
            return m_vInitPos;
        } // GetInitPos End


        void SetEffectTranform(string _kinds)
        {
            // Only "Star" is handled. Any other name changes nothing.
            if (_kinds == "Star")
            {
                // 設置位置
                m_vSetEffectVec = m_vTargetPos;
                // Fixed height, with a 0.006 offset along the side that the current quarter turn
                // faces.
                m_vSetEffectVec.y = 0.051f;
                if (m_iRotateCount == 0)
                {
                    m_vSetEffectVec.z += 0.006f;
                }
                else if (m_iRotateCount == 1)
                {
                    m_vSetEffectVec.x -= 0.006f;
                }
                else if (m_iRotateCount == 2)
                {
                    m_vSetEffectVec.z -= 0.006f;
                }
                else if (m_iRotateCount == 3)
                {
                    m_vSetEffectVec.x += 0.006f;
                }
                m_Star.transform.localPosition = m_vSetEffectVec;

                // 設置角度
                m_vSetEffectVec.x = -90.0f;
                // Lies flat via x = -90 and follows the cube's quarter turn about y.
                m_vSetEffectVec.y = m_iRotateCount * -90;
                m_vSetEffectVec.z = 0.0f;
                m_Star.transform.localEulerAngles = m_vSetEffectVec;

                // 設置大小
                m_vSetEffectVec.x = 0.065f;
                m_vSetEffectVec.y = 0.065f;
                m_vSetEffectVec.z = 0.013f;
                // Fixed size, independent of the prefab's own scale.
                m_Star.transform.localScale = m_vSetEffectVec;
            }
        } // SetEffectTranform End

        // 關閉爆炸Effect
        IEnumerator CloseBoomEffect()
        {
            // WaitForSeconds uses scaled time. The effect is hidden even if a new phase has
            // started.
            yield return new WaitForSeconds(1.2f);

            // 關閉爆炸Effect
            m_BoomEffect.SetActive(false);
        } // CloseBoomEffect End

        // 移動函數
        public Vector3 MoveTowards(Vector3 current,
            Vector3 target,
            float maxDistanceDelta)
        {
            // Same result as Unity's Vector3.MoveTowards. With distance 0.3 and step 0.1, the cube
            // moves 0.1 along the direction.
            DistanceVec3 = target - current;
            Magnitude = DistanceVec3.magnitude;

            // Returns target when the step would reach or pass it. The zero check avoids dividing
            // by Magnitude when the cube is already there.
            if (Magnitude <= maxDistanceDelta || Magnitude == 0)
            {
                return target;
            }

            return current + DistanceVec3 / Magnitude * maxDistanceDelta;
        } // Vector3 MoveTowards End
    } // class CubeUnit End
} // namespace Game22 End
