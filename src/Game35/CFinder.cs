/*
 * Finds groups of matching symbols on a 15-cell board laid out as three rows of five. startFind
 * clears the shared occupied array and then tries each cell not yet claimed. For each one,
 * entrance runs a recursive flood fill through extend, spreading over each cell's orthogonal
 * neighbours, and reports groups of three or more cells as CResult objects. Cells are compared by
 * value modulo 14, and values 13, 27 and 28 are treated specially. The occupied array is only
 * valid during a startFind call, because startFind resets it at the start.
 */
using System.Collections.Generic;

namespace Game35
{
    public class CFinder
    {
        //初始化時給固定的路徑
        public List<int[]> fixedPath;
        //紀錄重疊位置
        public bool[] occupied = new bool[15];
        public CFinder()
        {
            // Cell index is row * 5 + column, and each entry lists that cell's left, right, up and
            // down neighbours; for example cell 6 (row 1, column 1) links to 1, 5, 7 and 11, while
            // corner cell 0 links only to 1 and 5.
            fixedPath = new List<int[]>(15);
            fixedPath.Add(new int[] { 1, 5 });
            fixedPath.Add(new int[] { 0, 2, 6 });
            fixedPath.Add(new int[] { 1, 3, 7 });
            fixedPath.Add(new int[] { 2, 4, 8 });
            fixedPath.Add(new int[] { 3, 9 });

            fixedPath.Add(new int[] { 0, 6, 10 });
            fixedPath.Add(new int[] { 1, 5, 7, 11 });
            fixedPath.Add(new int[] { 2, 6, 8, 12 });
            fixedPath.Add(new int[] { 3, 7, 9, 13 });
            fixedPath.Add(new int[] { 4, 8, 14 });

            fixedPath.Add(new int[] { 5, 11 });
            fixedPath.Add(new int[] { 6, 10, 12 });
            fixedPath.Add(new int[] { 7, 11, 13 });
            fixedPath.Add(new int[] { 8, 12, 14 });
            fixedPath.Add(new int[] { 9, 13 });
        }

        //開始找出所有的path
        public List<CResult> startFind(int[] fields)
        {
            List<CResult> resultArray = new List<CResult>();
            // Cleared here so that groups found by an earlier call cannot block cells in this
            // search.
            for (int i = 0; i < 15; i++)
                occupied[i] = false;
            for (int i = 0; i < 15; i++)
            {
                // A cell already swallowed by an earlier group of two or more is skipped, so each
                // such group is reported once, from its lowest index.
                if (occupied[i] == false)
                {
                    CResult temp = entrance(fields, i);
                    if (temp != null)
                    {
                        resultArray.Add(temp);
                    }
                }
              
            }
            
            return resultArray;
        }

        //比較單一區域的牌組中獎狀態
        public CResult entrance(int[] fields,int index)
        {
            int kind = fields[index];
            // A cell holding 13, 27 or 28 never starts a group; the caller gets null and the cell
            // stays unclaimed.
            if (kind == 13 || kind == 27 || kind == 28)
            {
                
                return null;
            }
            // Values 14 apart count as the same kind; for example 3 and 17 both give kind 3 and
            // can join one group.
            kind %= 14;
            CResult result = null;
            bool[] singlePath = new bool[15];
            for (int i = 0; i < 15; i++)
                singlePath[i] = false;
            // The start cell is marked before extending, so the recursion never walks back into
            // it.
            singlePath[index] = true;          
           
            for (int i = 0; i < fixedPath[index].Length; i++)              
                extend(fields,fixedPath[index][i],kind,singlePath);

            
            int sum = 0;
            for (int i = 0; i < 15; i++){
                if (singlePath[i])
                    sum++; 
            }
            
            // A lone cell (sum 1) is not claimed, so it may still be reached from another start. A
            // pair (sum 2) is claimed but produces no result. For cells 0, 1 and 5 of one kind,
            // sum is 3 and a CResult is returned.
            if (sum > 1)
            {
                for (int i = 0; i < 15; i++)
                {
                    if (singlePath[i])
                        occupied[i] = true;
                }
                if (sum > 2)
                {                
                    result = new CResult();
                    result.kind = kind;
                    // The result keeps this very array, so its path shows exactly the cells the
                    // flood fill marked.
                    result.path = singlePath;
                    result.qunatity = sum;
                }
            }

            return result;
        }

        //延伸機制
        public void extend(int[] fields, int index, int kind, bool[] map)
        {
            // A 28 blocks the fill even when its value modulo 14 would match.
            if (fields[index] == 28)
                return;

            if (fields[index] % 14 != kind)
                return;

            // Marking before recursing means each cell is entered at most once per fill, so the
            // recursion depth is bounded by the 15 cells.
            map[index] = true;
            for (int i = 0; i < fixedPath[index].Length; i++)  
                if (!map[fixedPath[index][i]])           
                    extend(fields, fixedPath[index][i],kind,map);
        }
    }

    //存放單一路線的結果
    public class CResult
    {
        public int kind;
        public int qunatity;
        public int assign;
        public bool[] path = new bool[15];
        public CResult() { }

        //判斷有沒有相同
        public bool sameWith(CResult compare){
            // Loops over this path's length and indexes compare.path with the same index, so the
            // two paths are expected to be the same size; identical markings give true.
            for (int i = 0; i < this.path.Length; i++)
            {
              if(this.path[i]!=compare.path[i])
                  return false;
            }
            return true;
        }
    
    }
}
