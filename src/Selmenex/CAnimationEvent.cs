/*
 * Relays calls to subscribers: onAniEvent passes its string on to m_funEvent, and onAniEventInt
 * raises m_funEventInt. Neither does anything when no handler is attached.
 */
using UnityEngine;

//=======================================================
//   * Name      : CAnimationEvent
//   * Version   : 1.0
//   * Date      : 2016/10/11
//   * Content   : アニメーションイベント通知コンポーネント
//=======================================================

namespace Selmenex
{
    public class CAnimationEvent : MonoBehaviour
    {
        public int iNo;

        //デリゲートで使用する「ユーザーイベント1=アニメーション終了時」メソッド
        public delegate void FUNDEF_AniEvent(string str);

        /*デリゲート型の格納用変数は、イベントを追加する時は、+=演算子を使用する*/
        public event FUNDEF_AniEvent m_funEvent;

        //デリゲートで使用する「ユーザーイベント1=アニメーション終了時」メソッド
        public delegate void FUNDEF_AniEventINT(int index);
        public event FUNDEF_AniEventINT m_funEventInt;

        public void onAniEvent(string str)
        {
            if (m_funEvent != null)
            {
                m_funEvent(str);
            }
        }

        public void onAniEventInt(int index)
        {
            if (m_funEventInt != null)
            {
                // The index argument is not forwarded; subscribers receive this component's iNo.
                m_funEventInt(iNo);
            }
        }
    }
}
