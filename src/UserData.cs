using System.Collections.Generic;

/// <summary>
/// The logged-in player's data as the server sent it.
/// </summary>
public class UserData
{
	public string nickname;
	public int gameid;
	public List<BountyInfos> bountyInfosList = new List<BountyInfos>();
	public List<CompetitionGroupInfo> competitionGroupInfoList = new List<CompetitionGroupInfo>();

	/// <summary>
	/// That game's bounty options, null when it has none.
	/// </summary>
	public BountyInfos GetBountyInfoByGameID(int gameid)
	{
		return bountyInfosList.Find(b => b.gameid == gameid);
	}
}
