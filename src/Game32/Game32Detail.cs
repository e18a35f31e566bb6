/*
 * Shows a help panel inside the "OutsidePanel/GameDetail" child, loading the help prefab from a
 * bundle on first open and keeping a reference to its Public.GameHelp component. Start caches the
 * panel transforms, so it must run before OnGameDetailClick. The loaded help's left, right and
 * close buttons are wired back here: page turns only play a sound, and close hides the detail
 * container and drops the reference.
 */
using UnityEngine;

namespace Game32
{
    public class Game32Detail : MonoBehaviour {

        Transform outsidePanel;
        GameObject gameDetail;
        Public.GameHelp helpObj = null;

        // Use this for initialization
        void Start(){
            outsidePanel = 	gameObject.transform.Find("OutsidePanel");
            gameDetail = outsidePanel.Find("GameDetail").gameObject;
        }
        
        /// <summary>
        /// Always activates the container. If no help is held, a load is requested; if one is held,
        /// it is closed instead, so a second click toggles the help off.
        /// </summary>
        public void OnGameDetailClick(){
            AudioSource gameSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(37));
            
            gameDetail.SetActive(true);
            if (helpObj == null){
                setInfoBg(true);
            }
            else {
                setInfoBg(false);
            }
        }

        /// <summary>
        /// true only starts a load when no help is held, and the result arrives later in
        /// onHelpLoaded; false closes and forgets a held help.
        /// </summary>
        public void setInfoBg(bool b) {
            if (b) {
                if (helpObj == null) {
                    bool loadResult = Public.BundleLoader.Create("Game32Help", onHelpLoaded, true);
                }
            }
            else {
                if (helpObj != null) {
                    helpObj.clickClose(helpObj.gameObject);
                    helpObj = null;
                }
            }
        }

        public void SetClickClose() {
            setInfoBg(false);
        }

        /// <summary>
        /// Bundle callback. The loaded object goes under gameDetail at unit scale and zero local
        /// position. The reference is stored last so a failure earlier leaves helpObj null. On an
        /// exception the object is logged and destroyed.
        /// </summary>
        private void onHelpLoaded(GameObject go){
            if (go == null) {return;}
            try{
                if (gameDetail == null){ return; }

                go.transform.parent = gameDetail.transform; 

                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                //最後指定給xxxObj,不然給bundle清掉會造成null
                helpObj = go.GetComponent<Public.GameHelp>();
                if (helpObj == null) {return;}
                helpObj.onClickLeft = OnChangePageClick;
                helpObj.onClickRight = OnChangePageClick;
                helpObj.onClickClose = OnbtnCloseClick;
                
            }
            catch(System.Exception ex){
                Debug.Log("Exception Message = " + ex.Message);
                Destroy(go); 
            }
        }

        void OnChangePageClick(GameObject obj){
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(34));
        }

        /// <summary>
        /// helpObj is cleared before setInfoBg(false), so that call finds no reference and does not
        /// call clickClose again.
        /// </summary>
        void OnbtnCloseClick(GameObject obj){
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(34));

            gameDetail.SetActive(false);
            
            helpObj = null;
            
            setInfoBg(false);
        }

    }
}
