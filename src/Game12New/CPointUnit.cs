/*
 * Shows one point sprite at a given local position; CScorePanel creates these from a prefab and
 * lays them out in a grid.
 */
using UnityEngine;

namespace Game12New {
    public class CPointUnit : MonoBehaviour {
        public UISprite m_spPoint;

        Transform m_tm;

        public void SetPoint(string spriteName) {
            m_spPoint.spriteName = spriteName;
        }

        public void SetPos(float X,float Y) {
            if (m_tm == null)
                m_tm = transform;

            m_tm.localPosition = new Vector2(X, Y);

        }

    }
}
