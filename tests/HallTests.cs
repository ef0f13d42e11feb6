// The five jobs, played in the example's hall scene against the game server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SkiaSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HallTests
{
	const string Url = "http://127.0.0.1:18080/", Sub = "CreateRoom/ImageBG/subRoot/";
	/// <summary>
	/// Static and filled by the callback given to GameServer.Start, so every read and write takes
	/// the lock; each test clears it through Build before acting.
	/// </summary>
	static readonly List<string> requests = new List<string>();
	/// <summary>
	/// The two points are 300 units apart along x, and the gift tests check traced positions
	/// against them.
	/// </summary>
	static readonly Vector3 Start = new Vector3(0, 0, 0), End = new Vector3(300, 0, 0);
	Transform canvas;

	/// <summary>
	/// Runs once for the type, so one server serves every test and records each request line it
	/// receives.
	/// </summary>
	static HallTests()
	{
		GameServer.Start(Url, Path.Combine(AppContext.BaseDirectory, "icons"), line => { lock (requests) requests.Add(line); });
	}

	/// <summary>
	/// xUnit makes a new instance for each test, so each one starts with a scene built for game id
	/// 1 and an empty request log.
	/// </summary>
	public HallTests()
	{
		Build(1);
	}

	void Build(int gameid)
	{
		Example.Build(Url);
		NetManager.Instance().userData.gameid = gameid;
		canvas = GameObject.Find("Canvas").transform;
		// Clearing after Example.Build keeps any requests made while building out of the
		// assertions.
		lock (requests) requests.Clear();
	}

	string[] Requests()
	{
		lock (requests) return requests.ToArray();
	}

	T Get<T>(string path) => canvas.Find(path).GetComponent<T>();
	bool Shown(string path) => canvas.Find(path).gameObject.activeInHierarchy;
	/// <summary>
	/// Reads each path's Text, or the InputField's text when there is no Text, joined by spaces;
	/// two empty input fields give " ".
	/// </summary>
	string Room(params string[] paths) => string.Join(" ", paths.Select(p => Get<Text>(Sub + p)?.text ?? Get<InputField>(Sub + p).text));
	void Type(string path, string text) => Get<InputField>(Sub + path).text = text;

	CreateRoomDlg OpenRoom()
	{
		// The dialog is activated before its component is fetched.
		canvas.Find("CreateRoom").gameObject.SetActive(true);
		return Get<CreateRoomDlg>("CreateRoom");
	}

	[Fact]
	public void CreateRoomSendsLeaveThenCreateWithTheChosenOptions()
	{
		CreateRoomDlg dlg = OpenRoom();
		// Skips the panel's first child and reads the label of each remaining button.
		string[] Options(string panel) => canvas.Find(Sub + panel).Cast<Transform>().Skip(1).Select(b => b.gameObject.GetComponentInChildren<Text>().text).ToArray();
		Assert.Equal(new[] { "2人", "3人", "4人" }, Options("goNum"));
		Assert.Equal(new[] { "最大赏金100 不计分差", "最大赏金500 1分5金" }, Options("goBountyMode"));
		Assert.Equal("创建房间需消耗  <color=#0098d7ff>10</color> 20 2人 最大赏金100 不计分差", Room("textCost", "textDiamond", "textNum", "textBountyMode"));

		Get<Button>(Sub + "goNum/button3").onClick.Invoke();
		dlg.OnClick_ToggleBountyMode(canvas.Find(Sub + "goBountyMode/button1"));
		dlg.OnClick_ToggleRoundTime(60);
		Assert.Equal("3人 最大赏金500 1分5金 60s", Room("textNum", "textBountyMode", "textTime"));
		Type("InputFieldRoomName", "七个字的房间名");
		Type("InputFieldRoomPwd", "8888");
		dlg.OnClick_Create();
		// LeaveRoom must come before CreateRoom, and the create request carries the chosen name,
		// three members, 60-second rounds and the password.
		Assert.Equal(new[] { "/LeaveRoom", "/CreateRoom roomname=七个字的房间名 gamemode=0 bountymode=12 teammode=0 maxmembercount=3 roundtime=60 roompwd=8888" }, Requests());

		dlg.OnClick_Close();
		Assert.False(Shown("CreateRoom"));
		// Closing cleared both input fields, so only the joining space is left.
		Assert.Equal(" ", Room("InputFieldRoomName", "InputFieldRoomPwd"));
	}

	[Fact]
	public void CreateRoomRejectsAnEmptyOrLongNameAndSendsNothing()
	{
		CreateRoomDlg dlg = OpenRoom();
		// An empty name and an eight-character name each raise the message box with their own
		// message, and neither sends a request.
		foreach ((string name, string message) in new[] { ("", "房间名字不可为空"), ("八个字的房间名字", "房间名字不得大于7个字") })
		{
			Type("InputFieldRoomName", name);
			dlg.OnClick_Create();
			Assert.True(Shown("MessageBox"));
			Assert.Equal(message, Get<Text>("MessageBox/Text").text);
		}
		Assert.Empty(Requests());
	}

	[Fact]
	public void CreateRoomTeamModeReopeningAndGameRules()
	{
		CreateRoomDlg dlg = OpenRoom();
		// Team mode 1 forces four players and locks the 2v2 button.
		dlg.OnClick_ToggleTeamMode(1);
		Assert.Equal("4人", Room("textNum"));
		Assert.False(Get<Button>(Sub + "btnRoomMode2V2").interactable);
		Type("InputFieldRoomName", "二对二");
		dlg.OnClick_Create();
		// Index 1, because the LeaveRoom request comes first.
		Assert.Contains("teammode=1 maxmembercount=4", Requests()[1]);
		dlg.OnClick_ToggleBountyMode(canvas.Find(Sub + "goBountyMode/button1"));
		dlg.OnClick_Close();
		// Reopening falls back to two players and the first bounty option, even though another
		// bounty was picked before closing.
		OpenRoom();
		Assert.Equal("2人 最大赏金100 不计分差", Room("textNum", "textBountyMode"));

		// A game without 2v2 or bounties, with the diamond line closed; then game id 2.
		Build(9);
		// Set between Build and OpenRoom, so the dialog opened next sees the closed config.
		NetManager.Instance().systemConfigData.isOpenGame = false;
		OpenRoom().OnClick_ToggleTeamMode(1);
		Assert.Equal("2人", Room("textNum"));
		Assert.False(Shown(Sub + "btnRoomMode2V2") || Shown(Sub + "imageDiamond") || Shown(Sub + "textDiamond"));
		// The bounty panel keeps a single child, so no bounty buttons follow the one that Options
		// would skip.
		Assert.Single(canvas.Find(Sub + "goBountyMode"));
		Assert.EndsWith("</color>\n", Room("textCost"));
		Build(2);
		OpenRoom();
		// Game id 2 locks the mode button.
		Assert.False(Get<Button>(Sub + "btnMode").interactable);
	}

	Transform OpenBracket()
	{
		canvas.Find("CompetitionSubSchedule").gameObject.SetActive(true);
		return canvas.Find("CompetitionSubSchedule/ScrollView/Viewport/Content");
	}

	/// <summary>
	/// Each of the six fields gives its Text, or its Image's sprite name, or "-" when inactive; an
	/// unplayed group shows "未比赛" with both results hidden.
	/// </summary>
	string Row(Transform row) => string.Join(" ", new[] { "title", "name1", "name2", "score", "result1", "result2" }.Select(f => row.Find(f).gameObject.activeSelf ? row.Find(f).GetComponent<Text>()?.text ?? row.Find(f).GetComponent<Image>().sprite.name : "-"));

	[Fact]
	public void BracketRowsShowEachGroup()
	{
		Transform content = OpenBracket();
		Assert.Equal(new[] { "第1组 小明 阿强 2:1 win lose", "第2组 大伟 小红 未比赛 - -", "第3组 老王 阿花 1:0 - -", "第4组 阿明 ? 3:0 win lose" }, content.Cast<Transform>().Select(Row));
		Transform first = content.GetChild(0);
		Color origin = first.Find("name2").GetComponent<Text>().color;
		Assert.Equal(Color.red, first.Find("name1").GetComponent<Text>().color);
		Assert.NotEqual(Color.red, origin);
		// The icons arrive over later frames, so steps run until icon2 has a sprite, up to 100 of
		// them, and then both icons must be 32 pixels wide.
		for (int i = 0; i < 100 && first.Find("icon2").GetComponent<Image>().sprite == null; i++)
		{
			Example.Steps(1);
		}
		Assert.All(new[] { "icon1", "icon2" }, f => Assert.Equal(32, first.Find(f).GetComponent<Image>().sprite.texture.width));

		// Removing the second team of group 1 and rebinding row 0 to index 1 shows "?" for the
		// missing player and gives name1 back its original colour, so a reused row keeps no
		// winner's red.
		NetManager.Instance().userData.competitionGroupInfoList[1].teams.RemoveAt(1);
		first.gameObject.SendMessage("ScrollCellIndex", 1);
		Assert.Equal("第2组 大伟 ? 未比赛 - -", Row(first));
		Assert.Equal(origin, first.Find("name1").GetComponent<Text>().color);
	}

	[Fact]
	public void BracketIconOpensTheOtherPlayerOverTheCompetitionPage()
	{
		Transform content = OpenBracket();
		// Row 3 has no second player, so clicking its icon 1 opens nothing and sends no request.
		content.GetChild(3).GetComponent<CompetitionSubScheduleItem>().OnClick_Icon(1);
		Assert.False(Shown("OtherPlayer"));
		content.GetChild(0).GetComponent<CompetitionSubScheduleItem>().OnClick_Icon(1);
		Assert.Equal(new[] { "/QueryUserInfo userid=1002" }, Requests());
		Assert.True(Shown("OtherPlayer") && Shown("Competition"));
		Assert.False(Shown("CompetitionSubSchedule") || Shown("Rank"));
	}

	[Fact]
	public void RankPromptConfirmOpensThePowerRanking()
	{
		// Set to 0 first so the outcome does not hang on earlier tests.
		PlayerPrefs.SetInt("isShowRankList", 0);
		Get<ConfirmShowRankListDlg>("ConfirmShowRankList").OnClick_Confirm();
		Assert.Equal(1, PlayerPrefs.GetInt("isShowRankList"));
		Assert.True(Shown("Rank"));
		Assert.False(Shown("Competition") || Shown("ConfirmShowRankList"));
		// The type argument is RankType.Power cast to int.
		Assert.Equal(new[] { "/RankList type=" + (int)RankType.Power }, Requests());
	}

	[Fact]
	public void RankPromptCancelOnlyHides()
	{
		PlayerPrefs.SetInt("isShowRankList", 0);
		Get<ConfirmShowRankListDlg>("ConfirmShowRankList").OnClick_Cancel();
		Assert.Equal(0, PlayerPrefs.GetInt("isShowRankList"));
		Assert.False(Shown("ConfirmShowRankList") || Shown("Rank"));
		Assert.Empty(Requests());
	}

	[Fact]
	public void ShareSavesTheImageAndHandsItsPathOnOnce()
	{
		GameUISharePopUp share = Get<GameUISharePopUp>("Share");
		string dir = Application.persistentDataPath;
		var first = new List<string>();
		var second = new List<string>();
		share.Shareaction += first.Add;
		share.ScreenShot();
		// The capture and save finish over later frames, so the test steps 40 of them before
		// checking.
		Example.Steps(40);
		Assert.Equal(new[] { dir + "/Share/1.jpg" }, first);
		Assert.Equal(Screen.width, SKBitmap.Decode(dir + "/screenshot.png").Width);
		Assert.Equal(SKEncodedImageFormat.Jpeg, SKCodec.Create(dir + "/Share/1.jpg").EncodedFormat);
		// The screenshot keeps the screen width, the shared file is JPEG, and no GUISharePic is
		// left on the canvas.
		Assert.Null(canvas.gameObject.GetComponentInChildren<GUISharePic>());

		File.WriteAllText(dir + "/Share/old.txt", "");
		share.Shareaction += second.Add;
		share.ScreenShot();
		Example.Steps(40);
		// The first handler got no second call, so handlers are dropped after one use; the second
		// run's path is again 1.jpg.
		Assert.Equal(first, second);
		// The stray old.txt is gone, leaving only the new image.
		Assert.Equal(new[] { "1.jpg" }, Directory.GetFiles(dir + "/Share").Select(Path.GetFileName));
	}

	/// <summary>
	/// Only direct children of the canvas that carry an AnimGiftEffect count as gifts.
	/// </summary>
	List<Transform> Gifts() => canvas.Cast<Transform>().Where(t => t.GetComponent<AnimGiftEffect>() != null).ToList();
	string Icon(Transform gift) => gift.GetComponent<Image>().sprite.name;

	/// <summary>
	/// Each frame is 1/64 second, so 64 frames make one second, and the gift's position is recorded
	/// after every step.
	/// </summary>
	List<Vector3> Steps(Transform gift, int frames)
	{
		var positions = new List<Vector3>();
		for (int i = 0; i < frames; i++)
		{
			Frame.Step(1 / 64f);
			positions.Add(gift.position);
		}
		return positions;
	}

	[Fact]
	public void GiftSendFliesSwapsGrowsAndVanishes()
	{
		GiftAnimUtil util = GiftAnimUtil.Instance();
		// Gift ids 0 and 9 create no gift.
		util.PlaySendGiftAnim(Start, End, 0);
		util.PlaySendGiftAnim(Start, End, 9);
		Assert.Empty(Gifts());
		canvas.localScale = new Vector3(2, 2, 2);
		util.PlaySendGiftAnim(Start, End, 3);
		Transform gift = Gifts().Single();
		// With the canvas scaled by 2 the gift starts at local scale 2.
		Assert.Equal(new Vector3(2, 2, 2), gift.localScale);
		Assert.Equal("gift3start", Icon(gift));
		// The flight takes 128 frames (two seconds), lands exactly on End and swaps to the end
		// icon; one more second removes it, leaving local scale 1.5.
		Assert.Equal(End, Steps(gift, 128).Last());
		Assert.Equal("gift3end", Icon(gift));
		Steps(gift, 64);
		Assert.Empty(Gifts());
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), gift.localScale);
	}

	[Fact]
	public void GiftReceiveCurvesOrOnlyGrowsForOneself()
	{
		// Each lift measures the sideways offset from the straight path: for the end along x it is
		// y, and for (0, 300) it is x, so the curve must peak 99 to 100.01 units off the line; for
		// the diagonal it is |x − y| plus 100, which keeps the path within 0.01 of x = y.
		foreach ((Vector3 end, Func<Vector3, float> lift) in new (Vector3, Func<Vector3, float>)[] {
			(End, p => p.y), (new Vector3(0, 300, 0), p => p.x), (new Vector3(300, 300, 0), p => Math.Abs(p.x - p.y) + 100) })
		{
			GiftAnimUtil.Instance().PlayReceiveGiftAnim(Start, end, 4);
			Transform gift = Gifts().Single();
			List<Vector3> path = Steps(gift, 128);
			Assert.InRange(path.Max(lift), 99, 100.01f);
			Assert.Equal(end, path.Last());
			Assert.Equal("gift4end", Icon(gift));
			Steps(gift, 64);
			Assert.Empty(Gifts());
		}
		// When start and end match there is no flight: the end icon shows at once, the gift stays
		// at End for one second, then goes at scale 1.5.
		GiftAnimUtil.Instance().PlayReceiveGiftAnim(End, End, 4);
		Transform self = Gifts().Single();
		Assert.Equal("gift4end", Icon(self));
		Assert.All(Steps(self, 64), p => Assert.Equal(End, p));
		Assert.Empty(Gifts());
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), self.localScale);
	}

	[Fact]
	public void GiftStopsKillTheTweensAndRemoveTheGifts()
	{
		GiftAnimUtil util = GiftAnimUtil.Instance();
		util.PlaySendGiftAnim(Start, End, 1);
		util.PlayReceiveGiftAnim(End, Start, 2);
		// The send gift is created first, so it comes first among the canvas children.
		Transform send = Gifts()[0], receive = Gifts()[1];
		util.StopSendGiftAnim();
		Assert.Equal(new[] { receive }, Gifts());
		Steps(receive, 64);
		util.StopReceiveGiftAnim();
		Assert.Empty(Gifts());
		// Once stopped, the receive gift stays put, the send gift never left Start, and the
		// receive gift had already moved away from its starting point.
		Assert.All(Steps(receive, 128), p => Assert.Equal(receive.position, p));
		Assert.Equal(Start, send.position);
		Assert.NotEqual(End, receive.position);

		util.PlaySendGiftAnim(Start, End, 1);
		util.PlayReceiveGiftAnim(End, Start, 2);
		// StopAllAnim removes both kinds at once.
		util.StopAllAnim();
		Assert.Empty(Gifts());
	}
}
