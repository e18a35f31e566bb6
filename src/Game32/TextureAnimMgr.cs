/*
 * Plays the AniTexture frames on the attached UITexture, also in the editor, one frame each
 * fTimeDelay seconds of real time, unaffected by time scale. Setting bPlay starts a run in
 * LateUpdate, and Update advances to an end bound: nCycleEndIndex, or the array length when that
 * is -1. With bEndStop the run continues to the last texture and stops there; without it the
 * frames loop from the cycle start back up to the bound.
 */
using UnityEngine;

namespace Game32 {

    [ExecuteInEditMode]
    public class TextureAnimMgr : MonoBehaviour{
        public int nStartIndex;
        public float fTimeDelay = 0.033f;
        public bool bPlay;
        public bool bEndStop = true;
        public int nCycleStartIndex = -1;
        public int nCycleEndIndex = -1;
        public Texture2D[] AniTexture;
        public bool bAtuoFindAll;

        private int nNowIndex;
        private int nNowEndIndex;
        float fLastChangeTime = 0f;
        private bool _bStart = false;
        UITexture _Texture;

        void Awake()
        {
            _Texture = GetComponent<UITexture>();
            nNowEndIndex = nCycleEndIndex;
            if (nCycleEndIndex == -1)
            {
                nNowEndIndex = AniTexture.Length;
            }
        }

        #region Method
        void Start()
        {
            nNowIndex = nStartIndex;
            fLastChangeTime = Time.realtimeSinceStartup;
        }

        void Update()
        {
            if (_bStart)
            {
                if (Time.realtimeSinceStartup - fLastChangeTime > fTimeDelay)
                {
                    // Adding the delay instead of taking the current time keeps the cadence
                    // steady; at most one frame advances per Update.
                    fLastChangeTime += fTimeDelay;
                    // The index advances before drawing, so a run started from nStartIndex first
                    // shows nStartIndex + 1.
                    nNowIndex++;
                    if (nNowIndex < nNowEndIndex)
                    {
                        _Texture.mainTexture = AniTexture[nNowIndex];
                    }
                    else
                    {
                        if (bEndStop)
                        {
                            // E.g. with 20 textures and nCycleEndIndex 10, indices up to 9 play;
                            // then the bound widens to 20, so 10 to 19 play, and at 20 the run
                            // stops on index 19.
                            if (nNowEndIndex != AniTexture.Length)
                            {
                                nNowEndIndex = AniTexture.Length;
                                if (nNowIndex < nNowEndIndex)
                                {
                                    _Texture.mainTexture = AniTexture[nNowIndex];
                                }
                            }
                            else
                            {
                                _bStart = false;
                                nNowIndex = AniTexture.Length - 1;
                            }
                        }
                        else
                        {
                            if (nCycleStartIndex == -1)
                            {
                                nNowIndex = nStartIndex;
                            }
                            else
                            {
                                nNowIndex = nCycleStartIndex;
                            }
                            _Texture.mainTexture = AniTexture[nNowIndex];
                        }
                    }
                }
            }
        }

        void LateUpdate()
        {
            if (bPlay)
            {
                bPlay = false;
                nNowEndIndex = nCycleEndIndex;
                if (nCycleEndIndex == -1)
                {
                    nNowEndIndex = AniTexture.Length;
                }
                _bStart = true;
                fLastChangeTime = Time.realtimeSinceStartup;
            }
        }
        #endregion

        public void ReSet()
        {
            nNowIndex = nStartIndex;
            nNowEndIndex = nCycleEndIndex;
            if (nCycleEndIndex == -1)
            {
                nNowEndIndex = AniTexture.Length;
            }
            _Texture.mainTexture = AniTexture[nNowIndex];
        }


        public bool IsEnd()
        {
            // With bEndStop this is true only when no run is active or pending; without it the
            // result is always true, since a looping run never ends.
            return (bEndStop && _bStart == false && bPlay == false) ? true : !bEndStop;
        }
    }
}
