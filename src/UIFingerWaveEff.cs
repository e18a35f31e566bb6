/*
 * Moves a finger transform back and forth between m_From and m_To, advancing one interpolation
 * step per Update over m_Ticks frames. The wave particle system plays each time the finger reaches
 * m_To. Reset restarts the motion on the leg toward m_To.
 */
using UnityEngine;

public class UIFingerWaveEff : MonoBehaviour
{
    public Transform m_FingerTrans;
    public ParticleSystem m_Wave;
    public Vector3 m_To;
    public Vector3 m_From;
    public float m_Ticks;
    private float m_CurTicks;
    private Vector3 m_CacheTo;
    private Vector3 m_CacheFrom;
    private Vector3 m_CurTo;
    private Vector3 m_CurFrom;
    private bool m_bTargetFrom;

    void Update()
    {
        if (m_CurTicks < m_Ticks)
        {
            // The fraction is m_CurTicks / m_Ticks. With m_Ticks 10 it runs from 0.1 to 0.9, then
            // the else branch snaps to the endpoint. Speed therefore depends on frame rate.
            m_FingerTrans.localPosition = Vector3.Lerp(m_CurFrom, m_CurTo, m_CurTicks / m_Ticks);
            m_CurTicks++;
        }
        else
        {
            m_FingerTrans.localPosition = m_CurTo;
            // m_bTargetFrom is true while the current leg heads to m_From. It is false when the
            // leg just finished at m_To, and that case plays the wave.
            if (m_bTargetFrom)
            {
                m_CurTo = m_To;
                m_CurFrom = m_From;
                m_bTargetFrom = false;
            }
            else
            {
                m_CurTo = m_From;
                m_CurFrom = m_To;
                m_bTargetFrom = true;
                m_Wave.Play();
            }

            // The count restarts at 1 because the fraction 0 would repeat the endpoint just set.
            m_CurTicks = 1;
        }
    }

    public void Reset()
    {
        m_CurTicks = 1;
        m_bTargetFrom = false;
        m_CurTo = m_To;
        m_CurFrom = m_From;
        m_FingerTrans.localPosition = Vector3.Lerp(m_CurFrom, m_CurTo, m_CurTicks / m_Ticks);
    }
}
