/*
 * Plays a frame animation on a UISprite by stepping through the sorted atlas sprite names that
 * start with m_sNamePrefix. Play sets the frame range and shows the first frame at once; Update
 * then advances one frame every m_iDelayTick frames and, at the end of the range, raises OnFinish
 * in One mode, restarts in Loop mode or turns around in PingPong mode. FadeIn and FadeOut change
 * the alpha by 0.1 per frame, but only while an animation runs, because Update returns before
 * UpdateAlpha otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game34
{
	public class CPicPlayer : MonoBehaviour
	{
		public delegate void VoidDelegate();
		public VoidDelegate OnFinish;

		public enum enuAniType
		{
			One,
			Loop,
			PingPong,
		}
		public string m_sNamePrefix;
		public int m_iDelayTick = 1;
		public bool m_bReversion;
		public enuAniType m_AniType;

		List<string> m_listSpriteName = new List<string>();

		UISprite m_sprite;

		int m_iTickTime;

		bool m_bAction;
		int m_iIndex;

		int m_iAlphaStep;

		int m_iStartIndex;
		int m_iEndIndex;

		void Awake()
		{
			RebuildSpriteList();
		}

		void Update()
		{
			if (!m_bAction) {
				return;
			}

			UpdateAlpha();

			if (0 == m_iTickTime % m_iDelayTick) {
				if (m_iIndex >= m_iEndIndex) {
					if (enuAniType.One == m_AniType) {
						m_bAction = false;

						if (null != OnFinish) {
							OnFinish();
						}
						return;
					} else if (enuAniType.PingPong == m_AniType) {
						m_bReversion = !m_bReversion;

						// Ping-pong mirrors the range, since reversed play reads the list from the
						// end: with 10 names, start 2 and index 10, the new end is 8 and start and
						// index become 0.
						m_iEndIndex = m_listSpriteName.Count - m_iStartIndex;
						m_iStartIndex = m_listSpriteName.Count - m_iIndex;
						m_iIndex = m_iStartIndex;

						if (m_bReversion) {
							m_iDelayTick = 6;
						} else {
							m_iDelayTick = 3;
						}
					} else {
						m_iIndex = m_iStartIndex;
					}
				}

				if (m_bReversion) {
					m_sprite.spriteName = m_listSpriteName [m_listSpriteName.Count - 1 - m_iIndex];
				} else {
					m_sprite.spriteName = m_listSpriteName [m_iIndex];
				}
				m_iIndex += 1;
			}

			m_iTickTime += 1;
		}

		public void Play(bool bShow = true, int iStartIndex = 0, int iEndIndex = -1)
		{
			if (m_listSpriteName.Count < 1) {
				RebuildSpriteList();
			}

			m_iIndex = iStartIndex;
			m_iTickTime = 0;
			m_bAction = true;

			m_iStartIndex = iStartIndex;
			if (-1 == iEndIndex) {
				m_iEndIndex = m_listSpriteName.Count;
			} else {
				// iEndIndex is inclusive and -1 means the whole list, so Play(true, 16) shows
				// frames 16 through the last.
				m_iEndIndex = iEndIndex + 1;
			}

			if (m_bReversion) {
				m_sprite.spriteName = m_listSpriteName [m_listSpriteName.Count - 1 - m_iIndex];
			} else {
				m_sprite.spriteName = m_listSpriteName [m_iIndex];
			}
			// bShow only sets the alpha; the object is activated either way.
			m_sprite.alpha = bShow ? 1 : 0;
			gameObject.SetActive(true);
		}

		public void FadeIn()
		{
			m_sprite.alpha = 0f;
			gameObject.SetActive (true);

			m_iAlphaStep = 1;
		}

		public void FadeOut()
		{
			m_sprite.alpha = 1f;

			m_iAlphaStep = 2;
		}

		void RebuildSpriteList()
		{
			if (null == m_sprite) {
				m_sprite = GetComponent<UISprite> ();
			}

			m_listSpriteName.Clear();
			if (null != m_sprite) {
				if (null != m_sprite.atlas) {
					List<UISpriteData> data = m_sprite.atlas.spriteList;
					for (int i = 0, j = data.Count; i < j; ++i) {
						UISpriteData s = data[i];
						// A null or empty prefix keeps every sprite in the atlas. The sort
						// compares strings, so frame numbers need zero padding to play in order,
						// e.g. _10 sorts before _2.
						if (!string.IsNullOrEmpty(m_sNamePrefix)) {
							if (!s.name.StartsWith(m_sNamePrefix)) {
								continue;
							}
						}
						m_listSpriteName.Add(s.name);
					}

					m_listSpriteName.Sort();
				}
			}
		}

		void UpdateAlpha()
		{
			if (0 == m_iAlphaStep) {
				return;
			}

			if (1 == m_iAlphaStep) {
				m_sprite.alpha += 0.1f;
				if (1f <= m_sprite.alpha) {
					m_iAlphaStep = 0;
				}
			} else if (2 == m_iAlphaStep) {
				m_sprite.alpha -= 0.1f;
				if (0 >= m_sprite.alpha) {
					m_iAlphaStep = 0;
					// Reaching zero also deactivates the object, which stops its Update until Play
					// or FadeIn activates it again.
					gameObject.SetActive(false);
				}
			}
		}
	}
}
