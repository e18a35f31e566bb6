using Public;
using UnityEngine;

namespace Game21
{
    /// <summary>
    /// Scene-wide references of the board, reached through ASRef.instance: the centre's special
    /// symbol overlay and animation, the frame animations, the bingo lines and the control manager.
    /// </summary>
    public class ASRef : MonoBehaviour
    {
        private static ASRef _instance;

        public static ASRef instance
        {
            get { return _instance; }
        }

        public GameObject AnimationFrameSP5;
        public UISprite MiddleSpriteDown;
        public GameObject MiddleSpriteLight;
        public AS2DAnimationTime[] AnimationFrame;
        public GameObject[] BingoLine;
        public CGameControlMgr gameControlMgr;

        void Awake()
        {
            _instance = this;
        }

        void OnDestroy()
        {
            if (_instance == this)
                _instance = null;
        }
    }
}
