public class BountyInfoItem
{
	public int bountyid;
	/// <summary>
	/// 最大赏金
	/// </summary>
	public int maxreward;
	/// <summary>
	/// 每分金币，0表示不计分差
	/// </summary>
	public int rate;
}
