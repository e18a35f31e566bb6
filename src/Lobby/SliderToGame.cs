/*
 * A category button that scrolls the game list to a target game and marks itself as the selected
 * button. Every enabled button is kept in one static list. When one button becomes selected, it
 * uses that list to set all the others back to their normal sprite.
 */
using UnityEngine;
using System.Collections.Generic;

/**SliderToGame.cs
 * 选择游戏-游戏类别按钮
 **/

namespace Lobby
{
    public class SliderToGame : MonoBehaviour
    {
        [SerializeField]
        private GameEntry.Type gameType;
        [SerializeField]
        private UIPanel panel;
        [SerializeField]
        private UISprite newIcon;
        [SerializeField]
        private UISprite mySprite;
        [SerializeField]
        private string normalSprite;
        [SerializeField]
        private string selectedSprite;

        private int mTragetGameID = -1;
        /// <summary>
        /// Holds every enabled button: OnEnable adds it and OnDisable removes it. SetSelected only
        /// reaches the buttons in this list.
        /// </summary>
        private static List<SliderToGame> mAllSliders = new List<SliderToGame>();

        public bool NewIconEnabled
        {
            get { return newIcon.enabled; }
            set { newIcon.enabled = value; }
        }

        public int TargetGameID
        {
            get { return mTragetGameID; }
            set { mTragetGameID = value; }
        }

        public GameEntry.Type GameType
        {
            get
            {
                return gameType;
            }
        }

        void Awake()
        {
            CheckSprite();
        }

        /// <summary>
        /// Only logs warnings for a missing sprite or missing sprite names and changes nothing.
        /// </summary>
        private void CheckSprite()
        {
            if (mySprite == null)
            {
                Debug.LogWarning("Sprite is null.");
                return;
            }

            if (mySprite.atlas.GetSprite(normalSprite) == null)
            {
                Debug.LogWarning("Normal sprite not exist.");
            }

            if (mySprite.atlas.GetSprite(selectedSprite) == null)
            {
                Debug.LogWarning("Selected sprite not exist.");
            }
        }

        void OnEnable()
        {
            mAllSliders.Add(this);
        }

        void OnDisable()
        {
            bool result = mAllSliders.Remove(this);
        }

        public void OnClick()
        {
            Slide(false);
        }

        /// <summary>
        /// Stops without doing anything when the target game has no entry or no display unit. The
        /// button is marked selected only when the panel clips its content, because the scroll
        /// happens only in that case.
        /// </summary>
        public void Slide(bool immediately)
        {
            Transform tran = null;
            var DisplayUnit = GameSelect.GetGameEntry(mTragetGameID);
            if (DisplayUnit == null)
            {
                return;
            }

            var tt2 = DisplayUnit.DisplayUnit;
            if (tt2 == null)
            {
                return;
            }
            tran = tt2.transform;

            if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
            {
                // Negating the unit's position in panel space gives the panel offset that brings
                // that unit to the panel's origin.
                Vector3 pos = -panel.cachedTransform.InverseTransformPoint(tran.position);
                float originPosx = pos.x;
                UIScrollView scroll = panel.GetComponent<UIScrollView>();
                var gameNum = panel.GetComponentsInChildren<GameUnit2>().Length;
                // The limit depends on the number of units, using integer division. For example,
                // 10 or 11 units give -200 * 5 + 1000 = 0. A target beyond this limit is clamped
                // to it; any other target is shifted by 145.
                var topOffset = -200 * (gameNum / 2) + 1000;
                if (originPosx < topOffset)
                {
                    originPosx = topOffset;
                }
                else
                {
                    originPosx += 145;
                }

                pos = new Vector3(originPosx, pos.y);

                if (!scroll.canMoveHorizontally) pos.x = panel.cachedTransform.localPosition.x;
                if (!scroll.canMoveVertically) pos.y = panel.cachedTransform.localPosition.y;

                // A strength of 1000 makes the spring reach its target almost at once, while 8
                // animates the scroll.
                float strength = immediately ? 1000f : 8f;
                var sp = SpringPanel.Begin(panel.cachedGameObject, pos, strength);

                SetSelected(true);
            }
        }

        /// <summary>
        /// Selecting the button sets every other registered button back to its normal sprite. Those
        /// calls pass false, so they do not recurse any further.
        /// </summary>
        public void SetSelected(bool isSelected)
        {
            if (isSelected)
            {
                mySprite.spriteName = selectedSprite;

                for (int i = 0, imax = mAllSliders.Count; i < imax; i++)
                {
                    var slider = mAllSliders[i];

                    if (slider != this)
                    {
                        slider.SetSelected(false);
                    }
                }
            }
            else
            {
                mySprite.spriteName = normalSprite;
            }
        }
    }
}
