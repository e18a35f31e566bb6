/*
 * Measures and trims text to a pixel width by summing each character's advance in a font at a
 * label's size and style. StripLengthWithSuffix measures the whole string. Only when it exceeds
 * maxWidth does it cut the string to maxWidth minus suffixLength and append the suffix. Both
 * measuring methods first request the characters in the font texture so their info can be read.
 */
using UnityEngine;

namespace Game76
{
public class StripMgr
{

    /// <param name="suffixLength">直接多輸入一個ASC的length省事</param>
    public static string StripLengthWithSuffix(ref Font e_Font, ref UILabel e_Quiz, string input, int maxWidth = 300, string suffix = "...", int suffixLength = 0)
    {
        int curLength = CalculateLengthOfText(ref e_Font, ref e_Quiz, input);
        if (curLength > maxWidth)
        {
            // suffixLength is subtracted so the suffix still fits. For example, maxWidth 300 and
            // suffixLength 12 trim the text to 288 before the suffix is added.
            return StripLength(ref e_Font, ref e_Quiz, input, maxWidth - suffixLength) + suffix;
        }
        return input;
    }

    public static string StripLength(ref Font e_Font, ref UILabel e_Quiz, string input, int maxWidth = 300)
    {
		int countLength = 0 ;		
		e_Font.RequestCharactersInTexture(input, e_Quiz.fontSize, e_Quiz.fontStyle);		
		CharacterInfo characterInfo = new CharacterInfo();
		char[] charEnum = input.ToCharArray();
		int i = 0 ;
		foreach (char c in charEnum)
		{
			e_Font.GetCharacterInfo(c, out characterInfo, e_Quiz.fontSize);
			
			// A character that would cross maxWidth is kept only if the overshoot is no larger
			// than the gap left. With maxWidth 300 and countLength 290, an advance of 16
			// overshoots by 6, which is under the gap of 10, so the character stays; an advance of
			// 24 overshoots by 14 and is dropped.
			int having = countLength + characterInfo.advance ;
			if(having > maxWidth)
			{			
				if(Mathf.Abs(having - maxWidth) > Mathf.Abs(maxWidth - countLength))				
				{
					break;
				}				
				countLength = having;
				i++;				
				break;
			}
			countLength += characterInfo.advance;
			i++;
		}		
        // i counts the kept characters, so Substring returns that prefix; an empty input returns
        // an empty string.
        return input.Substring(0, i);
    }

	public static int CalculateLengthOfText(ref Font e_Font, ref UILabel e_Quiz, string message)
	{
		int countLength = 0;
		
        e_Font.RequestCharactersInTexture(message, e_Quiz.fontSize, e_Quiz.fontStyle);
        CharacterInfo characterInfo = new CharacterInfo();

        char[] chars = message.ToCharArray();
        foreach (char c in chars)
        {
            bool b = e_Font.GetCharacterInfo(c, out characterInfo, e_Quiz.fontSize);
            countLength += characterInfo.advance;
        }	
		return countLength;
	}
}
}
