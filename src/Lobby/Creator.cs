/*
 * Builds the lobby's panels when the scene starts. Each prefab is instantiated and parented under
 * the Lobby component's launchBar parent, its functionPanel, or this object. Its scale is then
 * reset and it is placed, and the resulting component or object is stored on Lobby for other code
 * to use. The chat room is created before the friends manager, because the friends manager is
 * initialized with the room's PlayerDataCenter. Start then loads item info from a text asset.
 * GetChatRoomPrefab chooses between the V2 and V3 chat room prefabs.
 */
using UnityEngine;

namespace Lobby
{
    public class Creator : MonoBehaviour
    {
        public GameObject AnnouncementPrefab;
        public GameObject BasicInfoBarPrefab;
        public GameObject BulletinPrefab;
        public GameObject activeCodePrefab;
        public GameObject PanelSoundPrefab;
        public GameObject FriendsMgrPrefab;
        public GameObject PanelNEWS;
        public TextAsset itemFile;
        [SerializeField] GameObject chatRoomPrefabV2 = null;
        [SerializeField] GameObject chatRoomPrefabV3 = null;

        /// <summary>
        /// Set in Start from the instantiated prefab and copied to Lobby.activeCode near the end of
        /// Start.
        /// </summary>
        [HideInInspector] public PanelActiveCode activeCode;
        public GameObject m_LotteryPokerPfb;
        private void Start()
        {
            // Lobby must be on this same GameObject; if it is missing, self is null and the first
            // use below throws.
            var self = gameObject.GetComponent<Lobby>();

            var obj = Instantiate(BasicInfoBarPrefab);
            // Assigning transform.parent keeps the world position, so local scale and position are
            // set explicitly after parenting.
            obj.transform.parent = self.launchBar.transform.parent;
            obj.transform.localScale = Vector3.one;
            // The active code, announcement, bulletin and sound panels use this same offset, while
            // the poker panel is placed at zero.
            obj.transform.localPosition = new Vector3(-640, 360, 0);
            self.basicInfo = obj.GetComponent<BasicInfo>();

            var actObj = Instantiate(activeCodePrefab);
            actObj.transform.parent = self.functionPanel.transform;
            actObj.transform.localScale = Vector3.one;
            actObj.transform.localPosition = new Vector3(-640, 360, 0);
            activeCode = actObj.GetComponent<PanelActiveCode>();

            var annoyObj = Instantiate(AnnouncementPrefab);
            annoyObj.transform.parent = self.functionPanel.transform;
            annoyObj.transform.localScale = Vector3.one;
            annoyObj.transform.localPosition = new Vector3(-640, 360, 0);
            self.panelAnnouncement = annoyObj.GetComponent<Announcement>();

            var bulletinObj = Instantiate(BulletinPrefab);
            bulletinObj.transform.parent = self.functionPanel.transform;
            bulletinObj.transform.localScale = Vector3.one;
            bulletinObj.transform.localPosition = new Vector3(-640, 360, 0);
            // Only the GameObject is stored for the bulletin, not a component.
            self.panelBulletin = bulletinObj;

            var soundObj = Instantiate(PanelSoundPrefab);
            soundObj.transform.parent = self.functionPanel.transform;
            soundObj.transform.localScale = Vector3.one;
            soundObj.transform.localPosition = new Vector3(-640, 360, 0);
            self.panelSound = soundObj.GetComponent<SoundPanel>();

            var pokerObj = Instantiate(m_LotteryPokerPfb);
            pokerObj.transform.parent = self.functionPanel.transform;
            pokerObj.transform.localScale = Vector3.one;
            pokerObj.transform.localPosition = Vector3.zero;
            self.m_LotteryPokerMgr = pokerObj.GetComponent<LotteryPokerMgr>();

			// NGUITools.AddChild creates the chosen chat room prefab as a child of functionPanel.
			var room = NGUITools.AddChild(self.functionPanel, GetChatRoomPrefab()).GetComponent<ChatRoom>();
			self.ChatRoom = room;
			var friendsMgr = NGUITools.AddChild(self.functionPanel, FriendsMgrPrefab).GetComponent<FriendsMgr>();
			// The friends manager takes its local position and scale from the prefab instead of
			// the fixed offset used above.
			friendsMgr.transform.localPosition = FriendsMgrPrefab.transform.localPosition;
			friendsMgr.transform.localScale = FriendsMgrPrefab.transform.localScale;
			// This needs the room created just above, because it passes in the room's
			// PlayerDataCenter.
			friendsMgr.Initialize(room.PlayerDataCenter);
			self.m_FriendsMgr = friendsMgr;

            self.activeCode = activeCode;
            self.panelNews = Instantiate(PanelNEWS);
            self.panelNews.transform.parent = transform;
            self.panelNews.transform.localScale = Vector3.one;
            // Item info is loaded from itemFile after all panels exist.
            ItemInfo.initItemInfos(itemFile);
            enabled = true;
        }
        GameObject GetChatRoomPrefab()
        {
            // When XMain.isDestroy is set, V2 is returned without reading XMain.instance.
            if (XMain.isDestroy) return chatRoomPrefabV2;
            else
            {
                var setting = XMain.instance.localSetting;
                var version = setting.ChatRoomVersion;
                switch (version)
                {
                    // Any version other than 3 falls back to V2. For example, a setting of 1 or 4
                    // gives chatRoomPrefabV2.
                    default: return chatRoomPrefabV2;
                    case 2: return chatRoomPrefabV2;
                    case 3: return chatRoomPrefabV3;
                }
            }
        }
    }
}
