using System.Collections.Generic;

namespace Galnevik
{
    /// <summary>
    /// Splits a round's prize cells into cells drawn as single icons (1x1 frames) and the merged
    /// big icons that hold prize cells (one big frame each), from the sprite indices on screen.
    /// </summary>
    public class PrizeEffectData
    {
        private List<int> m_listFrameEffect1x1 = new List<int>();
        private List<IconData> m_listFrameEffectBig = new List<IconData>();

        public void setData(int[] changeTarget, int[] targets, List<int> showPos)
        {
            m_listFrameEffect1x1.Clear();
            m_listFrameEffectBig.Clear();
            for (int i = 0; i < showPos.Count; i++)
            {
                int pos = showPos[i];
                int sprite = changeTarget[pos];
                GameData.IconSize size = GameData.getIconSize(sprite);
                if (size == GameData.IconSize.e1x1)
                {
                    m_listFrameEffect1x1.Add(pos);
                    continue;
                }
                int width = GameData.getIconWidth(size);
                int cell = sprite % GameData.GROUP_ICON_NUM - GameData.getIconInitIndexWithSize(size);
                int posX = pos % 5 - cell % width;
                int posY = pos / 5 - cell / width;
                bool known = false;
                foreach (IconData icon in m_listFrameEffectBig)
                    if (icon.PosX == posX && icon.PosY == posY) known = true;
                if (!known)
                    m_listFrameEffectBig.Add(new IconData(size, targets[pos], posX, posY));
            }
        }

        public List<int> getListFrameEffect1x1() { return m_listFrameEffect1x1; }
        public List<IconData> getListFrameEffectBig() { return m_listFrameEffectBig; }
    }
}
