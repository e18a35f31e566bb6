/*
 * Decodes little-endian UTF-16 bytes into a string and replaces each code unit that isValidChar
 * rejects, and each unit that starts a surrogate pair, with a substitute character.
 * safeGetUTF16String calls replaceInvalidChar, which finds each such position with
 * NextInvalidChar. StartsWith is an ordinal prefix test over both strings by index.
 */
using System.Text;

namespace Public
{
    public static class TextTool
    {
        /// <summary>
        ///  得到utf16编码的字符串. 去除非法字符.
        /// </summary>
        /// <param name="data">要解码的byte[]</param>
        /// <param name="itemStart">起始点</param>
        /// <param name="byteLength">个数</param>
        /// <returns>string</returns>
        public static string safeGetUTF16String(byte[] data, int itemStart, int byteLength)
        {
            string str = Encoding.Unicode.GetString(data, itemStart, byteLength);
            str = replaceInvalidChar(str, '?');
            return str;
        }

        // http://stackoverflow.com/questions/9997399/xml-loading-an-illegal-characterU0008

        /// <summary>
        /// 替换无效的utf16编码, 代替原来的string.Replace
        /// </summary>
        /// <param name="text"></param>
        /// <param name="replacement"></param>
        /// <returns></returns>
        public static string replaceInvalidChar(string text, char replacement)
        {
            System.Text.StringBuilder output = null;
            int i = 0;
            // The input instance itself is returned when nothing needs replacing, so the common
            // case builds no StringBuilder.
            int j = NextInvalidChar(text, 0);
            if (j == -1)
            {
                return text;
            }
            output = new System.Text.StringBuilder(text.Length);
            // Each pass copies the valid run text[i..j) and then the replacement, then resumes
            // just after j. Example: for "a", U+FFFE, "b", it copies "a" and '?' and then searches
            // again from 2, which finds nothing. The loop ends and the tail "b" is copied below,
            // giving "a?b".
            for (; j >= 0 && i < text.Length; i = j + 1, j = NextInvalidChar(text, i))
            {
                AppendRange(output, i, j - i, text);
                output.Append(replacement);
            }
            if (i < text.Length)
            {
                j = text.Length - 1;
                AppendRange(output, i, j - i + 1, text);
            }
            return output.ToString();

        }

        /// <summary>
        /// 查找下一个无效编码的位置
        /// </summary>
        /// <param name="text"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static int NextInvalidChar(string text, int offset)
        {
            for (int index = offset; index < text.Length; index++)
            {
                // A high surrogate followed by a low one is reported at the high unit. After that
                // unit is replaced, the search resumes on the low unit, which isValidChar rejects,
                // so a pair becomes two replacement characters.
                if (char.IsSurrogatePair(text, index))
                {
                    return index;
                }
                if (!isValidChar(text[index]))
                {
                    return index;
                }
            }
            return -1;
        }

        private static void AppendRange(System.Text.StringBuilder sb, int offset, int count, string text)
        {
            for (int index = offset, c = offset + count; index < c; index++)
            {
                sb.Append(text[index]);
            }
        }

        public static bool isValidChar(int codePoint)
        {

            // Below 0xFDD0, only the surrogate block 0xD800–0xDFFF is rejected, and 0xFDD0–0xFDEF
            // is always rejected. From 0xFDF0 on, a value is rejected when its low 16 bits are
            // 0xFFFE or 0xFFFF, or when it is 0x10FFFF or above.
            if (codePoint < 0xFDD0)
            {
                return (codePoint < 0xD800 || codePoint > 0xDFFF);
            }
            else if (codePoint >= 0xFDF0)
            {
                return ((codePoint & 0xFFFE) != 0xFFFE && codePoint < 0x10FFFF);
            }
            return false;
        }

        /// <summary>
        /// 判断字符串a是否以b开头. 方便GC
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool StartsWith(string a, string b)
        {
            // Compares char by char with ordinal equality and allocates nothing. An empty b always
            // yields true, and a b longer than a yields false.
            int ap = 0;
            int bp = 0;

            int al = a.Length;
            int bl = b.Length;

            while (ap < al && bp < bl)
            {

                if (a[ap] == b[bp])
                {
                    ap++;
                    bp++;
                }
                else
                {
                    break;
                }
            }

            return (bp == bl) && !(al < bl);
        }
    }
}
