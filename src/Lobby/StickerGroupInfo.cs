/*
 * Hold the data for sticker groups and the base type that the sticker kinds extend. A group row is
 * split on tabs with empty fields kept and needs at least seven fields. Its sticker list is
 * assigned afterwards through AllStickers and stays null until then.
 */
using System;

namespace Lobby
{
    public class StickerGroupInfo
    {
        protected string mName;
        protected string mHint;
        protected string mButtonNormalSp;
        protected string mButtonHoverSp;
        protected string mButtonPressSp;
        protected int mRowOfBrowser;
        protected int mColOfBrowser;
        protected StickerInfo[] mAllStickers;

        public StickerGroupInfo(string data)
        {
            var split = data.Split(new string[] { "\t" }, StringSplitOptions.None);
            mName = split[0];
            mHint = split[1];
            mButtonNormalSp = split[2];
            mButtonHoverSp = split[3];
            mButtonPressSp = split[4];
            // TryParse leaves the row or column count at 0 when the text is not a number, instead
            // of throwing.
            bool ret = int.TryParse(split[5], out mRowOfBrowser);
            ret = int.TryParse(split[6], out mColOfBrowser);
        }

        public string Name { get { return mName; } }
        public string Hint { get { return mHint; } }
        public string ButtonNormal { get { return mButtonNormalSp; } }
        public string ButtonHover { get { return mButtonHoverSp; } }
        public string ButtonPress { get { return mButtonPressSp; } }
        public int RowOfBrowser { get { return mRowOfBrowser; } }
        public int ColOfBrowser { get { return mColOfBrowser; } }

        public StickerInfo[] AllStickers { get { return mAllStickers; } set { mAllStickers = value; } }
    }

    public class StickerInfo : IDisposable
    {
        /// <summary>
        /// Set by subclass constructors from their data rows; this class only exposes them.
        /// </summary>
        protected string mName;
        protected string mGroupName;
        protected int mWidth;
        protected int mHeight;
        protected bool mDisposed;

        public StickerInfo()
        {
        }

        public string Name { get { return mName; } }
        public string GroupName { get { return mGroupName; } }
        public int Width { get { return mWidth; } }
        public int Height { get { return mHeight; } }

        /// <summary>
        /// Does nothing here; a subclass can override it, and Dispose() calls it with true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
