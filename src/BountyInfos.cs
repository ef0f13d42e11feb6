using System.Collections.Generic;

/// <summary>
/// One game's bounty options.
/// </summary>
public class BountyInfos
{
	public int gameid;
	public List<BountyInfoItem> bountyInfoItemList = new List<BountyInfoItem>();
}
