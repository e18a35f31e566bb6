/*
 * Wraps one flying ParablaAnim with its effect objects. SetParablaAnim passes on only the x and y
 * of the two points, and StartParablaMove shows the ball and starts the flight. When the flight
 * ends, AnimOver shows the burst and forwards the event through onParablaAnimOver.
 */
using UnityEngine;

namespace Lanririo
{
	public class ParablaUnit : MonoBehaviour
	{
        public ParablaAnim m_ParablaAnim;

        public GameObject m_EffectBall;
        public GameObject m_EffectBoom;
        public ParticleSystem[] m_Smoke = new ParticleSystem[2];

        // 动画结束回调
        public delegate void m_delegate();
        public m_delegate onParablaAnimOver;

        void Start()
		{
            m_ParablaAnim.onAnimOver = AnimOver;
		}

        // 设置 点位置
        public void SetParablaAnim(Vector3 _StartPos,Vector3 _TargetPos)
        {
            m_ParablaAnim.setValue(_StartPos.x,_StartPos.y,_TargetPos.x,_TargetPos.y);
        }

        public void StartParablaMove()
        {
            m_EffectBall.SetActive(true);
            m_ParablaAnim.setMove();
        }

        public void CloseEffectBall()
        {
            // Zero alpha applies to particles emitted from now on, so the smoke fades as existing
            // particles expire rather than vanishing at once.
            Color _NoColor = new Color(1, 1, 1, 0);
            var _Smoke_0 = m_Smoke[0].main;
            _Smoke_0.startColor = _NoColor;
            var _Smoke_1 = m_Smoke[1].main;
            _Smoke_1.startColor = _NoColor;
        }

        public void AnimOver()
        {
            m_EffectBoom.SetActive(true);

            if (onParablaAnimOver!= null)
            {
                onParablaAnimOver();
            }
        }

	}
}
