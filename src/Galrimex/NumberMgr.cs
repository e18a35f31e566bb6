using UnityEngine;

namespace Galrimex
{
    /// <summary>
    /// Writes a number (or a short text such as "X150" or "+300") with one digit sprite per
    /// character: character c shows sprite prefix + c, where prefix is the one given or m_sPrefix.
    /// Digits are filled from the left; unused ones and a cleared number are hidden.
    /// </summary>
    public class NumberMgr : MonoBehaviour
    {
        public UISprite[] m_Digits;
        public string m_sPrefix = string.Empty;
        /// <summary>
        /// Distance between two digits; the row is centred on this object.
        /// </summary>
        public float m_fSpace = 20f;

        public void SetNum(int num)
        {
            SetNum(num.ToString(), string.Empty);
        }

        public void SetNum(int num, string prefix)
        {
            SetNum(num.ToString(), prefix);
        }

        public void SetNum(string text, string prefix)
        {
            if (string.IsNullOrEmpty(prefix))
                prefix = m_sPrefix;
            int count = Mathf.Min(text.Length, m_Digits.Length);
            float left = -(count - 1) * m_fSpace / 2f;
            for (int i = 0; i < m_Digits.Length; i++)
            {
                if (i < count)
                {
                    m_Digits[i].spriteName = prefix + text[i];
                    m_Digits[i].transform.localPosition = new Vector3(left + i * m_fSpace, 0f, 0f);
                    m_Digits[i].alpha = 1f;
                }
                else
                {
                    m_Digits[i].alpha = 0f;
                }
            }
        }

        public void Clear()
        {
            for (int i = 0; i < m_Digits.Length; i++)
                m_Digits[i].alpha = 0f;
        }
    }

    /// <summary>
    /// Big-endian readers of Game58Data's packet, as A.NetUtil reads them.
    /// </summary>
    public static class ByteUtil
    {
        public static int ReadInt32(byte[] data, int index)
        {
            return A.NetUtil.ReadInt(data, index);
        }
    }

    /// <summary>
    /// The winning-icon animations over the 15 reel cells (three per reel): Set takes the cells'
    /// icons, Play animates the flagged cells, SetFrame / SetSpecialFrame light the win and the
    /// special (expectation) frames.
    /// </summary>
    public class IconAni : MonoBehaviour
    {
        public UISprite[] m_Icons = new UISprite[15];
        public UISprite[] m_Frames = new UISprite[15];
        public UISprite[] m_SpecialFrames = new UISprite[15];
        public string m_sIconPrefix = "icon_";
        public string m_sFreeIconPrefix = "icon_free_";
        private int[] m_IconIds = new int[15];
        private bool m_bFree;

        public void Set(int[] icons, bool free)
        {
            for (int i = 0; i < m_IconIds.Length && i < icons.Length; i++)
                m_IconIds[i] = icons[i];
            m_bFree = free;
        }

        public void Play(bool[] ani)
        {
            for (int i = 0; i < m_Icons.Length; i++)
            {
                if (m_Icons[i] == null)
                    continue;
                m_Icons[i].spriteName = (m_bFree ? m_sFreeIconPrefix : m_sIconPrefix) + m_IconIds[i];
                m_Icons[i].gameObject.SetActive(ani[i]);
            }
        }

        public void Stop()
        {
            for (int i = 0; i < m_Icons.Length; i++)
            {
                if (m_Icons[i] != null)
                    m_Icons[i].gameObject.SetActive(false);
                if (m_Frames[i] != null)
                    m_Frames[i].gameObject.SetActive(false);
            }
        }

        public void SetFrame(bool[] frame)
        {
            Show(m_Frames, frame);
        }

        public void SetSpecialFrame(bool[] frame)
        {
            Show(m_SpecialFrames, frame);
        }

        public void StopSpecialFrame()
        {
            Show(m_SpecialFrames, new bool[m_SpecialFrames.Length]);
        }

        private void Show(UISprite[] sprites, bool[] on)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i] != null)
                    sprites[i].gameObject.SetActive(on[i]);
            }
        }
    }

    /// <summary>
    /// The dance show of a big or super win: shown by Play, hidden by Reset.
    /// </summary>
    public class BigWinShow : MonoBehaviour
    {
        public Animator m_Ani;

        public void Play()
        {
            gameObject.SetActive(true);
            if (m_Ani != null)
                m_Ani.Play("play");
        }

        public void Reset()
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The background: the free game's one while free spins run, the normal one otherwise.
    /// </summary>
    public class MainBG : MonoBehaviour
    {
        public GameObject m_NormalBG;
        public GameObject m_FreeBG;

        public void SetBG(bool free)
        {
            if (m_NormalBG != null)
                m_NormalBG.SetActive(!free);
            if (m_FreeBG != null)
                m_FreeBG.SetActive(free);
        }
    }
}
