/*
 * Animates one slot reel made of a vertical column of icon sprites. run starts a state machine in
 * Update that moves through SPEEDUP, RUN, SLOWDOWN, SHOCK and STOP and then back to IDLE; all
 * speeds are applied per frame and are not scaled by frame time. While the reel moves, CurrentHead
 * is lowered each frame, and whenever it passes minus half an icon height the column shifts by one
 * slot: the sprite indices move down and a new index enters at the top. That index is random while
 * spinning and is taken from the end array while slowing down. The owner learns of progress
 * through two callbacks, both of which receive the unit index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
namespace Public
{
    public class SlotBarUnit : MonoBehaviour
    {
        /// <summary>
        /// Icon sprites from the top of the column to the bottom. Awake reads the first one's
        /// height, so at least one icon is required. Icon 1 is the one updatePosition places at
        /// CurrentHead.
        /// </summary>
        [SerializeField]
        UISprite[] Icons;

        public delegate void AniEndCallBack(int Index);

        public delegate void ChangeTypeCallBack(int Index, BarType type);

        [SerializeField]
        private SlotBarPropertyFormat PropertyFormat;

        private AniEndCallBack CallBack; //停止時呼叫
        private ChangeTypeCallBack ChangeTypeCall; //轉動狀態改變時呼叫

        private BarType State;
        /// <summary>
        /// True when the end array has exactly getCenterLength entries. In that case the end
        /// indices are built by createStaggeredEndIndexArray and the final column rests half an
        /// icon lower.
        /// </summary>
        private bool IsOpenStaggered = false;

        /// <summary>
        /// Sprite index shown by each icon, in the same order as Icons. Slot 0 receives each new
        /// index and the others shift down.
        /// </summary>
        private int[] IconSpriteIndexs;
        /// <summary>
        /// Indices are fed into the top slot one at a time while slowing down, so the last entry
        /// ends up in the top icon.
        /// </summary>
        private int[] EndIconIndexs;

        /// <summary>
        /// Next EndIconIndexs entry to feed; once it reaches that array's length, SLOWDOWN ends.
        /// </summary>
        private int EndIndex = 0;
        /// <summary>
        /// -1 means unset. With -1 the stop callback is skipped, but the type-change callback still
        /// receives -1.
        /// </summary>
        private int UnitIndex = -1;

        /// <summary>
        /// Random indices run from IconKindMin up to, but not including, IconKindMax.
        /// </summary>
        private int IconKindMin;
        private int IconKindMax;
        private bool canRepeatIcon = true;

        /// <summary>
        /// Icon local positions captured by initPostion; resetIconPosition uses them as the rest
        /// layout.
        /// </summary>
        private Vector3[] BasePositions;
        private float CurrentSpeed = 0f;
        /// <summary>
        /// Vertical offset of the column. updatePosition puts icon 1 at this y and spaces the
        /// others one SpriteHeight apart. Movement lowers it, and each shift raises it by
        /// SpriteHeight.
        /// </summary>
        private float CurrentHead = 0f;

        private float HalfHeight;
        private float SpriteHeight;
        private float Space = 0f; //Icon間格

        private string SpriteTitle = "icon";
        private string TurboSymbol = "x";
        /// <summary>
        /// Phase of the shake cosine in radians, advanced by ShcokPower on every SHOCK frame.
        /// </summary>
        private float StopDegree = 0f;

        private bool isTurbo = false;
        /// <summary>
        /// Set when stop() is called outside RUN. It is consumed when speed-up reaches MaxSpeed, or
        /// cleared by reset.
        /// </summary>
        private bool isNeedToAutoStop = false;

        public enum BarType
        {
            IDLE, //待機
            SPEEDUP, //加速
            RUN, //轉動
            SLOWDOWN, //減速
            SHOCK, //減速後震動
            STOP, //停止
        }

        /// <summary>
        /// Per-frame tuning. From a start of 1, speed is multiplied by SpeedUp each frame until it
        /// exceeds MaxSpeed. ShockStopSpeed multiplies speed on each shake frame, and ShcokPower is
        /// the shake's phase step in radians.
        /// </summary>
        [Serializable]
        public class SlotBarPropertyFormat
        {
            public float StopDegree = 0;
            public float RunSpeed = 90f;
            public float SpeedUp = 1.5f;
            public float ShockStopSpeed = 0.5f;
            public float ShcokPower = 0.8f;
            public float MaxSpeed = 90f;
        }


        /// <summary>
        /// Scratch vector shared by updatePosition and resetHeadToChangeIconSprite; whatever x and
        /// z it holds are carried to every icon that updatePosition places.
        /// </summary>
        private Vector3 FixPos = Vector3.zero;

        public bool IsTurbo
        {
            get { return this.isTurbo; }
            set { this.isTurbo = value; }
        }

        public bool CanRepeatIcon
        {
            get { return this.canRepeatIcon; }
            set { this.canRepeatIcon = value; }
        }

        public bool IsIdle
        {
            get { return this.State == BarType.IDLE; }
        }

        public bool IsRunning
        {
            get { return this.State == BarType.RUN; }
        }

        /// <summary>
        /// Setting a gap adds half of it to HalfHeight and all of it to SpriteHeight, on top of
        /// their current values. It then lays the icons out again from CurrentHead and records that
        /// layout as BasePositions.
        /// </summary>
        public float SpriteSpace
        {
            get { return this.Space; }

            set
            {
                this.Space = value;
                this.HalfHeight += this.Space / 2;
                this.SpriteHeight += this.Space;
                this.updatePosition();
                this.initPostion();
            }
        }

        void Awake()
        {
            // Sizes come from the first icon: for a height of 100, SpriteHeight is 100 and
            // HalfHeight is 50. The scene's current layout becomes BasePositions.
            this.IconSpriteIndexs = new int[Icons.Length];
            this.SpriteHeight = Icons[0].height;
            this.HalfHeight = this.SpriteHeight * 0.5f;
            this.initPostion();
        }

        #region public method

        /// <summary>
        /// Surrounds one index with a random neighbour on each side, so 4 becomes {r1, 4, r2},
        /// where each r differs from 4 when repeats are off. With more than three icons the short
        /// array is padded and the column is shifted half an icon.
        /// </summary>
        public void setInitIconsSpriteIndex(int IconIndex)
        {
            int[] array = new int[3]
            {
                this.getIconIndexByRange(IconIndex),
                IconIndex,
                this.getIconIndexByRange(IconIndex),
            };

            this.setInitIconsSpriteIndex(array);
        }

        /// <summary>
        /// Sprites are set from the indices before the column is repositioned. Repositioning also
        /// sets CurrentHead to 0, or to minus HalfHeight when the column is shifted.
        /// </summary>
        public void setInitIconsSpriteIndex(int[] IconIndexs)
        {
            bool IsDislocation = this.checkNeedDislocationAndInitIconSpriteIndex(IconIndexs); //檢查是否需要位移與初始化IconIndex初始化
            this.updateIconSprite(); //更新Icon圖片
            this.resetIconPosition(IsDislocation); //重制Icon與BasePositions
        }

        //設置滾輪Sprite最小值與最大值
        public void setIconKindCount(int MinIndex, int KindCount)
        {
            // Random.Range excludes the maximum, so a min of 1 and a count of 8 give indices 1 to
            // 8.
            this.IconKindMin = MinIndex;
            this.IconKindMax = MinIndex + KindCount;
        }

        public void setUnitIndex(int UnitIndex)
        {
            this.UnitIndex = UnitIndex;
        }

        public void setAniEndCallBack(AniEndCallBack CallBack)
        {
            this.CallBack = CallBack;
        }

        public void setChangeBarTypeCallBack(ChangeTypeCallBack CallBack)
        {
            this.ChangeTypeCall = CallBack;
        }

        public void setBarProperty(SlotBarPropertyFormat format)
        {
            if (format == null)
                return;

            this.PropertyFormat = format;
        }

        /// <summary>
        /// Only an idle bar starts. Speed starts at 1 so that the multiplicative speed-up has
        /// something to grow.
        /// </summary>
        public void run()
        {
            if (this.State != BarType.IDLE)
                return;

            this.CurrentSpeed = 1f;
            this.State = BarType.SPEEDUP;
        }

        /// <summary>
        /// In RUN, the bar starts feeding end indices at once. In any other state the request is
        /// stored and applied when speed-up reaches MaxSpeed, so setEndIconsSpriteIndex must be
        /// called before the bar gets that far.
        /// </summary>
        public void stop()
        {
            if (this.IsRunning)
                this.State = BarType.SLOWDOWN;
            else
                this.isNeedToAutoStop = true;
        }

        //設置出場時停止的IconSpriteIndex
        public void setEndIconsSpriteIndex(int[] EndIconIndexs)
        {
            // The center length is 2 for 3 icons and 3 for 4 or 5 icons. An end array of exactly
            // that size turns on the staggered layout; an array of any other size is filled around
            // its first entry.
            int EndIconLength = this.getCenterLength();
            this.IsOpenStaggered = (EndIconIndexs.Length == EndIconLength);
            this.EndIconIndexs = this.getAddToEndIconsNewArray(EndIconIndexs);
        }

        /// <summary>
        /// Clears only the per-spin state; icon positions and sprites stay as they are.
        /// </summary>
        public void reset()
        {
            this.State = BarType.IDLE;
            this.CurrentSpeed = 0f;
            this.StopDegree = 0f;
            this.EndIndex = 0;
            this.isNeedToAutoStop = false;
        }

        public void resetIconPosition(bool IsDislocation = false)
        {
            // Positions are BasePositions, or half an icon lower when IsDislocation is set, and
            // CurrentHead is aligned with whichever choice is made.
            Vector3[] Positions = this.getOperationPositions(IsDislocation);

            for (int i = 0; i < this.Icons.Length; i++)
            {
                this.Icons[i].transform.localPosition = Positions[i];
            }
        }

        public void setAtlas(UIAtlas Atlas)
        {
            for (int i = 0; i < this.Icons.Length; i++)
            {
                this.Icons[i].atlas = Atlas;
            }
        }

        public void setCenterSpriteActive(bool active)
        {
            // Only the second icon is affected, the one placed at CurrentHead.
            this.Icons[1].enabled = active;
        }

        #endregion

        #region private method

        /// <summary>
        /// Fired on entering RUN, SHOCK and STOP, but not on SPEEDUP or SLOWDOWN.
        /// </summary>
        void useChangeBarTypeCall()
        {
            if (this.ChangeTypeCall != null)
                this.ChangeTypeCall(this.UnitIndex, this.State);
        }

        //初始與XY位置座標
        void initPostion()
        {
            int Length = this.Icons.Length;
            this.BasePositions = new Vector3[Length];

            for (int i = 0; i < Length; i++)
            {
                this.BasePositions[i] = this.Icons[i].transform.localPosition;
            }
        }

        Vector3[] getOperationPositions(bool IsDislocation)
        {
            Vector3[] Positions = new Vector3[this.BasePositions.Length];

            //是否需要交錯位移?
            if (IsDislocation)
            {
                Vector3 NewPosition;

                for (int i = 0; i < this.BasePositions.Length; i++)
                {
                    NewPosition = this.BasePositions[i];
                    NewPosition.y = (float)(NewPosition.y - this.HalfHeight);
                    Positions[i] = NewPosition;
                }

                this.CurrentHead = -this.HalfHeight;
            }
            else
            {
                // Returns BasePositions itself rather than a copy.
                Positions = this.BasePositions;
                this.CurrentHead = 0f;
            }

            return Positions;
        }

        //是否需檢查需要位移與初始化IconIndex初始化
        private bool checkNeedDislocationAndInitIconSpriteIndex(int[] IconIndexs)
        {
            bool IsDislocation = false;
            int LastIndex = -1;

            // Shorter input is padded with random indices and the array is replaced. Each padding
            // index is chosen to differ only from the last given index. For example, 3 indices for
            // 4 icons add one and return true, so the column sits half an icon lower.
            if (IconIndexs.Length < this.Icons.Length)
            {
                List<int> AddNewIndexs = new List<int>();
                int Difference = this.Icons.Length - IconIndexs.Length;

                for (int i = 0; i < IconIndexs.Length; i++)
                {
                    AddNewIndexs.Add(IconIndexs[i]);
                    LastIndex = IconIndexs[i];
                }

                for (int i = 0; i < Difference; i++)
                {
                    AddNewIndexs.Add(getIconIndexByRange(LastIndex));
                }

                this.IconSpriteIndexs = AddNewIndexs.ToArray();
                IsDislocation = true;
            }
            else
            {
                // With equal lengths the indices are copied into the existing array and the column
                // is not shifted.
                Array.Copy(IconIndexs, this.IconSpriteIndexs, IconIndexs.Length);
            }

            return IsDislocation;
        }

        //新增IconIndex至陣列中
        int[] getAddToEndIconsNewArray(int[] EndIconIndexs)
        {
            List<int> AddNews = null; ;

            if (this.IsOpenStaggered)
            { //開啟中間兩列交錯
                AddNews = this.createStaggeredEndIndexArray(EndIconIndexs);
            }
            else
            { //只有中間有
                AddNews = this.createOnlyCenterEndIndexArray(EndIconIndexs);
            }

            return AddNews.ToArray();
        }

        List<int> createStaggeredEndIndexArray(int[] EndIconIndexs)
        {
            List<int> AddNews = new List<int>();
            int LastIndex = -1;
            int Difference = this.Icons.Length - EndIconIndexs.Length;
            int NewIndex = -1;

            // Random fillers come first, chained from the last end index, then the end indices in
            // reverse. For 4 icons and {a,b,c} the result is {r,c,b,a}, which after feeding
            // through the top slot reads a, b, c, r from top to bottom.
            LastIndex = EndIconIndexs[EndIconIndexs.Length - 1];

            for (int i = 0; i < Difference; i++)
            {
                NewIndex = getIconIndexByRange(LastIndex);
                AddNews.Add(NewIndex);
                LastIndex = NewIndex;
            }

            for (int i = EndIconIndexs.Length - 1; i >= 0; i--)
            { //這個很容易翻轉。如果Loop的index位置改掉，就會翻轉。
                AddNews.Add(EndIconIndexs[i]);
            }

            return AddNews;
        }

        List<int> createOnlyCenterEndIndexArray(int[] EndIconIndexs)
        {
            List<int> AddNews = new List<int>();

            int LastIndex = -1;

            // Equal sizes need no fillers; reversing the array makes the feed leave
            // EndIconIndexs[0] in the top icon.
            if (this.Icons.Length == EndIconIndexs.Length)
            {
                for (int i = EndIconIndexs.Length - 1; i >= 0; i--)
                {
                    AddNews.Add(EndIconIndexs[i]);
                }
            }
            else
            {
                int Difference = this.Icons.Length - EndIconIndexs.Length;
                int NewIndex = -1;
                List<int> Tops = new List<int>();
                List<int> Bottoms = new List<int>();

                // Only EndIconIndexs[0] is used here. For 5 icons and {x}, HalfCount is 2 and the
                // result is {b2,b1,x,t1,t2}; fed from the top, the column ends as t2, t1, x, b1,
                // b2, with x in the centre. An odd Difference yields one filler fewer than the
                // icon count needs.
                int HalfCount = Difference / 2;

                LastIndex = EndIconIndexs[0];

                Tops.Add(EndIconIndexs[0]);
                for (int i = 0; i < HalfCount; i++)
                {
                    NewIndex = getIconIndexByRange(LastIndex);
                    Tops.Add(NewIndex);
                    LastIndex = NewIndex;
                }

                LastIndex = EndIconIndexs[0];

                for (int i = 0; i < HalfCount; i++)
                {
                    NewIndex = getIconIndexByRange(LastIndex);
                    Bottoms.Add(NewIndex);
                    LastIndex = NewIndex;
                }

                for (int i = Bottoms.Count - 1; i >= 0; i--)
                {
                    AddNews.Add(Bottoms[i]);
                }

                for (int i = 0; i < Tops.Count; i++)
                {
                    AddNews.Add(Tops[i]);
                }
            }

            return AddNews;
        }

        int getCenterLength()
        {
            // Odd counts give the upper half, so 5 gives 3. Even counts give one less than the
            // count.
            if ((this.Icons.Length & 1) == 1)
            {
                float Middle = (float)this.Icons.Length / 2f;
                return Mathf.CeilToInt(Middle);
            }

            return this.Icons.Length - 1;
        }

        //亂數跑不同的Icon
        int getIconIndexByRange(int LastIndex)
        {
            // The maximum is exclusive. With repeats off, the draw is repeated until the result
            // differs from LastIndex.
            int NewIndex = UnityEngine.Random.Range(this.IconKindMin, this.IconKindMax);

            while (!this.canRepeatIcon)
            {
                if (LastIndex == NewIndex)
                    NewIndex = UnityEngine.Random.Range(this.IconKindMin, this.IconKindMax);
                else
                    break;
            }

            return NewIndex;
        }

        void Update()
        {
            if (this.State == BarType.IDLE)
                return;

            switch (this.State)
            {
                case BarType.SPEEDUP:
                    this.speedUpTypeProcess();
                    break;

                case BarType.RUN:
                    this.runTypeProcess();
                    break;

                case BarType.SLOWDOWN:
                    this.slowDownTypeProcess();
                    break;

                case BarType.SHOCK:
                    this.shockTypeProcess();
                    break;

                case BarType.STOP:
                    this.stopTypeProcess();
                    break;
            }
        }

        void speedUpTypeProcess()
        {
            // Speed grows by a factor each frame. With 1.5 and a MaxSpeed of 90 it goes 1.5, 2.25
            // and so on, first exceeds 90 on the 12th frame (about 129.7), and is clamped there.
            this.CurrentSpeed *= this.PropertyFormat.SpeedUp;

            if (this.CurrentSpeed > this.PropertyFormat.MaxSpeed)
            {
                this.CurrentSpeed = this.PropertyFormat.MaxSpeed;

                if (this.State == BarType.SPEEDUP)
                {
                    this.State = BarType.RUN;

                    //建構子直接呼叫stop()，CurrentSpeed是0會無法計算跑順序。
                    //將判斷是否為自動關閉資訊，放在加速有到最大速度
                    this.runAutoStopProcess();
                    this.useChangeBarTypeCall();
                }
            }

            // The head also moves in the frame that switches to RUN, at the clamped MaxSpeed.
            this.CurrentHead -= this.CurrentSpeed;
            this.updatePositionProcess();
        }

        void runAutoStopProcess()
        {
            if (this.isNeedToAutoStop)
            {
                this.isNeedToAutoStop = false;
                this.stop();
            }
        }

        //轉動中...
        void runTypeProcess()
        {
            // SLOWDOWN does not lower the speed: it keeps this RUN speed and only changes where
            // new indices come from.
            this.CurrentSpeed = this.PropertyFormat.MaxSpeed;
            this.CurrentHead -= this.CurrentSpeed;
            this.updatePositionProcess();
        }

        //減速中...
        void slowDownTypeProcess()
        {
            this.CurrentHead -= this.CurrentSpeed;
            this.updatePositionProcess();
            // Checked after the move, so the frame that feeds the last end index also enters
            // SHOCK. EndIconIndexs must be set by then.
            if (this.EndIndex >= this.EndIconIndexs.Length)
            {
                this.State = BarType.SHOCK;
                this.useChangeBarTypeCall();
            }
        }

        //震動中...
        void shockTypeProcess()
        {
            // A damped shake: with the default 0.5, speed goes 45, 22.5 and so on down to about
            // 0.70 on the seventh frame, which ends it. The head is set to swing around 0, or
            // around minus HalfHeight when staggered. No sprites change here.
            this.CurrentSpeed *= this.PropertyFormat.ShockStopSpeed;
            this.CurrentHead = -this.CurrentSpeed * Mathf.Cos(this.StopDegree);

            if (this.IsOpenStaggered)
                this.CurrentHead -= this.HalfHeight;

            this.StopDegree += this.PropertyFormat.ShcokPower;

            this.updatePosition();

            if (this.CurrentSpeed < 1f)
            {
                this.CurrentSpeed = 0f;
                this.State = BarType.STOP;
                this.useChangeBarTypeCall();
            }
        }

        void stopTypeProcess()
        {
            // The reset happens before the callback so the bar is already IDLE, and a run() called
            // from the callback starts a new spin. Without a unit index, no callback is made.
            this.reset();

            if (this.CallBack != null)
            {
                if (this.UnitIndex != -1)
                    this.CallBack(this.UnitIndex);
            }
        }

        void updatePositionProcess()
        {
            // With SpriteHeight 100 and HalfHeight 50, a head at 0 moved by 90 reaches -90, which
            // passes -50, so one shift brings it to 10. At most one shift happens per frame.
            if (this.CurrentHead <= -this.HalfHeight)
            {
                if (this.State == BarType.RUN)
                {
                    int NewIconIndex = this.getIconIndexByRange(this.IconSpriteIndexs[0]);
                    // In turbo, the suffix is added to every icon's sprite name, and only on RUN
                    // shifts.
                    string Symbol = this.isTurbo ? this.TurboSymbol : string.Empty;
                    this.resetHeadToChangeIconSprite(NewIconIndex, Symbol);
                }
                else if (this.State != BarType.SLOWDOWN)
                {
                    // Reached during SPEEDUP: a random index with no suffix.
                    this.resetHeadToChangeIconSprite(this.getIconIndexByRange(this.IconSpriteIndexs[0]), string.Empty);
                }
                else
                {
                    // In SLOWDOWN the next end index is fed in.
                    this.resetHeadToChangeIconSprite(this.EndIconIndexs[this.EndIndex], string.Empty);
                    this.EndIndex++;
                }
            }

            this.updatePosition();
        }

        //更新位置
        void updatePosition()
        {
            for (int i = 0; i < this.Icons.Length; i++)
            {
                // Icon 0 sits one height above the head, icon 1 at the head, icon 2 one height
                // below, and so on.
                this.FixPos.y = this.CurrentHead + this.SpriteHeight - i * this.SpriteHeight;
                this.Icons[i].transform.localPosition = this.FixPos;
            }
        }

        //重建Icon最高位置與重換Icon圖片Index
        void resetHeadToChangeIconSprite(int NewIconIndex, string symbol = "")
        {
            // updatePosition overwrites this upward move in the same frame. What lasts is the head
            // rising by SpriteHeight together with the index shift, so each visible sprite stays
            // where it was on screen.
            for (int i = 0; i < this.Icons.Length; i++)
            {
                this.FixPos = this.Icons[i].transform.localPosition;
                this.FixPos.y += this.SpriteHeight;
                this.Icons[i].transform.localPosition = this.FixPos;
            }

            //換圖的項目
            this.changeIconSpriteOnRandom(NewIconIndex, symbol);
            this.CurrentHead += this.SpriteHeight;
        }

        //轉動中...不斷替換Sprite Index
        void changeIconSpriteOnRandom(int NewIconIndex, string symbol = "")
        {
            this.moveIconIndex();
            this.IconSpriteIndexs[0] = NewIconIndex;
            this.updateIconSprite(symbol);
        }

        void moveIconIndex()
        {
            // Copies from the bottom up so no index is overwritten before it has moved; the bottom
            // index drops out.
            for (int i = this.IconSpriteIndexs.Length - 1; i > 0; i--)
            {
                this.IconSpriteIndexs[i] = this.IconSpriteIndexs[i - 1];
            }
        }

        //自動換圖項目
        void updateIconSprite(string symbol = "")
        {
            for (int i = 0; i < this.Icons.Length; i++)
            {
                // For example, index 5 in turbo gives icon5x.
                this.Icons[i].spriteName = this.SpriteTitle + this.IconSpriteIndexs[i] + symbol;
            }
        }

        #endregion
    }
}
