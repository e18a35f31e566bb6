/*
 * Plain data holder: a long totalbounty and three public lists (cards, bounty, rate), each
 * starting empty rather than null.
 */
namespace Game35 {
public class CSingleBonus{
	public long totalbounty;
	public System.Collections.Generic.List<long> cards = new System.Collections.Generic.List<long>();
	public System.Collections.Generic.List<long> bounty = new System.Collections.Generic.List<long>();
	public System.Collections.Generic.List<int> rate = new System.Collections.Generic.List<int>();
}

}
