/*
 * Declares the abstract contracts and data assets of a pachislot reel machine. BaseSlotManager
 * exposes its reels as BaseSlotReel by index and takes a target Prize through SetNewGame. Its
 * OnStoppedHandler delivers a Prize with one stop location per reel index in StoppedEventArgs.
 * BaseSlotReel is built from a SymbolList and a cell prefab and raises spin, location-change, stop
 * and stopped events carrying a location; BaseSlotPrizeSelector is built from an array of
 * SymbolLists and answers with a Payline. SymbolList is a circular strip of Symbol values, and
 * SymbolInfo maps a Symbol to an image name and an integer id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Vector2 = UnityEngine.Vector2;

namespace PachiSlot
{
    public static class PrizeExtensions
    {
        /// <summary>
        /// True only for the three bonus prizes BLACK_BAR_BONUS, BLUE_SEVEN_BONUS and
        /// RED_SEVEN_BONUS; every other Prize, NONE_PRIZE included, gives false.
        /// </summary>
        public static bool IsBonus(this Prize value)
        {
            return (value == Prize.BLACK_BAR_BONUS) || (value == Prize.BLUE_SEVEN_BONUS) || (value == Prize.RED_SEVEN_BONUS);
        }
    }
    
    public abstract class BaseSlotManager : MonoBehaviour {
    
        public delegate void StoppedEventHandler(object sender, StoppedEventArgs args);

        public StoppedEventHandler OnStoppedHandler;

        /// <summary>
        /// Read-only view of a finished spin: the prize and the array of reel stop locations. The
        /// array reference is stored as passed, so later changes by the caller show through.
        /// </summary>
        public class StoppedEventArgs: EventArgs
        {
            Prize prize;
            int[] reelLocations;

            public StoppedEventArgs(Prize prize, int[] reelLocations)
            {
                this.prize = prize;
                this.reelLocations = reelLocations;
            }

            public Prize Prize
            {
                get { return prize; }
            }

            /// <summary>
            /// Indexes the stored array directly; a reelIndex outside it throws
            /// IndexOutOfRangeException.
            /// </summary>
            public int GetReelLocation(int reelIndex)
            {
                return this.reelLocations[reelIndex];
            }
        }


        
        public abstract BaseSlotReel GetReel(int reelIndex);
        public abstract void ResetSlot(params int[] slotLocation);
        public abstract bool IsSpining();
        public abstract bool HasPrize();
        
        public abstract void SetNewGame(Prize prize);
        public abstract bool Spin();
        public abstract bool Stop(int reelIndex);
    }//end class

    public abstract class BaseSlotReel : MonoBehaviour {

        public delegate void LocationChangedEventHandler(object sender, BaseEventArgs args);
        public delegate void SpinEventHandler(object sender, BaseEventArgs args);
        public delegate void StopEventHandler(object sender, BaseEventArgs args);
        public delegate void StoppedEventHandler(object sender, BaseEventArgs args);

        public SpinEventHandler OnSpinHandler;
        public LocationChangedEventHandler OnLocationChangedHandler;
        public StopEventHandler OnStopHandler;
        public StoppedEventHandler OnStoppedHandler;
    
        /// <summary>
        /// Payload shared by all four reel event delegates; it carries only a reel location.
        /// </summary>
        public class BaseEventArgs : EventArgs
        {
            int reelLocation;

            public BaseEventArgs(int location)
            {
                this.reelLocation = location;
            }

            public int ReelLocation
            {
                get { return this.reelLocation; }
            }
        }

        public abstract int CurrentLocation { get; }
        public abstract SlotSpinDirection CurrentDirection { get; }

        public abstract void Init(SymbolList symbolList, GameObject cellPrefab, int cellNum, float cellWidth, float cellHeight, float speed);
        public abstract void Reset(int location);
        public abstract bool IsSpining();
        public abstract void Spin(SlotSpinDirection spinDirection);
        public abstract void SetStopLocation(int location);
        public abstract void Stop();
        public abstract void StartBlink(int cellIndex);
        public abstract void StopBlink();
    }

    public abstract class BaseSlotPrizeSelector : MonoBehaviour {

        /// <summary>
        /// Cell position on the reel table. The constructor takes col before row, the reverse of
        /// the field order.
        /// </summary>
        public struct TablePosition {
            public int row;
            public int col;

            public TablePosition(int col, int row)
            {
                this.col = col;
                this.row = row;
            }
        }

        /// <summary>
        /// Binds a prize to the table cells that make up its line; position is the params array as
        /// passed.
        /// </summary>
        public class Payline {
            public readonly Prize prize;
            public readonly TablePosition[] position;

            public Payline(Prize prize, params TablePosition[] position)
            {
                this.prize = prize;
                this.position = position;
            }

            /// <summary>
            /// Stands for a loss with NONE_PRIZE and a zero-length position array, so callers can
            /// loop over position without a null check.
            /// </summary>
            public static Payline CreateNoPrize()
            {
                return new Payline(Prize.NONE_PRIZE, new TablePosition[0]);
            }
        }

        public abstract void Init(SymbolList[] symbolList);
        public abstract void Reset();
        public abstract void SetTarget(Prize prize);
        public abstract bool HasTarget();
        public abstract void SetSpiningDirection(SlotSpinDirection direction);
        public abstract int[] FindAvailableLocations(int reelIndex, int currentLocation);
        public abstract void SetStopLocation(int reelIndex, int location);
        public abstract Payline GetFinalResult();
    }


    /// <summary>
    /// ラベルスロットセルコンポーネント
    /// </summary>
    public abstract class BaseSlotCell : MonoBehaviour {

        public abstract float Height { get; set; }
        public abstract float Width { get; set; }
        public abstract Symbol Symbol { get; set; }
        public abstract float Position { get; set; }

        public abstract void SwitchBlur(bool on);
        public abstract void LightOn();
        public abstract void LightOff();
        public abstract void Blink(int LightOnElapsed, int LightOffElapsed);
        public abstract void StopBlink();
    }

    
    /// <summary>
    /// Circular list of symbols edited as a Unity asset. The indexer wraps out-of-range indices
    /// instead of throwing, but IndexOf does not wrap.
    /// </summary>
    public class SymbolList : ScriptableObject {

        [SerializeField]
        private Symbol[] symbols;

        public int Length
        {
            get { return symbols.Length; }
        }

        /// <summary>
        /// Wraps i into range. With 7 symbols, i = -9 becomes -2 and then 5 by repeated adding, and
        /// i = 9 becomes 2 by modulo.
        /// </summary>
        public Symbol this[int i] {
            get {
                if(i < 0) {
                    while(i < 0) {
                        i += symbols.Length;
                    }
                } else if(i >= symbols.Length) {
                    i %= symbols.Length;
                }

                return symbols[i];
            }
        }

        /// <summary>
        /// Searches the whole list. With an empty list count is zero, so this overload throws
        /// rather than returning -1.
        /// </summary>
        public int IndexOf(Symbol item)
        {
            return IndexOf(item, 0, symbols.Length);
        }

        /// <summary>
        /// Searches from index to the end. count is Length - index, so an index at or past the end
        /// makes count non-positive and throws.
        /// </summary>
        public int IndexOf(Symbol item, int index)
        {
            return IndexOf(item, index, symbols.Length - index);
        }

        /// <summary>
        /// Linear search of symbols[index] up to symbols[index+count-1], returning the first
        /// match's index or -1. A negative index, a non-positive count, an index past the end or a
        /// range running past the end throws ArgumentOutOfRangeException; for example, length 7,
        /// index 5 and count 3 give stop 8 and throw.
        /// </summary>
        public int IndexOf(Symbol item, int index, int count)
        {
            int len = symbols.Length;
            int stop = index + count;
            if( index < 0 || count <= 0 || index >= len || stop > len ) {
                throw new ArgumentOutOfRangeException("Index or count not valid.");
            }

            for( int i = index;  i < stop; i++ ) {
                if( symbols[i] == item ) {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// ラベルスロットシンボルデータ
    /// </summary>
    public class SymbolInfo : ScriptableObject {
        /// <summary>
        /// One row of the mapping between a Symbol, its sprite image name and its numeric id.
        /// </summary>
        [System.Serializable]
        public struct SymbolData {
            public Symbol symbol;
            public string imageName;
            public int id;
        }

        /// <summary>
        /// Holds seven entries by default, and every lookup below scans exactly indices 0 to 6.
        /// </summary>
        [SerializeField]
        private SymbolData[] data = new SymbolData[7];

        /// <summary>
        /// Each lookup returns the wanted field of the first row whose key matches, so a duplicate
        /// key resolves to the lowest index. A miss yields String.Empty, Symbol.NONE or -1,
        /// depending on the return type.
        /// </summary>
        public string GetImageName(Symbol symbolName)
        {
            for (int i = 0; i < 7; ++i )
            {
                if (data[i].symbol == symbolName)
                {
                    return data[i].imageName;
                }
            }
            return String.Empty;
        }

        public string GetImageName(int id)
        {
            for (int i = 0; i < 7; ++i)
            {
                if (data[i].id == id)
                {
                    return data[i].imageName;
                }
            }
            return String.Empty;
        }

        public Symbol GetSymbolName(string imageName)
        {
            for (int i = 0; i < 7; ++i)
            {
                if (data[i].imageName == imageName)
                {
                    return data[i].symbol;
                }
            }
            return Symbol.NONE;
        }        

        public Symbol GetSymbolName(int id)
        {
            for (int i = 0; i < 7; ++i)
            {
                if (data[i].id == id)
                {
                    return data[i].symbol;
                }
            }
            return Symbol.NONE;
        }

        public int GetSymbolId(Symbol symbolName)
        {
            for (int i = 0; i < 7; ++i)
            {
                if (data[i].symbol == symbolName)
                {
                    return data[i].id;
                }
            }
            return -1;
        }

        public int GetSymbolId(string imageName)
        {
            for (int i = 0; i < 7; ++i)
            {
                if (data[i].imageName == imageName)
                {
                    return data[i].id;
                }
            }
            return -1;
        }
    }

}
