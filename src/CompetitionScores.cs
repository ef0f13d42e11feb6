using System.Collections.Generic;


//记录的是单个队员的记录，一个战队有五个队员，五人积分之和即为战队积分
//排名跟多队比赛，多队比赛中个人直接晋级，决赛到冠亚军争夺即较量这五人积分即为个人积分
public class CompetitionScores
{
    /// <summary>
    /// 个人比赛成绩
    /// </summary>
    public List<RaceScore> raceScoreList;

    public CompetitionScores()
    {
        // Starts empty so raceScoreList is never null after construction.
        raceScoreList = new List<RaceScore>();
    }

    ~CompetitionScores()
    {
        // A finalizer runs at an unpredictable time on its own thread; the clear does not release
        // anything sooner.
        raceScoreList.Clear();
    }

    public class RaceScore
    {
        public int userid;
        public string nickName;

        /// <summary>
        /// 最大比赛局数
        /// </summary>
        public int maxracecount;
        /// <summary>
        /// 队伍赛后积分P = ΣPi,其中i代表第i局比赛，胜者为1分，负者为0分,投降，
        /// 比如m：n(m＞n)，达到n+ m /2+1，则比赛结束，判断胜负。少数服从多数，
        /// 达到n+ m /2+1，则胜者个人积分为3分，负者个人积分为0分
        /// </summary>
        public int needwincount;
        /// <summary>
        /// 胜局
        /// </summary>
        public int wincount;
        /// <summary>
        /// 败局
        /// </summary>
        public int losscount;

        /// <summary>
        /// Leaves every count at zero and nickName null until the fields are filled in.
        /// </summary>
        public RaceScore()
        {
        }
    }



}
