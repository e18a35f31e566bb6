/*
 * Moves a direction sprite along a path read from a text asset whose rows hold "x;y1;y2" pixel
 * columns. The path is turned into local coordinates centred on a draw area of the given size.
 * Draw maps a progress from 0 to 1 onto a row, places and rotates the sprite along its travel
 * direction, and returns how far across the draw width the sprite is. With e_bReverse the rows are
 * read bottom-up and the angle is flipped. An optional UILineDirTrail clones the sprite
 * MaxTrailAmount times and places the copies a little behind on the same path with falling alpha.
 * DirUpdate, called per frame, fades the clones out after progress reaches 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Public
{
    public class UILineDir
    {
        private int m_iDirHeight;

        private List<UILineDataStruct.PixelPosData> m_PixelPosData = new List<UILineDataStruct.PixelPosData>();

        private int m_iDrawIndex;
        private int m_iDrawPosX;

        private Vector2 m_DrawSize = Vector2.zero;
        private Vector2 m_HalfDrawSize = Vector2.zero;

        private Vector3 m_OldPos = new Vector3();
        private Vector3 m_Angel = new Vector3();

        private Vector3 m_LocalPos = Vector3.zero;
        private bool m_bDrawTrailFinished;
        private int m_iNowTrailFinishedTick;
        private float m_fLineH;
        private float m_fHalfDirHeight;
        private UILineDirTrail m_Trail;

        private Transform m_DirTransform;
        private bool m_bReverse;
        private float m_fDirPrograss;
        private float m_fDrawEndX;

        /// <summary>
        /// SetPixelPosData must run before m_fLineH is read, so the asset needs at least one valid
        /// row. The trail clones are parented to e_Dir's parent.
        /// </summary>
        public UILineDir( GameObject e_Dir, 
                        TextAsset e_TextAsset, 
                        int e_iDirHeight,
                        float e_fDrawWidth, 
                        float e_fDrawHeight, 
                        bool e_bUseTrail, 
                        bool e_bReverse)
        {
            m_bReverse = e_bReverse;

            m_DirTransform = e_Dir.transform;
            m_DirTransform.name = e_TextAsset.name + "_Dir";
            m_iDirHeight = e_iDirHeight;
            m_DrawSize.x = e_fDrawWidth;
            m_DrawSize.y = e_fDrawHeight;
            m_HalfDrawSize = m_DrawSize / 2;

            // Integer division applies: a height of 15 gives 7 + 2 = 9.
            m_fHalfDirHeight = (m_iDirHeight / 2)+2;
            SetPixelPosData(e_TextAsset, m_bReverse);
            // The row height is taken from the first row only and is used for every row.
            m_fLineH = m_PixelPosData[0].m_Y2 - m_PixelPosData[0].m_Y1;
            if (e_bUseTrail)
            {
                m_Trail = new UILineDirTrail();
                m_Trail.SpawnTrail(MaxTrailAmount, m_PixelPosData, m_DirTransform.parent.gameObject, e_Dir, e_fDrawWidth, e_fDrawHeight);
            }

            // The x of the first row is the origin for the progress that Draw returns.
            m_fDrawEndX = GetDrawLocalPos(0, m_iDirHeight, m_fHalfDirHeight).x;
            Reset();
        }

        public void DirUpdate()
        {
            if (m_bDrawTrailFinished)
            {
                if (m_iNowTrailFinishedTick >= 0)
                {
                    if (m_Trail != null)
                    {
                        // The counter runs from 15 down to 0, giving 16 alpha steps from 1 to 0;
                        // the next call clears the flag.
                        m_Trail.SetAlpha(1.0f * m_iNowTrailFinishedTick / DrawTrailFinishedTick);
                    }
                    --m_iNowTrailFinishedTick;
                }
                else
                {
                    m_bDrawTrailFinished = false;
                }
            }
        }

        private static readonly int MaxTrailAmount = 10;
        private static readonly int DrawTrailFinishedTick = 15;
        /// <summary>
        /// The last row is outside the accepted range, so a progress of 1, which maps to Count-1,
        /// parks the sprite at 99999.
        /// </summary>
        private Vector3 GetDrawLocalPos(int Index, float TexH, float HalfTexH)
        {
            if (Index >= 0 && Index < m_PixelPosData.Count - 1)
            {
                m_LocalPos = Vector3.zero;
                m_LocalPos.x = m_PixelPosData[Index].m_X - m_HalfDrawSize.x;
                // Worked example: y1 100, row height 20, TexH 16, half draw height 360 and
                // HalfTexH 10 give 100 + 2 - 360 + 10 = -248.
                m_LocalPos.y = m_PixelPosData[Index].m_Y1 + (((m_fLineH - TexH)) / 2.0f) - m_HalfDrawSize.y + HalfTexH ;

                return m_LocalPos;
            }

            m_LocalPos.x = 99999;
            m_LocalPos.y = 99999;
            return m_LocalPos;
        }

        public float Draw(float e_fPrograss)
        {
            // Mathf.Lerp clamps the progress to 0..1; with 101 rows, a progress of 0.5 selects row
            // 50.
            m_iDrawIndex = Mathf.FloorToInt(Mathf.Lerp(0f, (m_PixelPosData.Count - 1), e_fPrograss));
            m_DirTransform.localPosition = GetDrawLocalPos(m_iDrawIndex, m_iDirHeight, m_fHalfDirHeight);

            if (m_bReverse)
            {
                // The angle is in degrees, taken from the previous position; reversed paths swap
                // the operands, which turns the sprite by 180 degrees.
                m_Angel.z = Mathf.Atan2(m_OldPos.y - m_DirTransform.localPosition.y,
                                        m_OldPos.x - m_DirTransform.localPosition.x) * 180f / 3.1415927f;

            }
            else
            {
                m_Angel.z = Mathf.Atan2(m_DirTransform.localPosition.y - m_OldPos.y,
                                        m_DirTransform.localPosition.x - m_OldPos.x) * 180f / 3.1415927f;
            }

            // At the start and the end there is no previous direction to use, so the rotation is
            // zeroed.
            if (e_fPrograss >= 1.0f || e_fPrograss == 0)
                m_Angel.z = 0;

            m_DirTransform.localEulerAngles = m_Angel;
            if (m_Trail != null)
            {
                m_Trail.Draw(e_fPrograss,m_Angel);
            }

            m_OldPos = m_DirTransform.localPosition;

            // Reaching the end arms the trail fade that DirUpdate then plays.
            if (e_fPrograss >= 1.0f)
            {
                m_bDrawTrailFinished = true;
                m_iNowTrailFinishedTick = DrawTrailFinishedTick;
            }

            // When the sprite is parked at 99999 the ratio is capped, so a finished draw returns
            // 1.
            m_fDirPrograss = (m_DirTransform.localPosition.x - m_fDrawEndX) / m_DrawSize.x;

            if (m_fDirPrograss > 1.0f)
                m_fDirPrograss = 1.0f;

            return m_fDirPrograss;
        }

        /// <summary>
        /// Rows with fewer than three ';' fields, such as an empty last line, are skipped, and
        /// fields that fail to parse become 0. The reversed branch yields the same rows in the
        /// opposite order.
        /// </summary>
        private void SetPixelPosData(TextAsset e_TextAsset,bool e_bReverse)
        {
            string[] Line = e_TextAsset.text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);
            string LineData = string.Empty;

            if (!e_bReverse)
            {
                for (int lopIndex = 0; lopIndex < Line.Length; ++lopIndex)
                {
                    LineData = Line[lopIndex];
                    string[] PixelPos = LineData.Split(';');
                    if (PixelPos.Length > 2)
                    {
                        UILineDataStruct.PixelPosData tmpPixelPosData = new UILineDataStruct.PixelPosData();

                        int.TryParse(PixelPos[0], out tmpPixelPosData.m_X);
                        int.TryParse(PixelPos[1], out tmpPixelPosData.m_Y1);
                        int.TryParse(PixelPos[2], out tmpPixelPosData.m_Y2);

                        m_PixelPosData.Add(tmpPixelPosData);
                    }
                }
            }
            else
            {
                for (int lopIndex = Line.Length - 1;lopIndex >= 0; --lopIndex )
                {
                    LineData = Line[lopIndex];
                    string[] PixelPos = LineData.Split(';');
                    if (PixelPos.Length > 2)
                    {
                        UILineDataStruct.PixelPosData tmpPixelPosData = new UILineDataStruct.PixelPosData();

                        int.TryParse(PixelPos[0], out tmpPixelPosData.m_X);
                        int.TryParse(PixelPos[1], out tmpPixelPosData.m_Y1);
                        int.TryParse(PixelPos[2], out tmpPixelPosData.m_Y2);

                        m_PixelPosData.Add(tmpPixelPosData);
                    }
                }
            }
        }

        public void Reset()
        {
            // Parks the sprite far off the draw area and hides every trail clone.
            m_LocalPos.x = 99999;
            m_LocalPos.y = 99999;
            m_DirTransform.localPosition = m_LocalPos;
            if (m_Trail != null)
            {
                m_Trail.SetAlpha(0);
            }
        }
    }

    /// <summary>
    /// Holds the trail clones that follow the direction sprite along a shared path list.
    /// </summary>
    public class UILineDirTrail
    {
        public class UILineDirTrailUnit
        {
            private UISprite m_Sprite;
            private int m_AniCount;
            private int m_AniStartIndex;
            private int m_AniEndIndex;

            private Transform m_Transform;
            private Vector2 m_DrawSize = Vector2.zero;
            private Vector3 m_LocalPos = Vector3.zero;

            /// <summary>
            /// These defaults are always replaced in the constructor.
            /// </summary>
            private float m_fHalfDrawWidth = 480f;
            private float m_fHalfDrawHeight = 360f;

            public UILineDirTrailUnit(UISprite e_Sprite, float e_fAlpha, float e_fDrawWidth, float e_fDrawHeight, int e_iDepth)
            {
                m_fHalfDrawWidth = (e_fDrawWidth / 2.0f);
                m_fHalfDrawHeight = (e_fDrawHeight / 2.0f);

                m_Sprite = e_Sprite;
                m_Transform = e_Sprite.transform;

                m_DrawSize = m_Sprite.localSize;

                SetAlpha(e_fAlpha);

                // Each later clone gets a lower depth, so clones further back draw beneath earlier
                // ones.
                m_Sprite.GetComponent<UIWidget>().depth -= e_iDepth;
                m_Transform.name = e_Sprite.transform.name + "_Trail";
            }

            public void SetAlpha(float e_fAlpha)
            {
                if (m_Sprite != null)
                {
                    m_Sprite.alpha = e_fAlpha;
                }
            }

            public void SetDrawPos(float e_fX, float e_fY1, float e_fY2,Vector3 e_fAngel)
            {
                m_LocalPos.x = e_fX - m_fHalfDrawWidth;
                // Same centring as GetDrawLocalPos, using the sprite's own height.
                m_LocalPos.y = e_fY1 + ((e_fY2 - e_fY1) - m_DrawSize.y) / 2.0f - m_fHalfDrawHeight + m_DrawSize.y / 2.0f;

                m_Transform.localPosition = m_LocalPos;

                m_Transform.localEulerAngles = e_fAngel;
            }
        }

        private List<UILineDirTrailUnit> m_Trails = new List<UILineDirTrailUnit>();
        private List<UILineDataStruct.PixelPosData> m_Path = new List<UILineDataStruct.PixelPosData>();
        public void SpawnTrail(int e_iCount, 
                                List<UILineDataStruct.PixelPosData> e_PathData, 
                                GameObject e_Parent, 
                                GameObject e_Dir, 
                                float e_fDrawWidth, 
                                float e_fDrawHeight)
        {
            UILineDirTrailUnit tmpTrail = null;
            for (int lopIndex = 0; lopIndex < e_iCount; ++lopIndex)
            {
                // Starting alpha is Lerp(1,0,k/count); with ten clones that is 1.0, 0.9, and so on
                // down to 0.1.
                tmpTrail = new UILineDirTrailUnit(NGUITools.AddChild(e_Parent, e_Dir).GetComponent<UISprite>(),Mathf.Lerp(1, 0, (float)m_Trails.Count / (float)e_iCount ), e_fDrawWidth, e_fDrawHeight, m_Trails.Count);
                m_Trails.Add(tmpTrail);
            }

            m_Path = e_PathData;
            // A negative progress sets every clone's alpha to 0 and skips positioning, so the
            // clones start hidden.
            Draw(-999, Vector3.zero);
        }

        public void Draw(float e_fPrograss,Vector3 e_Angel)
        {
            int tmpDrawIndex;
            float tmpFirstTrailAlpha = 1.0f;

            // With ten clones each one is 0.1 less opaque and 0.015 progress behind the one before
            // it. A clone whose progress falls below 0 keeps its last position, and one at or
            // below 0 is given alpha 0.
            float baseAlpha = 1.0f / m_Trails.Count;
            float prograssOffsetRate = 0.15f * (1.0f / m_Trails.Count);

            int lopIndex = 0;

            while (lopIndex < m_Trails.Count)
            {
                UILineDirTrailUnit tmpTrail = m_Trails[lopIndex];

                tmpTrail.SetAlpha(e_fPrograss > 0 ? tmpFirstTrailAlpha : 0);

                if (e_fPrograss >= 0)
                {
                    tmpDrawIndex = Mathf.FloorToInt(Mathf.Lerp(0f, (m_Path.Count - 1), e_fPrograss));
                    m_Trails[lopIndex].SetDrawPos(
                        m_Path[tmpDrawIndex].m_X,
                        m_Path[tmpDrawIndex].m_Y1,
                        m_Path[tmpDrawIndex].m_Y2,
                        e_Angel);
                }

                tmpFirstTrailAlpha -= baseAlpha;
                e_fPrograss -= prograssOffsetRate;

                lopIndex++;
            }
        }

        public void SetAlpha(float e_fAlpha)
        {
            // Clone k receives e_fAlpha minus k/count; with ten clones and 1.0 that gives 1.0,
            // 0.9, 0.8 and so on.
            float alphaOffsetRate = 1 / (float)m_Trails.Count;

            for (int lopIndex = 0; lopIndex < m_Trails.Count; ++lopIndex)
            {
                m_Trails[lopIndex].SetAlpha(e_fAlpha);
                e_fAlpha -= alphaOffsetRate;
            }

        }
    }
}
