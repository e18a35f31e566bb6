/*
 * Lists the store payment options and, in Initialize, subscribes each option button to the
 * matching StorePointMgr click handler.
 */
using UnityEngine;

namespace Game02
{
    public class StoreOptionPage : TitlePage
    {
        [SerializeField]
        private UIButton molWebOption;

        [SerializeField]
        private UIButton gashCardOption;

        [SerializeField]
        private UIButton gashAppOption;

        [SerializeField]
        private UIButton yoeCardOption;

        [SerializeField]
        private UIButton rentetiaCardOption;

        /// <summary>
        /// Each button is checked with Unity's object truth test. An option left unassigned in the
        /// Inspector is skipped, and the other options are still wired to the manager passed in.
        /// </summary>
        public void Initialize(StorePointMgr mgr)
        {
            if (molWebOption)
            {
                EventDelegate.Add(molWebOption.onClick, new EventDelegate.Callback(mgr.HandleClickMOLWeb));
            }

            if (gashCardOption)
            {
                EventDelegate eventDelegate = EventDelegate.Add(gashCardOption.onClick, new EventDelegate.Callback(mgr.HandleClickGashCard));
            }

            if (gashAppOption)
            {
                EventDelegate eventDelegate = EventDelegate.Add(gashAppOption.onClick, new EventDelegate.Callback(mgr.HandleClickGashMember));
            }
            
            if (yoeCardOption)
            {
                EventDelegate eventDelegate = EventDelegate.Add(yoeCardOption.onClick, new EventDelegate.Callback(mgr.HandleClickYOECard));
            }

            if (rentetiaCardOption)
            {
                EventDelegate.Add(rentetiaCardOption.onClick, new EventDelegate.Callback(mgr.HandleClickRentetiaCard));
            }
        }
    }
}
