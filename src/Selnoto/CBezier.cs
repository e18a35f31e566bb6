/*
 * Computes a point on a cubic Bezier curve from four 2D control points by writing each axis as
 * a·t³ + b·t² + c·t + P0.
 */
using UnityEngine;
//------------------------------------------------------------------------------
// 베지어 곡선 클래스 
//------------------------------------------------------------------------------
namespace Selnoto
{
    public class CBezier
    {
        // 4개의 2차원 벡터 공간으로 만들어지는 베지어 곡선
        private Vector2[] m_aryPos;
        // Constructer
        public CBezier()
        {
        }
        // 4개의 점 위치와 이동 시간으로 새로운 위치를 계산 한다.
        public Vector2 getPointBezier(ref Vector2[] aryPos, float t)
        {
            Vector2 pt;
            float ax; float bx; float cx; float ay; float by; float cy;
            // The coefficients are c = 3(P1−P0), b = 3(P2−P1)−c and a = P3−P0−c−b. Indices 0 to 3
            // are read, so the array needs at least four points.
            cx = 3.0f * (aryPos[1].x - aryPos[0].x);
            bx = 3.0f * (aryPos[2].x - aryPos[1].x) - cx;
            ax = aryPos[3].x - aryPos[0].x - cx - bx;
            cy = 3.0f * (aryPos[1].y - aryPos[0].y);
            by = 3.0f * (aryPos[2].y - aryPos[1].y) - cy;
            ay = aryPos[3].y - aryPos[0].y - cy - by;
            float tSquared = t * t;
            float tCubed = tSquared * t;
            // t is not clamped. At t=0 the result is P0, and at t=1 the sum a+b+c+P0 reduces to
            // P3.
            pt.x = (ax * tCubed) + (bx * tSquared) + (cx * t) + aryPos[0].x;
            pt.y = (ay * tCubed) + (by * tSquared) + (cy * t) + aryPos[0].y;
            return pt;
        }
    }
}
