/// <summary>
/// The lists of the bulletin, rank and trade-record panels: a wrap-content grid whose callers set
/// itemSize and call SortAlphabetically, SortBasedOnScrollMovement and WrapContent after adding
/// rows, so it is NGUI's UIWrapContent under the name the panels give it.
/// </summary>
public class UIBetterGrid : UIWrapContent
{
}
