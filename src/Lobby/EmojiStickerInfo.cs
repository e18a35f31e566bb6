using System;
using UnityEngine;

namespace Lobby
{
    public class EmojiStickerInfo : StickerInfo
    {
        protected char mPrefixChar;
        string mResourceName;
        string mHint;
        float mRatioToText;
        AnimatedSpriteResource mResource;

        /// <summary>
        /// Expects at least 8 tab-separated fields: prefix code, name, resource, group, hint,
        /// width, height and ratio. Empty fields are kept, so a blank column such as an empty hint
        /// keeps the fields after it in place.
        /// </summary>
        public EmojiStickerInfo(string data)
        {
            var split = data.Split(new[] { "\t" }, StringSplitOptions.None);
            mPrefixChar = Convert.ToChar(int.Parse(split[0]));
            mName = split[1];
            mResourceName = split[2];
            mGroupName = split[3];
            mHint = split[4];
            mWidth = int.Parse(split[5]);
            mHeight = int.Parse(split[6]);
            mRatioToText = float.Parse(split[7]);

            mResource = new AnimatedSpriteResource(mResourceName);
        }

        public char PrefixChar { get { return mPrefixChar; } }
        public string Hint { get { return mHint; } }
        public float RationToText { get { return mRatioToText; } }
        /// <summary>
        /// Counts the prefix character plus the name. For example, the name "ab" takes 3
        /// characters.
        /// </summary>
        public int CharCount { get { return mName.Length + 1; } }
        public AnimatedSpriteResource Resource { get { return mResource; } }

        /// <summary>
        /// Checks whether the prefix character followed by the name starts at offset. The length
        /// check comes first so reading the name cannot go past the end of the text.
        /// </summary>
        public bool IsMatch(string text, int offset)
        {
            int count = CharCount;
            if (text.Length - offset < count)
            {
                return false;
            }

            if (text[offset] != mPrefixChar)
            {
                return false;
            }

            offset++;
            for (int i = 0; i < mName.Length; ++i)
            {
                if (mName[i] != text[offset + i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
