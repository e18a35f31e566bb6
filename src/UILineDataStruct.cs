/*
 * Nests a serializable struct holding one X and two Y integer positions.
 */
using System;
using UnityEngine;

public class UILineDataStruct
{
    /// <summary>
    /// Serializable lets Unity save these public fields.
    /// </summary>
    [Serializable]
    public struct PixelPosData
    {
        public int m_X;
        public int m_Y1;
        public int m_Y2;
    }
}
