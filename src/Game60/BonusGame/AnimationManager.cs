/*
 * A lazily created singleton MonoBehaviour that drives registered IAnimation objects from Unity's
 * frame loop, keeping one list ticked from Update with Time.deltaTime and another ticked from
 * FixedUpdate with Time.fixedDeltaTime. Play registers an animation if needed and restarts it.
 * Stop only tells it to stop, and any animation that reports not playing is dropped from its list
 * on the next tick.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace Game60.BonusGame
{
    public class AnimationManager : MonoBehaviour
    {
        public enum EMode
        {
            FIXED_UPDATE,
            UPDATE,
        }

        private static string CLASS_NAME = null;
        private static Transform headTransform;
        /// <summary>
        /// Write-only; set it before the first use of _instance so the created object is parented
        /// under it, because later changes do not move an existing instance.
        /// </summary>
        public static Transform _headTransform { set { headTransform = value; } }

        private static AnimationManager m_instance;

        public static AnimationManager _instance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed instance as null, so a new
                // GameObject is created once the old one is gone.
                if (m_instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = "AnimationManager";
                    m_instance = obj.AddComponent<AnimationManager>();
                    if (headTransform != null)
                    {
                        m_instance.transform.SetParent(headTransform);
                    }
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Inspector-visible counters, set after each tick's removals to the sizes of the two
        /// lists.
        /// </summary>
        public int 當前Update任務數;
        public int 當前FixedUpdate任務數;
        private List<IAnimation> m_listAnimation = new List<IAnimation>();
        private List<IAnimation> m_listFixAnimation = new List<IAnimation>();

        public static void DestoryInstance()
        {
            if (m_instance != null)
            {
                m_instance.DestoryAll();
                // Unity defers Destroy to the end of the frame, but clearing the field makes the
                // next _instance access build a fresh manager at once.
                Destroy(m_instance.gameObject);
                m_instance = null;
            }
        }

        /// <summary>
        /// Play and Stop must use the same mode for an animation, because each call searches only
        /// the list for its own mode.
        /// </summary>
        public void Play(IAnimation _ani, EMode _eMode = EMode.UPDATE)
        {
            if (_eMode == EMode.FIXED_UPDATE)
            {
                PlayAnimation(m_listFixAnimation, _ani);
            }
            else
            {
                PlayAnimation(m_listAnimation, _ani);
            }
        }

        public void Stop(IAnimation _ani, EMode _eMode = EMode.UPDATE)
        {
            if (_eMode == EMode.FIXED_UPDATE)
            {
                StopAnimation(m_listFixAnimation, _ani);
            }
            else
            {
                StopAnimation(m_listAnimation, _ani);
            }
        }

        public void DestoryAll()
        {
            m_listAnimation.Clear();
            m_listFixAnimation.Clear();
        }

        private void PlayAnimation(List<IAnimation> _listAni, IAnimation _ani)
        {
            // Playing an animation that is already registered adds no duplicate; it only restarts
            // the existing entry.
            int index = GetIndex(_listAni, _ani);
            if (index < 0)
            {
                _listAni.Add(_ani);
                index = _listAni.Count - 1;
            }
            _listAni[index].ReStart();
        }

        private void StopAnimation(List<IAnimation> _listAni, IAnimation _ani)
        {
            int index = GetIndex(_listAni, _ani);
            if (index >= 0)
            {
                if (_listAni[index].IsPlaying())
                {
                    _listAni[index].Stop();
                }
            }
        }

        private int GetIndex(List<IAnimation> _listAni, IAnimation _ani)
        {
            int index = -1;
            for (int i = _listAni.Count - 1; i >= 0; i--)
            {
                // Equals means reference identity for classes that don't override it, so lookup is
                // by instance.
                if (_listAni[i].Equals(_ani))
                {
                    index = i;
                    break;
                }
            }

            return index;
        }


        void FixedUpdate()
        {
            UpdateAllAnimation(m_listFixAnimation, Time.fixedDeltaTime);
            當前FixedUpdate任務數 = m_listFixAnimation.Count;
        }

        void Update()
        {
            UpdateAllAnimation(m_listAnimation, Time.deltaTime);
            當前Update任務數 = m_listAnimation.Count;
        }


        private void UpdateAllAnimation(List<IAnimation> _listAni, float _fDeltaTime)
        {
            IAnimation ani = null;
            // Walking backwards lets RemoveAt run without skipping entries, and animations added
            // by a callback during the pass land past the current index and first tick on the next
            // frame.
            for (int i = _listAni.Count - 1; i >= 0; i--)
            {
                ani = _listAni[i];
                if (ani.IsPlaying())
                {
                    ani.Update(_fDeltaTime);
                }
                else
                {
                    // A finished animation stays listed until the tick after it stops, and one
                    // that is stopped and replayed in between is kept.
                    _listAni.RemoveAt(i);
                }
            }
        }
    }
}
