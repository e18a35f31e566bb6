/*
 * Stores a serializable description of a sprite animation: the sprite name, a frame count, the
 * frame index that triggers a callback and an optional byte play order. The three constructors set
 * the same fields and differ only in which values are passed in and which get defaults.
 */
using UnityEngine;
using System;

namespace Talvitix
{
    [Serializable]
    public struct SpriteData
    {
        public string SpriteName;

        public int iMaxCnt;

        // Call Back 되는 기준 Sprite Index
        public int iCallBackIdx;

        public bool isCallBack;

        public bool isPlayList;

        public byte[] playList;

        // SpriteData 구조체
        public SpriteData ( string _SPName, int _iMaxCnt, bool _isCallBack)
        {
            SpriteName      = _SPName;
            iMaxCnt         = _iMaxCnt;
            // With only a count given, the callback index is the last frame: iMaxCnt 8 gives 7,
            // and 0 gives -1.
            iCallBackIdx    = _iMaxCnt - 1;
            isCallBack      = _isCallBack;
            isPlayList      = false;
            // An empty array rather than null, so playList is non-null after these constructors.
            playList        = new byte[0];
        }

        public SpriteData(string _SPName, int _iMaxCnt, int _iCallBackIdx, bool _isCallBack)
        {
            SpriteName      = _SPName;
            iMaxCnt         = _iMaxCnt;
            iCallBackIdx    = _iCallBackIdx;
            isCallBack      = _isCallBack;
            isPlayList      = false;
            playList        = new byte[0];
        }

        /// <summary>
        /// Only this constructor can set isPlayList and supply a play order.
        /// </summary>
        public SpriteData(string _SPName, int _iMaxCnt, int _iCallBackIdx, bool _isCallBack, bool _isPlayList, byte[] _playList)
        {
            SpriteName      = _SPName;
            iMaxCnt         = _iMaxCnt;
            iCallBackIdx    = _iCallBackIdx;
            isCallBack      = _isCallBack;
            isPlayList      = _isPlayList;
            playList        = _playList;
        }
    }
}
