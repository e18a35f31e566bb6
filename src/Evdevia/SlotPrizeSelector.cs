/*
 * Chooses where each of three reels stops so that the final 3x3 window shows a chosen prize or
 * avoids all prizes, and then reports the winning line. Init builds a SymbolTable from the reel
 * strips and sorts the first reel's stops by where a cherry shows: middle (2-score), top or bottom
 * (4-score), or none. After SetTarget, each FindAvailableLocations call scans five stops from the
 * reel's current position in the spin direction. It writes each candidate into the shared table,
 * tests it, and clears it again, and the caller then commits one stop with SetStopLocation.
 * Between calls the table holds only committed reels, so CountNotEmpty tells each search how many
 * reels are fixed, and GetFinalResult reads the payline from that committed table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PachiSlot;
using UnityEngine;


namespace Evdevia {
    /// <summary>
    /// Works on exactly three reels: the table and the cherry logic index columns 0 to 2, and only
    /// column 0 decides cherry prizes.
    /// </summary>
    sealed class SlotPrizeSelector : BaseSlotPrizeSelector {
        public static readonly string NO_PRIZE = "no-prize";

        /// <summary>
        /// Prize.NONE means no target is set, and Reset puts it back, so SetTarget must follow
        /// every Reset before any stop is requested; Prize.NONE_PRIZE is a separate target.
        /// </summary>
        protected Prize targetPrize;
        protected SlotSpinDirection mSpinDirection;

        /// <summary>
        /// Replaced by the caller's array in Init; NextLocation reads strip lengths from it.
        /// </summary>
        protected SymbolList[] reelSymbols = new SymbolList[3];
        /// <summary>
        /// Reel-0 stops grouped by where a cherry lands in their three-symbol window, filled once
        /// by InitCherryLocations and reused by the cherry and none-prize searches.
        /// </summary>
        protected int[] twoScoreCherryLocations;
        protected int[] fourScoreCherryLocations;
        protected int[] noneCherryLocations;

        public SymbolTable Table {
            get {
                return table;
            }
        }
        /// <summary>
        /// Shared working window holding the committed reels plus, during a search, one candidate
        /// column that is cleared before the search returns.
        /// </summary>
        protected SymbolTable table;

        /// <summary>
        /// When true, only the first candidate is returned, which is the one reached soonest from
        /// the current stop in spin order.
        /// </summary>
        public bool onlyFirst = true;
        /// <summary>
        /// Guards Reset, which would otherwise touch a null table before Init.
        /// </summary>
        protected bool mInited;

        /// <summary>
        /// Returns the stops for reelIndex that lead toward the target. It falls back to looser
        /// rules when none of the five scanned stops can reach it, and it throws rather than return
        /// an empty array.
        /// </summary>
        public override int[] FindAvailableLocations(int reelIndex, int currentLocation) {

            if (targetPrize == Prize.NONE) {
                throw new UnityException("Must call setPrize before getStoppedLocation.");
            }

            List<int> locationIndexes;//the possible locations
            if (targetPrize == Prize.CHERRY_2_SCORE || targetPrize == Prize.CHERRY_4_SCORE) {
                locationIndexes = FindLocationForCherry(reelIndex, currentLocation);
            } else {
                locationIndexes = FindLocationsContainsPrize(reelIndex, currentLocation);
            }
            // No scanned stop reaches the target. With two reels fixed this is the last reel, so
            // it must avoid every prize. With reel 0 empty and exactly one other reel fixed,
            // candidates are tested against reel 0's no-cherry stops. Every other case (no reel
            // fixed, reel 0 already fixed, or reelIndex 0) takes any stop, except reel-0 stops
            // showing a cherry.
            if (locationIndexes.Count == 0) {
                int counted = table.CountNotEmpty();
                if (counted == 2) {
                    //none of the stop locations would yield target prize, then get all location that
                    //would not result in unmatrix
                    locationIndexes = FindLocationNotCotainsPrize(reelIndex, currentLocation);
                } else if (reelIndex == 0 || counted != 1 || !table.IsEmptyColumn(0)) {
                    locationIndexes = FindAllLocation(reelIndex, currentLocation);
                } else {
                    locationIndexes = FindLocationsForNonePrize(reelIndex, currentLocation);
                }
            }
            if (locationIndexes.Count == 0) {
                throw new UnityException("Cant find any stop location.");
            }
            // Example: candidates [7, 8, 10] give {7}.
            if (onlyFirst) {
                int[] id = new int[] { locationIndexes[0] };
                return id;
            }
            return locationIndexes.ToArray();
        }

        public override void SetStopLocation(int reelIndex, int location) {
            table.SetSymbolsForColumn(reelIndex, location);
        }

        /// <summary>
        /// reelSymbols must be assigned before InitCherryLocations reads reel 0, and mInited must
        /// be set before Reset so that Reset clears the new table and the target.
        /// </summary>
        public override void Init(SymbolList[] symbolLists) {
            mInited = true;
            reelSymbols = symbolLists;
            table = new SymbolTable(symbolLists);
            InitCherryLocations();

            Reset();
        }

        /// <summary>
        /// Example with CHERRY only at index 5 of a 20-symbol strip: stop 5 shows it at the top
        /// (4-score), stop 4 in the middle (2-score), stop 3 at the bottom (4-score), and every
        /// other stop goes to none. Because the checks run top-down, a window with two cherries is
        /// classed by its topmost one. Stop 19 looks at indexes 19, 0 and 1 through the modulo.
        /// </summary>
        private void InitCherryLocations() {
            List<int> loc2Cherry = new List<int>();
            List<int> loc4Cherry = new List<int>();
            List<int> noneLocs = new List<int>();

            SymbolList test = reelSymbols[0];
            int len = test.Length;

            for (int i = 0; i < len; i++) {
                if (test[i] == Symbol.CHERRY) {
                    loc4Cherry.Add(i);
                } else if (test[(i + 1) % len] == Symbol.CHERRY) {
                    loc2Cherry.Add(i);
                } else if (test[(i + 2) % len] == Symbol.CHERRY) {
                    loc4Cherry.Add(i);
                } else {
                    noneLocs.Add(i);
                }
            }

            twoScoreCherryLocations = loc2Cherry.ToArray();
            fourScoreCherryLocations = loc4Cherry.ToArray();
            noneCherryLocations = noneLocs.ToArray();
        }

        /// <summary>
        /// Before Init this does nothing, because there is no table yet.
        /// </summary>
        public override void Reset() {
            if (mInited) {
                targetPrize = Prize.NONE;
                table.Reset();
            }
        }

        public override void SetTarget(Prize prize) {
            targetPrize = prize;
        }

        public override bool HasTarget() {
            return targetPrize != Prize.NONE;
        }

        public override void SetSpiningDirection(SlotSpinDirection direction) {
            mSpinDirection = direction;
        }

        /// <summary>
        /// Search for a cherry target. For reel 0 it tries filters that get looser in turn. For
        /// another reel, while reel 0 is empty and one other reel is fixed, it keeps the stops that
        /// stay prize-free against every reel-0 stop giving the wanted cherry. In any other case it
        /// returns an empty list and leaves the choice to the caller's fallback.
        /// </summary>
        private List<int> FindLocationForCherry(int column, int currentLocation) {
            List<int> locations = new List<int>();
            int location = currentLocation;
            if (column == 0) {
                for (int i = 0; i < 5; i++) {
                    table.SetSymbolsForColumn(column, location);
                    // First pass: the wanted cherry position, with no line of a non-cherry symbol
                    // possible, so the cherry is the only prize.
                    if (table.PossiblyContains(targetPrize) && !table.PossiblyContainsAnyPrize(false)) {
                        locations.Add(location);
                    }
                    location = NextLocation(column, location, mSpinDirection);
                }
                // Cleared before CountNotEmpty so that the candidate column is not counted among
                // the fixed reels.
                table.ClearColumn(column);

                // With fewer than two other reels fixed, any stop is accepted unless it shows the
                // other cherry kind; a stop showing no cherry passes, but a 2-score target never
                // ends on a 4-score cherry.
                if (locations.Count == 0 && table.CountNotEmpty() < 2) {
                    location = currentLocation;
                    for (int i = 0; i < 5; i++) {
                        table.SetSymbolsForColumn(column, location);
                        if (targetPrize == Prize.CHERRY_2_SCORE && !table.Contain4ScoreCherry()) {
                            locations.Add(location);
                        } else if (targetPrize == Prize.CHERRY_4_SCORE && !table.Contain2ScoreCherry()) {
                            locations.Add(location);
                        }
                        location = NextLocation(column, location, mSpinDirection);
                    }
                } else if (locations.Count == 0 && table.CountNotEmpty() == 2) {
                    location = currentLocation;
                    for (int i = 0; i < 5; i++) {
                        table.SetSymbolsForColumn(column, location);
                        if (targetPrize == Prize.CHERRY_2_SCORE && !table.Contain4ScoreCherry()
                            && !table.PossiblyContainsAnyPrize(false)) {
                            locations.Add(location);
                        } else if (targetPrize == Prize.CHERRY_4_SCORE && !table.Contain2ScoreCherry()
                            && !table.PossiblyContainsAnyPrize(false)) {
                            locations.Add(location);
                        }
                        location = NextLocation(column, location, mSpinDirection);
                    }
                }

                table.ClearColumn(column);
                if (locations.Count == 0) {
                    throw new UnityException("Cant find any stop location.");
                }
            } else if (table.CountNotEmpty() == 1 && table.IsEmptyColumn(0)) {
                int[] cherryLocations;
                if (targetPrize == Prize.CHERRY_2_SCORE) {
                    cherryLocations = twoScoreCherryLocations;
                } else {
                    cherryLocations = fourScoreCherryLocations;
                }
                for (int i = 0; i < 5; i++) {
                    bool hasPrize = false;
                    for (int j = 0; j < cherryLocations.Length; j++) {
                        table.SetSymbolsForColumn(0, cherryLocations[j]);
                        table.SetSymbolsForColumn(column, location);
                        if (table.PossiblyContainsAnyPrize(false)) {
                            hasPrize = true;
                            break;
                        }
                    }
                    if (!hasPrize) {
                        locations.Add(location);
                    }
                    location = NextLocation(column, location, mSpinDirection);
                }
                if (locations.Count == 0) {
                    throw new UnityException("Could not find location for none prize.");
                }
                // Reel 0 was empty on entry, so clearing both columns puts the table back as it
                // was.
                table.ClearColumn(0);
                table.ClearColumn(column);
            }
            return locations;
        }

        /// <summary>
        /// Used when reel 0 is empty and one other reel is fixed without reaching the target. For
        /// each candidate, reel 0 is tried at each no-cherry stop in array order. The candidate is
        /// rejected only when two entries in a row both make a line prize possible. Example:
        /// results false, true, true are rejected at the third entry, while true, false, true are
        /// kept.
        /// </summary>
        private List<int> FindLocationsForNonePrize(int col, int currentLocation) {
            List<int> locations = new List<int>();
            int location = currentLocation;
            for (int i = 0; i < 5; i++) {
                bool previousHasPrize = false;
                bool rejected = false;
                table.SetSymbolsForColumn(col, location);
                for (int j = 0; j < noneCherryLocations.Length; j++) {
                    table.SetSymbolsForColumn(0, noneCherryLocations[j]);
                    if (table.PossiblyContainsAnyPrize(false)) {
                        if (previousHasPrize) {
                            rejected = true;
                        } else {
                            previousHasPrize = true;
                        }
                    } else {
                        previousHasPrize = false;
                    }
                    if (rejected) {
                        break;
                    }
                }
                if (!rejected) {
                    locations.Add(location);
                }
                location = NextLocation(col, location, mSpinDirection);
            }
            if (locations.Count == 0) {
                throw new UnityException("Could not find location for none prize.");
            }
            // Reel 0 was empty on entry, so both columns end cleared, as on entry to the search.
            table.ClearColumn(0);
            table.ClearColumn(col);
            return locations;
        }

        /// <summary>
        /// Any direction other than SPIN_DOWN steps upward. Example with a strip of length 20:
        /// SPIN_DOWN from 0 gives 19, and the other direction from 19 gives 0.
        /// </summary>
        private int NextLocation(int column, int location, SlotSpinDirection direction) {
            if (direction == SlotSpinDirection.SPIN_DOWN) {
                if (location == 0) {
                    return reelSymbols[column].Length - 1;
                }
                return location - 1;
            }
            if (location == reelSymbols[column].Length - 1) {
                return 0;
            }
            return location + 1;
        }

        /// <summary>
        /// NONE_PRIZE returns an empty list so that the caller's fallback, which handles avoiding
        /// prizes, takes over.
        /// </summary>
        private List<int> FindLocationsContainsPrize(int column, int currentLocation) {
            List<int> locations = new List<int>();
            if (targetPrize == Prize.NONE_PRIZE) {
                return locations;
            }
            int location = currentLocation;
            for (int i = 0; i < 5; i++) {
                table.SetSymbolsForColumn(column, location);
                bool allowed = true;
                // Reel-0 stops showing any cherry are refused because GetPayline reports a reel-0
                // cherry whenever no line completes.
                if (column == 0) {
                    if (table.Contain2ScoreCherry()) {
                        allowed = false;
                    }
                    if (table.Contain4ScoreCherry()) {
                        allowed = false;
                    }
                }
                if (allowed && table.PossiblyContains(targetPrize)) {
                    locations.Add(location);
                }
                location = NextLocation(column, location, mSpinDirection);
            }
            table.ClearColumn(column);
            return locations;
        }

        /// <summary>
        /// Keeps the stops where no line prize is possible. Cherries count only when this is reel
        /// 0, because only reel 0 positions decide cherry prizes.
        /// </summary>
        private List<int> FindLocationNotCotainsPrize(int column, int currentLocation) {
            List<int> locations = new List<int>();
            int location = currentLocation;
            for (int i = 0; i < 5; i++) {
                table.SetSymbolsForColumn(column, location);
                bool includeCherry = column == 0;
                if (!table.PossiblyContainsAnyPrize(includeCherry)) {
                    locations.Add(location);
                }
                location = NextLocation(column, location, mSpinDirection);
            }
            table.ClearColumn(column);
            return locations;
        }

        /// <summary>
        /// Last-resort search: any of the five stops, except reel-0 stops that show a cherry.
        /// </summary>
        private List<int> FindAllLocation(int column, int currentLocation) {
            List<int> locations = new List<int>();
            int location = currentLocation;
            for (int i = 0; i < 5; i++) {
                table.SetSymbolsForColumn(column, location);
                bool allowed = true;
                if (column == 0) {
                    if (table.Contain2ScoreCherry()) {
                        allowed = false;
                    }
                    if (table.Contain4ScoreCherry()) {
                        allowed = false;
                    }
                }
                if (allowed) {
                    locations.Add(location);
                }
                location = NextLocation(column, location, mSpinDirection);
            }
            table.ClearColumn(column);
            return locations;
        }

        /// <summary>
        /// Reads only the committed reels, so it should follow SetStopLocation for every reel.
        /// </summary>
        public override Payline GetFinalResult() {
            return table.GetPayline();
        }

        /// <summary>
        /// 3x3 window indexed [column, row]: the first index is the reel and the second is the row,
        /// with row 0 at the top; a column of Symbol.NONE marks an unset reel.
        /// </summary>
        public sealed class SymbolTable {

            /*
             * 
             * [0,0][0,1][0,2] 
             * [1,0][1,1][1,2]     1st 2nd 3rd
             * [2,0][2,1][2,2]
             * 
             * */
            Symbol[,] mTable = new Symbol[3, 3];

            /// <summary>
            /// The caller's strips, read by SetSymbolsForColumn.
            /// </summary>
            SymbolList[] mSymbolLists;

            public SymbolTable(SymbolList[] symbolLists) {
                mSymbolLists = symbolLists;
                Reset();
            }

            public void Reset() {
                for (int r = 0; r < 3; r++) {
                    mTable[r, 0] = Symbol.NONE;
                    mTable[r, 1] = Symbol.NONE;
                    mTable[r, 2] = Symbol.NONE;
                }
            }

            public void ClearColumn(int col) {
                mTable[col, 0] = Symbol.NONE;
                mTable[col, 1] = Symbol.NONE;
                mTable[col, 2] = Symbol.NONE;
            }

            /// <summary>
            /// The top row gets the symbol at location and the rows below get location + 1 and + 2,
            /// the same window that InitCherryLocations classifies.
            /// </summary>
            public void SetSymbolsForColumn(int col, int location) {
                SymbolList symbolList = mSymbolLists[col];
                mTable[col, 0] = symbolList[location];
                mTable[col, 1] = symbolList[location + 1];
                mTable[col, 2] = symbolList[location + 2];
            }

            /// <summary>
            /// Prints row by row, turning the [column, row] layout into screen order.
            /// </summary>
            public override string ToString() {
                StringBuilder sb = new StringBuilder();
                for (int r = 0; r < 3; r++) {
                    sb.Append("[").Append(mTable[0, r])
                        .Append(",\t").Append(mTable[1, r])
                        .Append(",\t").Append(mTable[2, r])
                        .Append("]\n");
                }
                return sb.ToString();
            }

            /// <summary>
            /// For a non-cherry prize, returns true when some line holds the target in as many
            /// cells as there are fixed reels, meaning every fixed reel shows it on that line.
            /// Example: reels 0 and 2 fixed, middle row BELL, NONE, BELL, so the count of 2 equals
            /// CountNotEmpty of 2 and the result is true. Cherry targets use the position checks
            /// instead.
            /// </summary>
            public bool PossiblyContains(Prize prize) {
                if (prize == Prize.CHERRY_2_SCORE) {
                    return Contain2ScoreCherry();
                }
                if (prize == Prize.CHERRY_4_SCORE) {
                    return Contain4ScoreCherry();
                }

                Symbol target = prize.ConvertToSymbol();
                int count = 0;

                int counted = CountNotEmpty();
                for (int row = 0; row < 3; row++) {
                    count = CountSymbolByRow(row, target);
                    if (count == counted) {
                        return true;
                    }
                }

                count = CountSymbolByDiagonal(target);
                if (count == counted) {
                    return true;
                }

                count = CountSymbolByBackdiagonal(target);
                if (count == counted) {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Determines if the symbols in 3x3 table contains any prize. If it does contains,
            /// then it means these prize would be/is part of the payline.
            /// </summary>
            /// <returns><c>true</c>, if any prize possibly contains was possiblyed, <c>false</c> otherwise.</returns>
            /// <param name="includeCherry">If set to <c>true</c> include cherry.</param>
            public bool PossiblyContainsAnyPrize(bool includeCherry) {
                if (includeCherry) {
                    if (Contain2ScoreCherry()) {
                        return true;
                    }
                }
                if (includeCherry) {
                    if (Contain4ScoreCherry()) {
                        return true;
                    }
                }

                // Empty cells form a NONE entry of 3 minus counted, which never equals counted, so
                // empty cells never match. Cherry lines are skipped, so cherries count only
                // through includeCherry. Example with only reel 0 fixed: counted is 1, so any row
                // whose reel-0 symbol is not a cherry gives true.
                Dictionary<Symbol, int> symbolsCount;

                int counted = CountNotEmpty();
                for (int row = 0; row < 3; row++) {
                    symbolsCount = CountSymbolByRow(row);
                    if (AnySymbolCountEqual(symbolsCount, counted)) {
                        return true;
                    }
                }

                symbolsCount = CountSymbolByDiagonal();
                if (AnySymbolCountEqual(symbolsCount, counted)) {
                    return true;
                }

                symbolsCount = CountSymbolByBackdiagonal();
                if (AnySymbolCountEqual(symbolsCount, counted)) {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Middle cell of reel 0.
            /// </summary>
            public bool Contain2ScoreCherry() {
                return mTable[0, 1] == Symbol.CHERRY;
            }

            /// <summary>
            /// Top or bottom cell of reel 0.
            /// </summary>
            public bool Contain4ScoreCherry() {
                return mTable[0, 0] == Symbol.CHERRY || mTable[0, 2] == Symbol.CHERRY;
            }

            /// <summary>
            /// find all prizes in the 3*3 table.
            /// </summary>
            public List<Prize> GetPrizes() {

                // Lists every prize at once, unlike GetPayline, which stops at the first. Lines of
                // three cherries are skipped because cherry prizes depend only on reel-0 position.
                List<Prize> prizeList = new List<Prize>();
                if (Contain2ScoreCherry()) {
                    prizeList.Add(Prize.CHERRY_2_SCORE);
                }
                if (Contain4ScoreCherry()) {
                    prizeList.Add(Prize.CHERRY_4_SCORE);
                }


                for (int row = 0; row < 3; row++) {
                    Dictionary<Symbol, int> symbolsCount = CountSymbolByRow(row);
                    foreach (var entry in symbolsCount) {
                        if (entry.Key != Symbol.CHERRY) {
                            if (entry.Value == 3) {
                                prizeList.Add(ConvertToPrizeName(entry.Key));
                            }
                        }
                    }
                }

                Dictionary<Symbol, int> symbolsCount2 = CountSymbolByDiagonal();
                foreach (var entry in symbolsCount2) {
                    if (entry.Key != Symbol.CHERRY) {
                        if (entry.Value == 3) {
                            prizeList.Add(ConvertToPrizeName(entry.Key));
                        }
                    }
                }

                symbolsCount2 = CountSymbolByBackdiagonal();
                foreach (var entry in symbolsCount2) {
                    if (entry.Key != Symbol.CHERRY) {
                        if (entry.Value == 3) {
                            prizeList.Add(ConvertToPrizeName(entry.Key));
                        }
                    }
                }

                return prizeList;
            }

            /// <summary>
            /// Order of precedence: rows from top to bottom, then the diagonal, then the back
            /// diagonal. The first full line wins, and its prize comes from that line's reel-0
            /// cell. Cherry prizes are checked only when no line completes.
            /// </summary>
            public Payline GetPayline() {
                List<TablePosition> list = new List<TablePosition>(3);
                Dictionary<Symbol, int> symbolsCount;
                for (int row = 0; row < 3; row++) {
                    symbolsCount = CountSymbolByRow(row);
                    if (AnySymbolCountEqual(symbolsCount, 3)) {
                        list.Add(new TablePosition(0, row));
                        list.Add(new TablePosition(1, row));
                        list.Add(new TablePosition(2, row));
                        Prize name = ConvertToPrizeName(mTable[0, row]);
                        return new Payline(name, list.ToArray());
                    }
                }

                symbolsCount = CountSymbolByDiagonal();
                if (AnySymbolCountEqual(symbolsCount, 3)) {
                    list.Add(new TablePosition(0, 0));
                    list.Add(new TablePosition(1, 1));
                    list.Add(new TablePosition(2, 2));
                    Prize name = ConvertToPrizeName(mTable[0, 0]);
                    return new Payline(name, list.ToArray());
                }

                symbolsCount = CountSymbolByBackdiagonal();
                if (AnySymbolCountEqual(symbolsCount, 3)) {
                    list.Add(new TablePosition(0, 2));
                    list.Add(new TablePosition(1, 1));
                    list.Add(new TablePosition(2, 0));
                    Prize name = ConvertToPrizeName(mTable[0, 2]);
                    return new Payline(name, list.ToArray());

                }
                // Example: reel 0 shows CHERRY, CHERRY, BELL and no line completes; the top is
                // checked first, so the result is 4-score at (0, 0).
                if (mTable[0, 0] == Symbol.CHERRY) {
                    return new Payline(Prize.CHERRY_4_SCORE, new TablePosition(0, 0));
                }
                if (mTable[0, 1] == Symbol.CHERRY) {
                    return new Payline(Prize.CHERRY_2_SCORE, new TablePosition(0, 1));
                }
                if (mTable[0, 2] == Symbol.CHERRY) {
                    return new Payline(Prize.CHERRY_4_SCORE, new TablePosition(0, 2));
                }

                return Payline.CreateNoPrize();
            }

            /// <summary>
            /// Cherry maps to Prize.NONE because cherry prizes come from position, not from a line
            /// of symbols.
            /// </summary>
            private Prize ConvertToPrizeName(Symbol symbol) {
                switch (symbol) {
                    case Symbol.BLACK_BAR:
                        return Prize.BLACK_BAR_BONUS;
                    case Symbol.BLUE_SEVEN:
                        return Prize.BLUE_SEVEN_BONUS;
                    case Symbol.RED_SEVEN:
                        return Prize.RED_SEVEN_BONUS;
                    case Symbol.WATEWRMELON:
                        return Prize.WATERMELON;
                    case Symbol.BELL:
                        return Prize.BELL;
                    case Symbol.REPLAY:
                        return Prize.REPLAY;
                    case Symbol.CHERRY:
                        return Prize.NONE;
                    case Symbol.NONE:
                        return Prize.NONE;
                    default:
                        return Prize.NONE;
                }
            }

            /// <summary>
            /// Counts fixed reels from each column's top cell only, because SetSymbolsForColumn and
            /// ClearColumn always write all three cells of a column together.
            /// </summary>
            public int CountNotEmpty() {
                int count = 0;
                if (mTable[0, 0] != Symbol.NONE) {
                    count++;
                }
                if (mTable[1, 0] != Symbol.NONE) {
                    count++;
                }
                if (mTable[2, 0] != Symbol.NONE) {
                    count++;
                }
                return count;
            }

            /// <summary>
            /// Checks the top cell only, for the same reason as CountNotEmpty.
            /// </summary>
            public bool IsEmptyColumn(int col) {
                return mTable[col, 0] == Symbol.NONE;
            }

            /// <summary>
            /// Counts one symbol across the three reels on a single row, with unset cells holding
            /// NONE.
            /// </summary>
            private int CountSymbolByRow(int row, Symbol symbol) {
                int count = 0;
                if (mTable[0, row] == symbol) {
                    count++;
                }
                if (mTable[1, row] == symbol) {
                    count++;
                }
                if (mTable[2, row] == symbol) {
                    count++;
                }
                return count;
            }

            /// <summary>
            /// Runs from the top of reel 0 to the bottom of reel 2.
            /// </summary>
            private int CountSymbolByDiagonal(Symbol symbol) {
                int count = 0;
                if (mTable[0, 0] == symbol) {
                    count++;
                }
                if (mTable[1, 1] == symbol) {
                    count++;
                }
                if (mTable[2, 2] == symbol) {
                    count++;
                }

                return count;
            }

            /// <summary>
            /// Runs from the bottom of reel 0 to the top of reel 2.
            /// </summary>
            private int CountSymbolByBackdiagonal(Symbol symbol) {
                int count = 0;
                if (mTable[0, 2] == symbol) {
                    count++;
                }
                if (mTable[1, 1] == symbol) {
                    count++;
                }
                if (mTable[2, 0] == symbol) {
                    count++;
                }

                return count;
            }


            /// <summary>
            /// Histogram of one row across the three reels, with NONE counted as its own key.
            /// </summary>
            private Dictionary<Symbol, int> CountSymbolByRow(int row) {
                Dictionary<Symbol, int> symbolsCount = new Dictionary<Symbol, int>();

                for (int col = 0; col < 3; col++) {
                    Symbol symbol = mTable[col, row];
                    if (symbolsCount.ContainsKey(symbol)) {
                        symbolsCount[symbol] += 1;
                    } else {
                        symbolsCount.Add(symbol, 1);
                    }
                }

                return symbolsCount;
            }

            private Dictionary<Symbol, int> CountSymbolByDiagonal() {
                Dictionary<Symbol, int> symbolsCount = new Dictionary<Symbol, int>();

                TablePosition[] positions = new TablePosition[]{new TablePosition(0, 0)
                , new TablePosition(1, 1), new TablePosition(2, 2)};

                for (int idx = 0; idx < 3; idx++) {
                    Symbol symbol = mTable[positions[idx].col, positions[idx].row];
                    if (symbolsCount.ContainsKey(symbol)) {
                        symbolsCount[symbol] += 1;
                    } else {
                        symbolsCount.Add(symbol, 1);
                    }
                }

                return symbolsCount;
            }

            private Dictionary<Symbol, int> CountSymbolByBackdiagonal() {
                Dictionary<Symbol, int> symbolsCount = new Dictionary<Symbol, int>();
                TablePosition[] positions = new TablePosition[]{new TablePosition(0, 2)
                , new TablePosition(1, 1), new TablePosition(2, 0)};
                for (int idx = 0; idx < 3; idx++) {
                    Symbol symbol = mTable[positions[idx].col, positions[idx].row];
                    if (symbolsCount.ContainsKey(symbol)) {
                        symbolsCount[symbol] += 1;
                    } else {
                        symbolsCount.Add(symbol, 1);
                    }
                }

                return symbolsCount;
            }

            /// <summary>
            /// Returns true if any non-cherry symbol occurs exactly targetCount times.
            /// </summary>
            private bool AnySymbolCountEqual(Dictionary<Symbol, int> symbolsCount, int targetCount) {
                foreach (var entry in symbolsCount) {
                    if (entry.Key != Symbol.CHERRY) {
                        if (entry.Value == targetCount) {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

    }
}
