public class CompetitionInfo
{
	/// <summary>
	/// 比赛选手
	/// </summary>
	public class RacePlayer
	{
		public int userid;
		public string nickname;
		/// <summary>
		/// 头像地址
		/// </summary>
		public string iconurl;
	}
}
