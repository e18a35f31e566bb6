/*
 * Shows queued game-unlock notices in a small set of animated tip slots that can stack. The static
 * AddNewGameTip queues a name without duplicates and loads the panel once. The loaded instance's
 * Update hands queued names to Idle slots, and each slot moves from Idle to Play or Prepare, then
 * to UpPlay or Disappear, then back to Idle through Update, OnMidCheck and OnAniFinish. A slot's
 * m_iCheckIndex names the slot it waits on or releases, so a waiting tip sits in Prepare until the
 * one ahead slides up or finishes. When every slot is Idle and the queue is empty the panel
 * destroys itself, and OnDestroy resets the static state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;
public class UIUnlockedGameTip : MonoBehaviour
{
    /// <summary>
    /// Per-slot state. Because it is a struct in an array, every change is made on a copy and
    /// written back with m_Tips[i] = tmpInfo.
    /// </summary>
    [Serializable]
    public struct SUnlockedTipInfo
    {
        [HideInInspector]
        public float m_fTick;
        [HideInInspector]
        public ePlayMode m_PlayMode;
        /// <summary>
        /// Index of another slot in m_Tips that this slot checks or hands off to.
        /// </summary>
        public int m_iCheckIndex;
        public UILabel m_txtGameName;
        public Animator m_Animator;
        public Transform m_Trans;
    }

    public enum ePlayMode
    {
        Idle,
        Prepare,
        Play,
        UpPlay,
        Disappear,
    }

    public SUnlockedTipInfo[] m_Tips;
    /// <summary>
    /// Number of Update frames spent sliding up in UpPlay, since m_fTick grows by one per frame
    /// there.
    /// </summary>
    int m_UpPlayTime = 10;
    Vector2 m_v2OriginPos = Vector2.zero;
    Vector2 m_v2UpPos = new Vector2(0, 70);

    /// <summary>
    /// Static so AddNewGameTip works before any panel exists; m_bLoading blocks a second load while
    /// one is pending.
    /// </summary>
    static bool m_bLoading = false;
    static Queue<string> m_queTips = new Queue<string>();
    static UIUnlockedGameTip mInstance = null;


    private void Awake()
    {
        for ( int i = 0; i < m_Tips.Length; ++i )
        {
            // Registers OnMidCheck at a point inside Ani_LevelUP and OnAniFinish on leaving it.
            // The same handlers serve all slots and scan the whole array.
            Utility.StateMachineListener.Get(m_Tips[i].m_Animator).OnUpdate("Base Layer", "Ani_LevelUP", 1.6f/2.8f, OnMidCheck);
            Utility.StateMachineListener.Get(m_Tips[i].m_Animator).Add(Utility.StateMachineEvent.OnExit, "Base Layer", "Ani_LevelUP", OnAniFinish);
            m_Tips[i].m_PlayMode = ePlayMode.Idle;
            m_Tips[i].m_Trans.gameObject.SetActive(false);
        }
    }

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (m_queTips.Count > 0)
        {
            for (int i = 0; i < m_Tips.Length; ++i)
            {
                var tmpInfo = m_Tips[i];
                if (tmpInfo.m_PlayMode == ePlayMode.Idle)
                {
                    tmpInfo.m_txtGameName.text = m_queTips.Dequeue();
                    // If the checked slot is free the new tip plays at once; otherwise it waits in
                    // Prepare until that slot releases it.
                    if (m_Tips[tmpInfo.m_iCheckIndex].m_PlayMode == ePlayMode.Idle)
                    {
                        tmpInfo.m_PlayMode = ePlayMode.Play;
                    }
                    else
                    {
                        tmpInfo.m_PlayMode = ePlayMode.Prepare;
                    }
                    m_Tips[i] = tmpInfo;

                    // Stops filling slots once the queue is empty, so Dequeue is never called on
                    // an empty queue.
                    if (m_queTips.Count == 0)
                        break;
                }
            }
        }

        for (int i = 0; i < m_Tips.Length; ++i)
        {
            var tmpInfo = m_Tips[i];
            switch (tmpInfo.m_PlayMode)
            {
                case ePlayMode.Play:
                    // A tick of 0 marks the first Play frame: the slot is reset to its origin and
                    // shown once. The tick then stays at 1 until OnMidCheck resets it.
                    if (tmpInfo.m_fTick == 0)
                    {
                        tmpInfo.m_Trans.localPosition = m_v2OriginPos;
                        tmpInfo.m_Trans.gameObject.SetActive(true);
                        ++tmpInfo.m_fTick;
                    }
                    break;
                case ePlayMode.UpPlay:
                    // Example: at tick 5 of 10 the slot is halfway up, at y = 35. At tick 10 it
                    // sits at m_v2UpPos, lets its Prepare slot play, and turns to Disappear.
                    if (tmpInfo.m_fTick >= m_UpPlayTime)
                    {
                        if (m_Tips[tmpInfo.m_iCheckIndex].m_PlayMode == ePlayMode.Prepare)
                        {
                            m_Tips[tmpInfo.m_iCheckIndex].m_PlayMode = ePlayMode.Play;
                        }
                        tmpInfo.m_Trans.localPosition = m_v2UpPos;
                        tmpInfo.m_PlayMode = ePlayMode.Disappear;
                    }
                    else
                    {
                        tmpInfo.m_Trans.localPosition = Vector2.Lerp(m_v2OriginPos, m_v2UpPos, tmpInfo.m_fTick / m_UpPlayTime);
                    }
                    ++tmpInfo.m_fTick;
                    break;
            }
            m_Tips[i] = tmpInfo;
        }
	}

    public static void AddNewGameTip(string sGameName)
    {
        // A name already waiting in the queue is dropped; a name that was already dequeued can be
        // queued again.
        if ( m_queTips.Contains(sGameName) == false )
            m_queTips.Enqueue(sGameName);
        // Only the first call made while no panel exists starts a load; later calls just enqueue,
        // and Update picks those names up once the panel exists.
        if (m_bLoading == false && mInstance == null)
        {
            m_bLoading = true;
            Public.BundleLoader.Create("UnlockedGameTipPanel", OnUnlockedGameTipLoaded, false, false);
        }
    }

    void OnMidCheck()
    {
        for (int i = 0; i < m_Tips.Length; ++i)
        {
            var Tip = m_Tips[i];
            if (Tip.m_PlayMode == ePlayMode.Play)
            {
                // A slot whose checked slot is waiting slides up to make room; otherwise it just
                // disappears.
                if (m_Tips[Tip.m_iCheckIndex].m_PlayMode == ePlayMode.Prepare)
                {
                    Tip.m_PlayMode = ePlayMode.UpPlay;
                }
                else
                {
                    Tip.m_PlayMode = ePlayMode.Disappear;
                }
                Tip.m_fTick = 0;
            }
            m_Tips[i] = Tip;
        }
    }
    void OnAniFinish()
    {
        bool Alliddle = true;
        for (int i = 0; i < m_Tips.Length; ++i)
        {
            var Tip = m_Tips[i];
            if (Tip.m_PlayMode == ePlayMode.Disappear)
            {
                // Finishing also releases any slot still waiting on this one.
                if (m_Tips[Tip.m_iCheckIndex].m_PlayMode == ePlayMode.Prepare)
                {
                    m_Tips[Tip.m_iCheckIndex].m_PlayMode = ePlayMode.Play;
                }
                Tip.m_PlayMode = ePlayMode.Idle;
                Tip.m_Trans.gameObject.SetActive(false);
                Tip.m_fTick = 0;
            }
            // Alliddle stays true only if no slot is still mid-cycle after this pass.
            if (Tip.m_PlayMode != ePlayMode.Idle)
                Alliddle = false;
            m_Tips[i] = Tip;
        }
        if (Alliddle)
        {
            if (m_queTips.Count == 0)
            {
                // Destroying the panel runs OnDestroy, which clears mInstance so the next
                // AddNewGameTip loads a fresh panel.
                Destroy(gameObject);
            }
        }
    }
    static void OnUnlockedGameTipLoaded(GameObject go)
    {
        // Cleared first so a failed or discarded load does not block later loads.
        m_bLoading = false;
        if (null == go)
        {
            return;
        }
        // Each early return leaves mInstance null and the loaded object unparented.
        if (XMain.isDestroy)
        {
            return;
        }
        if (XMain.instance.lobby == null)
        {
            return;
        }
        if (XMain.instance.lobby.functionPanel == null)
        {
            return;
        }
        go.transform.parent = XMain.instance.lobby.functionPanel.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        mInstance = go.GetComponent<UIUnlockedGameTip>();
    }
    void OnDestroy()
    {
        mInstance = null;
        // Clearing the queue drops any tips not yet shown.
        m_queTips.Clear();
    }
}
