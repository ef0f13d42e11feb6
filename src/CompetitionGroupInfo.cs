using System.Collections.Generic;

public class CompetitionGroupInfo
{
    /// <summary>
    /// 组id
    /// </summary>
    public int groupid;
    /// <summary>
    /// 组名称
    /// </summary>
    public string groupname;
    /// <summary>
    /// 组里的队伍
    /// </summary>
    public List<RaceTeam> teams;
    /// <summary>
    /// 该组比赛是否已经结束
    /// </summary>
    public bool bOver;

    public CompetitionGroupInfo()
    {
        // Created here so teams is never null on a new group and callers can add without a check.
        teams = new List<RaceTeam>();
    }

    ~CompetitionGroupInfo()
    {
        // Runs only on the collector's finalizer thread once the object is unreachable, so the
        // list is already garbage; clearing it frees nothing earlier and callers cannot rely on
        // when it happens.
        teams.Clear();
    }


    public class RaceTeam
    {
        /// <summary>
        /// 组id
        /// </summary>
        public int groupid;
        /// <summary>
        /// 队伍id
        /// </summary>
        public int teamid;
        /// <summary>
        /// 战队积分
        /// </summary>
        public int winCount;
        /// <summary>
        /// 战队排名位次上升
        /// </summary>
        public int nRise;
        /// <summary>
        /// 队伍里的选手
        /// </summary>
        public List<CompetitionInfo.RacePlayer> playerList;

        public RaceTeam()
        {
            // playerList starts empty rather than null, so a new team can be iterated or appended
            // to at once.
            playerList = new List<CompetitionInfo.RacePlayer>();
        }

        ~RaceTeam()
        {
            playerList.Clear();
        }
    }
}
