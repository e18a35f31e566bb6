/*
 * Plays a gift effect's animation and sound and fires the Animator's "off" trigger after
 * m_fPlayTimeToStop seconds. Once the "Base Layer.off" state has played through, it destroys the
 * object and calls the end callback given to Play.
 */
using UnityEngine;

namespace Lobby{
public class GiftEffectSound : MonoBehaviour
{
    public Animator anim;
    public AudioClip sound;
    public bool loop;
    public delegate void onFnished();
    public float m_fPlayTimeToStop = 3.0f;

    private AudioSource source;
    private AnimatorStateInfo m_animState;
    private int m_nEndAnimatorStateHash;
    private int m_nLayerIndex = 0;
    private float m_fDefaultPlayTimeToStop = 5.0f; // reset value
    private float m_fTimer;
    private bool m_bReadyStop;

    private string m_sEndTrigger = "off";
    private string m_sEndAnimatorStateName = "Base Layer.off";

    onFnished m_onGiftEffectEnd;
    
    /// <summary>
    /// An object reactivated after the timer fired gets the trigger again, so it still reaches the
    /// end state.
    /// </summary>
    void OnEnable()
    {
        if (m_bReadyStop)
        {
            if (anim != null)
            {
                anim.SetTrigger(m_sEndTrigger);
            }
        }
    }

    void Update()
    {
        if (!m_bReadyStop)
        {
            m_fTimer += Time.deltaTime;
            if (m_fTimer >= m_fPlayTimeToStop)
            {
                m_bReadyStop = true;
                anim.SetTrigger(m_sEndTrigger);
            }
        }
        
        m_animState = anim.GetCurrentAnimatorStateInfo(m_nLayerIndex);
        if (m_animState.fullPathHash == m_nEndAnimatorStateHash)
        {
            // A normalizedTime above 1 means the off state has completed a full pass on layer 0.
            if (m_animState.normalizedTime > 1.0f)
            {
                Stop();
            }
        }
    }

    public void Play(onFnished _onFnished = null)
    {
        m_onGiftEffectEnd = _onFnished;
        m_nEndAnimatorStateHash = Animator.StringToHash(m_sEndAnimatorStateName);

        // A time of zero or less falls back to 5 seconds.
        if (m_fPlayTimeToStop <= 0.0f)
        {
            m_fPlayTimeToStop = m_fDefaultPlayTimeToStop;
        }

        PlaySound();
    }

    /// <summary>
    /// Destroy takes effect at frame end, so the sound stop and callback still run; the callback is
    /// cleared after one call.
    /// </summary>
    public void Stop()
    {
        Destroy(this.gameObject);
        StopSound();

        if (m_onGiftEffectEnd != null)
        {
            m_onGiftEffectEnd();
            m_onGiftEffectEnd = null;
        }
    }

    private void PlaySound()
    {
        if(sound != null)
        {
            source = SoundPlayer.PlaySound(sound, loop, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
        }
    }

    private void StopSound()
    {
        if(source != null)
        {
            source.Stop();
        }
    }
}
}
