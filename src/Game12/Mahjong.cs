using UnityEngine;

namespace Game12
{
	/// <summary>
	/// One tile on the table: its state (MahjongState) and the sprite showing it. The sprite name is
	/// "mj" + back colour (PlayGame.SelectMaColor) + type (SelectMaType: 0 lying open, 1 standing in
	/// hand) + "_" + kind + num, so SelectMa(0, 0) shows the tile's back. A tile under MaControl(true)
	/// can be clicked to select it for the player's next OK.
	/// </summary>
	public class Mahjong : MonoBehaviour
	{
		public MahjongState mahjongState = new MahjongState();
		public UISprite sprite;
		public GameObject baby;
		public int m_iId;
		public int m_iColor;
		public int m_iType = 1;
		public bool m_bControl;
		public bool m_bSelect;

		private UISprite GetSprite()
		{
			if (sprite == null)
			{
				sprite = GetComponent<UISprite>();
			}
			return sprite;
		}

		public void SetId(int id)
		{
			m_iId = id;
		}

		public void SelectMaType(int type)
		{
			m_iType = type;
		}

		public void SelectMa(int kind, int num)
		{
			if (GetSprite() != null)
			{
				sprite.spriteName = "mj" + m_iColor + m_iType + "_" + kind + num;
			}
		}

		public void _depth(int depth)
		{
			if (GetSprite() != null)
			{
				sprite.depth = depth;
			}
			if (baby != null && baby.GetComponent<UIWidget>() != null)
			{
				baby.GetComponent<UIWidget>().depth = depth + 1;
			}
		}

		/// <summary>Shows the mark of a bonus (baby) tile.</summary>
		public void BaybeControl(bool bo)
		{
			if (baby != null)
			{
				baby.SetActive(bo);
			}
		}

		public void MaControl(bool bo)
		{
			m_bControl = bo;
			m_bSelect = false;
		}

		/// <summary>The opponent's kong tile is drawn at the opponent's tile size.</summary>
		public void narrow()
		{
			if (GetSprite() != null)
			{
				sprite.width = 42;
				sprite.height = 60;
			}
		}

		private void OnClick()
		{
			if (m_bControl)
			{
				PlayGame playGame = GetComponentInParent<PlayGame>();
				if (playGame != null)
				{
					playGame.SelectMa(this);
				}
			}
		}
	}
}
