/*
 * Steps a UISprite through a list of sprite names, one tick() call at a time, using change points
 * that setInitAnimate builds from a per-frame tick interval. Callers first call setInitAnimate to
 * bind the sprite and build the timing, then load names with setPicStr, then start with play,
 * PlayFast or SetLoop and drive tick from outside. At the end of the list, tick either wraps and
 * raises m_funLoopFinish, or raises m_funFinish and then stops, replays once more or hides the
 * sprite. Which of these happens depends on the flags set through setInitAnimate, setPicStr,
 * setHide, setbReset and PlayLoopTimeCount. All three callbacks receive the m_iNo given at setup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Selmenex
{
    //=======================================================
    //   * Name      : CAnimate
    //   * Version   : 1.0
    //   * Date      : 2016/10/5
    //   * Content   : アニメーション用スクリプト
    //                  Ver1.0にて、実装完了
    //=======================================================
    public class CAnimate : MonoBehaviour
    {
        //	# Field

        private int m_iCurrentIndex;      // 現在の再生枚数（０）から（最終枚数）

        /// <summary>
        /// stop (when m_Reset is false) and ResetSprite index the first entry, so the array must
        /// hold at least one name by the time they run.
        /// </summary>
        public string[] m_aryPictures;    // スプライトが変更される再生枚数

        /// <summary>
        /// Read only by stop, and only while m_Reset is false: true writes the last name back into
        /// the sprite, false the first.
        /// </summary>
        private bool m_bInverse;          // 再生後の止めパネル(真はアニメーション終了後、最終パネルを表示)
        /// <summary>
        /// setInitAnimate and SetLoop set this true; setHide sets it false.
        /// </summary>
        private bool m_Reset;				// 再生後の止めパネル(真ならば、パネル切り替えによるリセットをしない。isActiveのみを切り替える。)

        private bool m_bHide;             // 非アクティブになるかのフラグ
        private bool m_bLoop;             // ループ再生のフラグ
        public bool m_bPlaying;           // 再生フラグ

        /// <summary>
        /// Counts tick calls since the last play, wrap or stop; compared against m_aryChangePoint
        /// to decide when to advance.
        /// </summary>
        private int m_iTickCount;         // ティック（再生の時間間隔）
        /// <summary>
        /// 切り替わるパネルを小さくする処理
        /// </summary>
        private bool m_bScale;
        /// <summary>
        /// アニメーション終了インデックス
        /// </summary>
        private int m_iNo;

        /// <summary>
        /// 動かすアニメの種類（ 0:無し 1:ジョグ当たり 2:盤面当たり）
        /// </summary>
        public int m_iAniKind;

        /// <summary>
        /// Signature shared by m_funFinish, m_funLoopFinish and m_funBoom; the int they receive is
        /// always m_iNo.
        /// </summary>
        public delegate void FUNDEF_FunFinish(int index);
        /*デリゲート型の格納用変数は、イベントを追加する時は、+=演算子を使用する*/
        public event FUNDEF_FunFinish m_funFinish;

        /*ループした時に呼び出される*/
        public event FUNDEF_FunFinish m_funLoopFinish;



        /// <summary>
        /// 時間計測用
        /// </summary>
        int m_iTimeCount;

        /// <summary>
        /// Raised by tick only when setInitAnimate was given bEX true, m_bSize is false and the
        /// frame index has just become 5.
        /// </summary>
        public event FUNDEF_FunFinish m_funBoom;              //メイン画面のボム画像表示コールバック
        /// <summary>
        /// When true, tick draws frames through setStatusSize, scaled by m_fSize; setSize sets
        /// both.
        /// </summary>
        public bool m_bSize;
        private bool m_bEx;
        public UISprite m_Sprite;                              // スプライト


        private List<float> m_aryChangePoint = new List<float>();
        public string sIconName = string.Empty;
        /// <summary>
        /// ピクセルパーフェクトを実行するか
        /// </summary>
        public bool bMakePixelPerfect = true;
        /// <summary>
        /// サイズ
        /// </summary>
        public float m_fSize;
        /// <summary>
        /// Set by PlayLoopTimeCount; while true, a non-looping run restarts at its first end and
        /// stops at its second, with m_iTimeCount counting the ends.
        /// </summary>
        bool m_loopTimeCount;

        // 初期化
        public void setInitAnimate(UISprite sprite, bool iloop, int iNo, float iTickCount, int iPicCount, bool bEX = false)
        {
            // オブジェクト(スプライト)指定
            m_Sprite = sprite;
            m_iCurrentIndex = 0;
            m_iNo = iNo;
            // setStatus reads m_aryPictures.Length, so the array must already be assigned; with no
            // names it changes nothing.
            setStatus(0);

            m_bLoop = iloop;
            m_bEx = bEX;

            // パネルが存在しなければ再生しない
            m_bPlaying = false;

            // ティック数初期化
            m_iTickCount = 0;

            // m_aryChangePoint is cleared and refilled, so a second call replaces the first set.
            // tick only reads the front of the list. With iTickCount 3 and
            // iPicCount 4 the points are 0, 3, 6 and 9.
            m_aryChangePoint.Clear();
            // With points 0, 3, 6, 9 and four names, tick advances to frame 1 on the first call (1
            // >= 0), to frame 2 at count 3 and to frame 3 at count 6, and ends at count 9, so
            // frame 0 lasts one tick and each later frame three.
            for (int i = 0; i < iPicCount; i++)
            {
                m_aryChangePoint.Add(i * iTickCount);
            }

            // ループ再生無効
            m_bHide = true;
            m_bInverse = false;
            m_Reset = true;
        }

        // 外部から、再生させるスプライト情報を受け付ける
        public void setPicStr(string[] bitmapDateSet, bool b = true, bool bInverse = false, bool bReset = true)
        {
            bool bChange = false;
            // With no names yet, an array of null entries makes the first-name comparison below
            // count as a change, so the new set is taken.
            if (m_aryPictures.Length == 0)
            {
                m_aryPictures = new string[bitmapDateSet.Length];
            }
            // Only a different first name counts as a new set; a set with the same first name
            // keeps the current array, frame and play state, and only the flags at the end are
            // updated.
            if (m_aryPictures[0] != bitmapDateSet[0])
            {
                bChange = true;
            }

            if (bChange)
            {
				m_iCurrentIndex = 0;

                m_aryPictures = bitmapDateSet;
                // sIconName takes the first seven characters of the first name, so that name needs
                // at least seven characters.
                sIconName = m_aryPictures[0].Substring(0, 7);
                setStatus(0);
                m_iTickCount = 0;
                // stop runs with the flags as they were before this call, since the new ones are
                // assigned only after it.
                if (m_bPlaying)
                {
                    stop();
                }
            }

            m_bHide = b;
            m_bInverse = bInverse;
            m_Reset = bReset;
        }

        /// <summary>
        /// ループアニメーション後、Loop(ループが終わるまで再生して、Loopが終わったら止める)
        /// </summary>
        public void PlayLoopTimeCount()
        {
            // Only arms the counted replay; it does not start playback itself, and m_funFinish
            // fires at each of the two ends.
            m_iTimeCount = 0;
            m_loopTimeCount = true;
        }

        public void setbReset(bool b)
        {
            m_Reset = b;
        }

        public void setHide(bool b)
        {
            // With m_Reset off, stop writes frame 0 or the last frame back into the sprite even
            // when it stays visible.
            m_bHide = b;
            m_Reset = false;
        }

        // 外部から、再生させるスプライト情報を受け付ける
        public void setPicStr(List<string> bitmapDateSet, bool b)
        {
			// Unlike the array overload, this replaces the names with a copy of the list and
			// rewinds to frame 0 on every call, without stopping playback or changing m_bInverse
			// or m_Reset.
			m_iCurrentIndex = 0;

			m_aryPictures = new string[bitmapDateSet.Count];

			for (int i = 0; i < bitmapDateSet.Count; i++)
			{
				m_aryPictures[i] = bitmapDateSet[i];
			}

			setStatus(0);
			m_iTickCount = 0;

			m_bHide = b;
		}

		public void setSize(float size)
		{
			// setSize only ever turns m_bSize on.
			m_fSize = size;
			m_bSize = true;
		}

        public void setStatus(int newStatus)
        {
			// Indexes at or past the end are ignored, leaving the sprite and m_iCurrentIndex
			// unchanged; PlayFast's index 10 with ten names changes nothing here.
			if (newStatus < m_aryPictures.Length)
			{
				m_Sprite.spriteName = m_aryPictures[newStatus];
                if(bMakePixelPerfect)
				    m_Sprite.MakePixelPerfect();
				m_iCurrentIndex = newStatus;
			}
		}

		public void setStatusSize(int newStatus)
		{
			if (newStatus < m_aryPictures.Length)
			{
				m_Sprite.spriteName = m_aryPictures[newStatus];
				m_Sprite.MakePixelPerfect();
				// Scaling starts from the pixel-perfect size, which is applied here whatever
				// bMakePixelPerfect says: 200×100 with m_fSize 0.5 gives 100×50, and the int cast
				// drops fractions.
				m_Sprite.width = (int)(m_Sprite.width * m_fSize);
				m_Sprite.height = (int)(m_Sprite.height * m_fSize);

				m_iCurrentIndex = newStatus;
			}
		}

		// 再生カウント（ティック）
		public void tick()
		{
            // Each call advances one tick; nothing in this class advances playback without an
            // outside call.
            if (m_bPlaying)
            {
                m_iTickCount = m_iTickCount + 1;
                
                // m_aryChangePoint holds one point per picture count given to setInitAnimate, read
                // at the index of the frame now shown.
                if (m_iTickCount >= m_aryChangePoint[m_iCurrentIndex])
                {
                    m_iCurrentIndex = m_iCurrentIndex + 1;

                    // Reaching the count of names means the last frame has had its time; that
                    // index is never drawn.
                    if (m_iCurrentIndex == m_aryPictures.Length)
                    {
                        if (m_bLoop)
						{
							// Wrapping restarts the count, redraws frame 0 and reports the loop,
							// while m_bPlaying stays true.
							m_iTickCount = 0;
							m_iCurrentIndex = 0;

							if (!m_bSize)
							{
								setStatus(m_iCurrentIndex);
							}
							else
							{
								setStatusSize(m_iCurrentIndex);
							}

							if (m_funLoopFinish != null)
							{
								m_funLoopFinish(m_iNo);
							}
						}
						else
						{
							// m_funFinish fires before stop, so a handler still sees m_bPlaying
							// true.
							if (m_funFinish != null)
							{
								m_funFinish(m_iNo);
							}
                            
						    if(m_loopTimeCount == false)
                            {
                                stop();
                            }
                            else if(m_loopTimeCount == true)
                            {
                                m_iTimeCount++;
                                // First end: m_iTimeCount becomes 1 and play restarts from frame
                                // 0; second end: it reaches 2, the flag clears and the animation
                                // stops.
                                if (m_iTimeCount >= 2)
                                {
                                    m_loopTimeCount = false;
                                    m_iTimeCount = 0;
                                    stop();
                                }
                                else
                                {
                                    play();
                                }
                            }
						}
                    }
                    else
                    {
                        if (!m_bSize)
                        {
                            setStatus(m_iCurrentIndex);

                            // m_funBoom fires only on the unscaled path, right after frame 5 is
                            // drawn.
                            if (m_bEx && m_iCurrentIndex == 5)
                            {
                                if (m_funBoom != null)
                                {
                                    m_funBoom(m_iNo);
                                }
                            }
                        }
                        else
                        {
                            setStatusSize(m_iCurrentIndex);
                        }
                    }
                }
            }
        }

        //ループ設定
        public void SetLoop(bool b)
        {
            // Rewinds to frame 0 and stops. Passing true restarts playback at once and sets
            // m_Reset, but unlike play it does not activate the sprite's GameObject.
            m_bLoop = b;
            setStatus(0);

            // ループ再生無効の場合
            m_bPlaying = false;
            m_iTickCount = 0;

            if (b == true)
            {
                m_bPlaying = true;
                m_Reset = true;
            }
        }

        public bool getLoop()
        {
            return m_bLoop;
        }

        //	# 再生

        public void play()
        {
            // オブジェクト(スプライト)表示
            m_Sprite.gameObject.SetActive(true);

            // 再生中フラグ立て
            m_bPlaying = true;

            // データ初期化
            setStatus(0);
            m_iTickCount = 0;
            // setStatus(0) already sets the index when names exist; this assignment also covers an
            // empty name list.
            m_iCurrentIndex = 0;
        }

        // 一致の軌跡用
        public void PlayFast()
        {
            // オブジェクト(スプライト)表示
            m_Sprite.gameObject.SetActive(true);

            // 再生中フラグ立て
            m_bPlaying = true;

            // データ初期化
            setStatus(10);
            // Starts at frame 10 with the count already at 10, skipping the earlier frames; tick
            // then reads change point 10, so setInitAnimate needs a picture count of at least
            // eleven.
            m_iTickCount = 10;
            m_iCurrentIndex = 10;
        }

        //	# 停止

        public void stop()
        {
            // m_bHide takes precedence: frame 0 is drawn and the GameObject deactivated. Otherwise
            // frame 0 is drawn only when m_Reset is false.
            if (m_bHide)
            {
                setStatus(0);
                m_Sprite.gameObject.SetActive(false);
            }
            else if (!m_Reset)
            {
                setStatus(0);
            }

            // With m_Reset false, the name is overwritten again, without MakePixelPerfect: the
            // first name, or the last when m_bInverse is true. With m_Reset true and m_bHide
            // false, the last drawn frame stays.
            if (!m_Reset)
            {
                if (!m_bInverse)
                {
                    m_Sprite.spriteName = m_aryPictures[0];
                }
                else
                {
                    m_Sprite.spriteName = m_aryPictures[m_aryPictures.Length - 1];
                }
            }

            m_bPlaying = false;
            m_iTickCount = 0;
        }

		public void ResetSprite()
		{
			// Sets the first name directly, leaving m_iCurrentIndex and the sprite size as they
			// are.
			m_Sprite.spriteName = m_aryPictures[0];
		}

		public int getCurrentIndex()
		{
			return m_iCurrentIndex;
		}
	}
}
