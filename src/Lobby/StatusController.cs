/*
 * Makes one button an on/off switch that shows or hides a set of objects. Start records the
 * button's normal and pressed sprites, registers toogleStatus by method name and forces the off
 * state. Each later click flips the state. The on state shows the pressed sprite as the normal
 * sprite and activates every controlled object.
 */
using UnityEngine;

namespace Lobby
{
    public class StatusController : MonoBehaviour
    {
        public UIButton toogleButton;
        public GameObject[] ControlledObject;

        protected bool mActive;
        protected string mInactiveSpriteName;
        protected string mActiveSpriteName;
        
        public bool activeStatus
        {
            get { return this.mActive; }
        }
        // Start is called before the first frame update
        void Start()
        {
            // Both sprite names must be captured before any toogle call. Earlier calls would
            // assign null sprite names.
            this.mInactiveSpriteName = this.toogleButton.normalSprite;
            this.mActiveSpriteName = this.toogleButton.pressedSprite;
            
            this.toogleButton.onClick.Add(new EventDelegate(this,"toogleStatus"));
            
            toogle(false);
         
        }
        public void toogleStatus()
        {
            this.toogle(!this.mActive);
        }

        public void toogle(bool bActive)
        {
            if (bActive)
            {
                this.toogleButton.normalSprite = this.mActiveSpriteName;
            }
            else
            {
                this.toogleButton.normalSprite = this.mInactiveSpriteName;
            }

            // Every controlled object follows the same active flag. A null entry would throw here.
            foreach(var go in ControlledObject)
            {
                go.SetActive(bActive);
            }
            this.mActive = bActive;

            
        }
        
    }
}
