/*
 * Moves 20 fish-effect items, laid out as four rows of five, from a launch point to their grid
 * cells. Start finds each item child by name, hooks its move-end event, and gives it a start
 * position, a flattened end position, a column index and its own index. playFishEffect plays a
 * sound and starts the tweens of the listed items, and each item's move-end is passed on to
 * onMoveEnd.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Selmenex
{
    public class CFishEffect : MonoBehaviour
    {
        /// <summary>
        /// Indexed 0 to 19 in row order, matching the entries of m_vec and m_StartVec.
        /// </summary>
        private CFishEffectItem[] m_item = new CFishEffectItem[20];

		//位置資料
		private Vector3[] m_vec = new Vector3[] {
			new Vector3(-292, 168, 45), new Vector3(-114, 168, 36), new Vector3(64, 168, 27), new Vector3(242, 168, 18), new Vector3(420, 168, 9)

			,new Vector3(-292, 44, 0), new Vector3(-114, 44, 0), new Vector3(64, 44, 0), new Vector3(242, 44, 0), new Vector3(420, 44, 0)

			,new Vector3(-292, -80, 0), new Vector3(-114, -80, 0), new Vector3(64, -80, 0), new Vector3(242, -80, 0), new Vector3(420, -80, 0)

			,new Vector3(-292, -204, 0), new Vector3(-114, -204, 0), new Vector3(64, -204, 0), new Vector3(242, -204, 0), new Vector3(420, -204, 0)
		};


		//初始位置資料
		private Vector3[] m_StartVec = new Vector3[] {
			  new Vector3(-430, -24, 45),  new Vector3(-430, -24, 36),  new Vector3(-450, -24, 27),  new Vector3(-450, -24, 18),  new Vector3(-450, -24, 9)
			, new Vector3(-450, -24, 0),  new Vector3(-450, -24, 0),  new Vector3(-450, -24, 0),  new Vector3(-450, -24, 0),  new Vector3(-450, -24, 0)
			, new Vector3(-450, -24, 0),  new Vector3(-450, -24, 0),  new Vector3(-450, -24, 0),  new Vector3(-450, -24, 0),  new Vector3(-450, -24, 0)
			,  new Vector3(-430, -24, -45),  new Vector3(-430, -24, -36),  new Vector3(-450, -24, -27),  new Vector3(-450, -24, -18),  new Vector3(-450, -24, -9)
		};

		/// <summary>
		/// Column number for each position in a row. Entry i % 5 is used, so item 7 gets 2.
		/// </summary>
		private int[] m_Index = new int[]{ 0,1,2,3,4};


        public delegate void VoidDelegate(int index);
        public VoidDelegate onMoveEnd;

        void Start()
        {
            for (int i = 0; i < m_item.Length; i++)
            {
                m_item[i] = transform.Find("fg_boom_fish_effect"+i).GetComponent<CFishEffectItem>();

                m_item[i].onMoveEnd += OnfishMoveOver;

				// The z of m_vec is dropped here, so end positions lie flat while start positions
				// keep their z from m_StartVec. For item 7 the end is (64, 44, 0).
				Vector3 v = new Vector3 (m_vec [i].x, m_vec [i].y, 0);
				m_item [i].setEndPos (m_StartVec[i],v,m_Index[i%5],i);
			}

        }

        /// <summary>
        /// Every entry must be an item index from 0 to 19. The sound plays once even when ary is
        /// empty.
        /// </summary>
        public void playFishEffect(List<int> ary)
        {
			CSoundManager.GetInstance.PlayFxSound (23);
			for (int i = 0; i < ary.Count; i++)
            {
                m_item[ary[i]].PlayTween();
            }
        }

        /// <summary>
        /// Passes the item index on only when onMoveEnd has a subscriber.
        /// </summary>
        private void OnfishMoveOver(int index)
        {
            if (onMoveEnd != null)
            {
                onMoveEnd(index);
            }
        }
    }
}
