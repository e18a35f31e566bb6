/*
 * A single sticker-group tab: it stores its StickerGroupInfo and shows the icon sprite named after
 * the group.
 */
using UnityEngine;

namespace Lobby
{
    public class StickerGroupItem : MonoBehaviour
    {
        [SerializeField]
        private UISprite icon;

        private StickerGroupInfo mInfo;
        public StickerGroupInfo Info { get { return mInfo; } }

        public void Set(StickerGroupInfo info)
        {
            this.mInfo = info;
            // If the atlas has no sprite with the group's name, the icon keeps its previous sprite
            // and a warning is logged. mInfo is stored either way.
            if (icon.atlas.GetSprite(info.Name) != null)
            {
                icon.spriteName = info.Name;
            }
            else
            {
                Debug.LogWarning("StickerGroupItem cant find icon for "+info.Name);
            }
        }
    }
}
