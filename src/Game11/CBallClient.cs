using System.Collections.Generic;
using UnityEngine;

namespace Game11
{
    /// <summary>
    /// One ball on the plate as CCollisionManager simulates it: position, heading and drive, the
    /// path points still to reach, and its state (0 idle, 1 rolling, 2 in a hole, 3 finished).
    /// Headings follow CCollisionManager: 0 is +Y and angles grow toward +X.
    /// </summary>
    public class CBallClient
    {
        public int m編號;
        public float X;
        public float Y;
        public float m衝力;
        public float m目前徑度;
        public float m目前半徑;
        public int m狀態;
        public int m入洞號碼;
        public int m目前影格;
        /// <summary>Frame from which the rim pulls harder toward the centre.</summary>
        public int m引力加強點 = 600;
        public float 上次x;
        public float 上次y;
        public float 上次半徑;
        public float 上次徑度;
        public List<CBallPacket> 路線col = new List<CBallPacket>();

        public CBallClient(int index)
        {
            m編號 = index;
        }

        public Vector2 Pos
        {
            get { return new Vector2(X, Y); }
            set
            {
                X = value.x;
                Y = value.y;
            }
        }

        /// <summary>Moves the ball by 力 along heading 徑度.</summary>
        public void 施力(float 徑度, float 力)
        {
            X += 力 * Mathf.Sin(徑度);
            Y += 力 * Mathf.Cos(徑度);
        }

        /// <summary>
        /// Puts the ball on a path point: its position, heading, drive and frame, and sets it
        /// rolling.
        /// </summary>
        public void 開球設定(float x, float y, float 徑度, float 衝力, int 影格)
        {
            X = x;
            Y = y;
            m目前徑度 = 徑度;
            m衝力 = 衝力;
            m目前影格 = 影格;
            m目前半徑 = Mathf.Sqrt(X * X + Y * Y);
            m狀態 = 1;
        }
    }
}
