/*
 * Serializable record of one stage: six item and three sub-item names, ball count in Life,
 * background asset name and Japanese description; name returns Id.
 */
using System;

[Serializable]
public class StageMetadata
{
	public string Id;
	public string Pack;
	public string Asset;
	public string Item1;
	public string Item2;
	public string Item3;
	public string Item4;
	public string Item5;
	public string Item6;
	public string SubItem1;
	public string SubItem2;
	public string SubItem3;
	public int Life;
	public int Coin; 
	public int Card; 
	public bool IsBoss;
	public string Background;
	public string Description_ja;
	public string name {
		get {
			return Id;
		}
	}
}
