using UnityEngine;

#if USE_UNISHARED
using Assets;
using UnityShared.Common3D;
#else
using Resource = UnityEngine.Object;
#endif
using Game35;

//這份檔案紀錄機台的圖片音效物件

namespace Game35 {
    public class CRes : MonoBehaviour {
        public GameObject m_preCMarryField;
        public GameObject m_helpItem;
        public GameObject m_Scene2;
        public GameObject m_preSelectCard;
        //// 單張卡牌資料
        public CCardUnit m_preCardUnit;
        public UIAtlas Atlas_a1;
        public UIAtlas Atlas_a2;
        public AudioClip[] m_aryAudioClip;
        public static float _ALPHA_FALSE;
        static CRes m_res = null;
        void Awake() {
            m_res = GetComponent<CRes>();
        }
        void OnDestroy() {
            m_res = null;
        }

        public AudioClip GetSound(SOUND_TYPE soundType) {
            if (m_aryAudioClip == null || (int)soundType >= m_aryAudioClip.Length) {
                return null;

            }
            return m_aryAudioClip[(int)soundType];
        }

        public static CRes _Res {
            get {
                return m_res;
            }
            set {
                m_res = value;
            }
        }
    }
}
