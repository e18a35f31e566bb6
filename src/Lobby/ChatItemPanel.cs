/*
 * Shows a card's name, description and sprite, turning literal \n sequences in the description
 * into line breaks; an unknown card ID leaves the fields as they are.
 */
using UnityEngine;

namespace Lobby
{
	public class ChatItemPanel : MonoBehaviour {
		public UILabel title;
		public UILabel content;
		public UISprite card;
		
		// Use this for initialization
		void Start () 
		{
			// Start runs before this component's first Update, so text set by show before then is
			// blanked here.
			title.text = string.Empty;
			content.text = string.Empty;
			card.spriteName= string.Empty;

		}
        public void show(int cardNumber)
        {   
            var itemInfo = ItemInfo.getItemInfo(cardNumber);
            if (itemInfo == null)
                return;
            title.text = itemInfo.itemName;
			content.text = itemInfo.description.Replace( "\\n" , System.Environment.NewLine );
            card.spriteName = itemInfo.code;
        }

        public void onClose()
        {
            DestroyImmediate(gameObject);
            Public.BundleLoader.Delete();
        }
    }
}
