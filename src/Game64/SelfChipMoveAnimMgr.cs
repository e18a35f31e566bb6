/*
 * Runs pooled chip flight animations for bets, bet returns and win payouts. Show splits an amount
 * into chips of the game's configured values, then hands each flight to showAndFly for plain chips
 * or showRotateAndFly for spinning chips. Each helper takes an object from its own pool or makes a
 * new one, and tracks it in an active list. recovery and recoveryRotate put objects back in the
 * pool and remove them from the list. Start must run before Show, because it allocates the
 * per-value count array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game64
{
public class SelfChipMoveAnimMgr : MonoBehaviour
{
    public enum ChipAnimType
    {
        eBet_Single = 0,                //单个下注飞行动画
        eBet_Stack,                     //堆叠下注飞行动画
        eBetReturn_Stack,               //堆叠下注返还飞行动画
        eWin_Dispersion,                //胜利筹码分散飞行动画

    }
    public Transform[] m_BetChipPos;
    public Transform[] m_BetAreaPos;
    public Transform WinPos;
    Queue<GameObject> m_pool = new Queue<GameObject>();
    List<ChipMoveAnim> m_listAnims = new List<ChipMoveAnim>();
    public GameObject m_prefabChipAni;
    public GameObject m_prefabChipRotateAni;
    /// <summary>
    /// Shared loop counters used by Show; they are fields, not locals.
    /// </summary>
    int i;
    int j;
    int m_nChipValueLength;
    /// <summary>
    /// Scratch array reused by every Show call: how many chips of each value the current amount
    /// splits into.
    /// </summary>
    int[] m_nChipCount;

    Queue<GameObject> m_ChipRotatePool = new Queue<GameObject>();                               //转动筹码容器
    List<ChipRotateMoveAnim> m_listChipRotateAnims = new List<ChipRotateMoveAnim>();            //转动筹码列表
    // Use this for initialization
    void Start()
    {
        m_nChipValueLength = (int)GameRoot.instance.m_GameMain.m_GameData.ChipValue.Length;
        m_nChipCount = new int[m_nChipValueLength];
    }

    public void Show(int betAreaIndex, int money, ChipAnimType chipAnimType, float smoothTime, ChipMoveAnim.onFinished flyFinished = null)
    {
        if (chipAnimType == ChipAnimType.eBet_Single)
        {
            int chipIndex = GameRoot.instance.m_GameMain.m_GameData.GetChipIndex(money);
            showAndFly(betAreaIndex, money, m_BetChipPos[chipIndex].position, m_BetAreaPos[betAreaIndex].position, smoothTime, flyFinished);
        }
        else if (chipAnimType == ChipAnimType.eBet_Stack)//筹码下注飞行效果
        {
            ChipMoveAnim.onFinished finished = flyFinished;
            bool bHasFly = false;
            // Splits the amount greedily from the last chip value back to the first. For example,
            // with values {10, 50, 100} and 260: index 2 takes 2 chips, leaving 60; index 1 takes
            // 1, leaving 10; index 0 takes 1, leaving 0. Any remainder smaller than the value at
            // index 0 is dropped.
            for (i = m_nChipValueLength - 1; i >= 0; --i)
            {
                m_nChipCount[i] = money / GameRoot.instance.m_GameMain.m_GameData.ChipValue[i];
                money -= m_nChipCount[i] * GameRoot.instance.m_GameMain.m_GameData.ChipValue[i];
            }
            int chipValue = 0;

            for (i = 0; i < m_nChipValueLength; ++i)
            {
                if (m_nChipCount[i] > 0)
                {
                    chipValue = m_nChipCount[i] * GameRoot.instance.m_GameMain.m_GameData.ChipValue[i];
                    Vector3 pos = m_BetAreaPos[betAreaIndex].position;
                    pos.x += Random.Range(-0.1f, 0.1f);
                    // Sends one flight per chip value with a nonzero count, carrying count times
                    // value (20, 50 and 200 in the example above), from that value's chip slot to
                    // a point jittered sideways in the bet area.
                    showAndFly(betAreaIndex, chipValue, m_BetChipPos[i].position, pos, smoothTime, finished);
                    if (!bHasFly)
                    {
                        // Only the first flight gets the caller's callback, so it fires once per
                        // call and not once per flight.
                        finished = null;
                        bHasFly = true;
                    }
                }
            }
        }
        else if (chipAnimType == ChipAnimType.eBetReturn_Stack)//筹码下注退回飞行效果
        {
            ChipMoveAnim.onFinished finished = flyFinished;
            bool bHasFly = false;
            for (i = m_nChipValueLength - 1; i >= 0; --i)
            {
                m_nChipCount[i] = money / GameRoot.instance.m_GameMain.m_GameData.ChipValue[i];
                money -= m_nChipCount[i] * GameRoot.instance.m_GameMain.m_GameData.ChipValue[i];
            }
            int chipValue = 0;

            for (i = 0; i < m_nChipValueLength; ++i)
            {
                if (m_nChipCount[i] > 0)
                {
                    chipValue = m_nChipCount[i] * GameRoot.instance.m_GameMain.m_GameData.ChipValue[i];
                    Vector3 pos = m_BetAreaPos[betAreaIndex].position;
                    pos.x += Random.Range(-0.15f, 0.15f);
                    pos.y += Random.Range(-0.15f, 0.15f);
                    // Return flights run the other way: from a point jittered on both axes in the
                    // bet area back to each value's chip slot.
                    showAndFly(betAreaIndex, chipValue, pos, m_BetChipPos[i].position, smoothTime, finished);
                    if (!bHasFly)
                    {
                        finished = null;
                        bHasFly = true;
                    }
                }
            }
        }
        else if (chipAnimType == ChipAnimType.eWin_Dispersion)//单个胜利筹码飞行效果
        {
            for (i = m_nChipValueLength - 1; i >= 0; --i)
            {
                m_nChipCount[i] = money / GameRoot.instance.m_GameMain.m_GameData.ChipValue[i];
                money -= m_nChipCount[i] * GameRoot.instance.m_GameMain.m_GameData.ChipValue[i];
            }

            for (i = 0; i < m_nChipValueLength; ++i)
            {
                // Win payout flies one spinning chip per single chip, not per value, from the bet
                // area to WinPos, with bet area -1 and no callback.
                for (j = 0; j < m_nChipCount[i]; j++)
                {
                    Vector3 pos = m_BetAreaPos[betAreaIndex].position;
                    pos.x += Random.Range(-0.15f, 0.15f);
                    pos.y += Random.Range(-0.15f, 0.15f);
                    showRotateAndFly(-1, GameRoot.instance.m_GameMain.m_GameData.ChipValue[i], pos, WinPos.position, smoothTime, null);
                }
            }
        }

    }

    //把chip压入池中，不作为显示对象
    public void recovery(GameObject go)
    {
        this.m_pool.Enqueue(go);
        m_listAnims.Remove(go.GetComponent<ChipMoveAnim>());
    }
    /// <summary>
    /// 停止下注和退回的飞行效果
    /// </summary>
    public void stopAllNormalMove()
    {
        // Copying to an array first keeps the loop valid even if stop changes m_listAnims during
        // the loop.
        ChipMoveAnim[] anims = new ChipMoveAnim[m_listAnims.Count];
        m_listAnims.CopyTo(anims);
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].stop();
        }
    }

    /// <summary>
    /// 展示转动的筹码
    /// </summary>
    public void showRotateAndFly(int betAreaIndex, int chipValue, Vector3 init, Vector3 target, float smoothTime, ChipRotateMoveAnim.onFinished flyFinished = null)
    {
        GameObject go = null;
        ChipRotateMoveAnim chipRotateAnim = null;
        // A pooled object is reused as it is; only a new one is parented here, given unit scale
        // and initialised with this manager.
        if (m_ChipRotatePool.Count > 0)
        {
            go = m_ChipRotatePool.Dequeue();
            chipRotateAnim = go.GetComponent<ChipRotateMoveAnim>();
        }
        else
        {
            go = GameObject.Instantiate(m_prefabChipRotateAni) as GameObject;
            go.transform.parent = transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            chipRotateAnim = go.GetComponent<ChipRotateMoveAnim>();
            chipRotateAnim.init(this);
        }
        chipRotateAnim.setSmoothTime(smoothTime);
        // Random.Range with ints excludes the upper bound, so the first argument is a random value
        // from 0 to 9.
        chipRotateAnim.show(UnityEngine.Random.Range(0, 10), betAreaIndex, chipValue, init, target, flyFinished);
        m_listChipRotateAnims.Add(chipRotateAnim);
    }

    /**
     * 展示筹码并且进行飞行动画
     * 
     */
    public void showAndFly(int betAreaIndex, int chipValue, Vector3 init, Vector3 target, float smoothTime, ChipMoveAnim.onFinished flyFinished = null)
    {
        GameObject go = null;
        ChipMoveAnim chipAnim = null;
        if (m_pool.Count > 0)
        {
            go = m_pool.Dequeue();
            chipAnim = go.GetComponent<ChipMoveAnim>();
        }
        else
        {
            go = GameObject.Instantiate(m_prefabChipAni) as GameObject;
            go.transform.parent = transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            chipAnim = go.GetComponent<ChipMoveAnim>();
            chipAnim.init(this);
        }
        chipAnim.setSmoothTime(smoothTime);
        chipAnim.show(betAreaIndex, chipValue, init, target, flyFinished);
        m_listAnims.Add(chipAnim);
    }

    public void recoveryRotate(GameObject go)
    {

        this.m_ChipRotatePool.Enqueue(go);
        m_listChipRotateAnims.Remove(go.GetComponent<ChipRotateMoveAnim>());
    }
    
}
}
