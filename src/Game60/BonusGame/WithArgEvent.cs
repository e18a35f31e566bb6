/*
 * Binds an action to a fixed argument so it can be hooked to UI event handlers that receive a
 * GameObject, plus a press flag or drag position. Each nested class stores the action and argument
 * at construction. When its Action method runs, it ignores the GameObject and calls the action
 * with the stored argument and any event value. A null action makes the call do nothing.
 */
using System;
using UnityEngine;

namespace Game60.BonusGame
{
    public class WithArgEvent
    {
        public class OnClick <T>
        {
            private T m_arg = default(T);
            private Action<T> m_onClickAction;

            public OnClick(Action<T> _action, T _arg)
            {
                m_onClickAction = _action;
                m_arg = _arg;
            }

            public void Action (GameObject _go)
            {
                if (m_onClickAction != null)
                {
                    m_onClickAction.Invoke(m_arg);
                }
            }
        }

        public class OnPress <T>
        {
            private T m_arg = default(T);
            private Action<T, bool> m_action;

            public OnPress (Action<T, bool> _action, T _arg)
            {
                m_action = _action;
                m_arg = _arg;
            }

            /// <summary>
            /// The press flag is forwarded unchanged, so the action sees both press and release.
            /// </summary>
            public void Action (GameObject _go, bool _bIsPress)
            {
                if (m_action != null)
                {
                    m_action.Invoke(m_arg, _bIsPress);
                }
            }
        }

        public class OnDrag <T>
        {
            private T m_arg = default(T);
            private Action<T, Vector2> m_action;

            public OnDrag(Action<T, Vector2> _action, T _arg)
            {
                m_action = _action;
                m_arg = _arg;
            }

            public void Action(GameObject _go, Vector2 _vDragPos)
            {
                if (m_action != null)
                {
                    m_action(m_arg, _vDragPos);
                }
            }
        }
    }
}
