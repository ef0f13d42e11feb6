// The start, doing the host's part that Unity and its editor would do: builds the hall scene, fills
// the player's data as the server sends it, plays each job once as a player would, stepping frames,
// and prints the visible texts. Argument: the game server's address (default this machine's).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Example
{
	public static void Main(string[] args)
	{
		// Build must run first: GameObject.Find below only sees objects that are in the scene and
		// active, and Build is what makes the Canvas.
		Build(args.Length > 0 ? args[0] : WebSendMessage.serverUrl);
		Transform canvas = GameObject.Find("Canvas").transform;

		// 1. Create a room. Handlers wired in the editor are called as the buttons' persistent calls.
		CreateRoomDlg create = canvas.Find("CreateRoom").GetComponent<CreateRoomDlg>();
		// The path is found while CreateRoom is still inactive; Transform.Find walks children by
		// name whether or not they are active.
		Transform sub = create.transform.Find("ImageBG/subRoot");
		// Activating the dialog is what wakes its behaviour, after Build has filled every
		// serialized field it reads.
		create.gameObject.SetActive(true);
		Print("创建房间");
		create.OnClick_Num();
		// Looked up only after OnClick_Num, since Build itself places just Button0 under goNum.
		sub.Find("goNum/button3").GetComponent<Button>().onClick.Invoke();
		create.OnClick_BountyMode();
		create.OnClick_ToggleBountyMode(sub.Find("goBountyMode/button1"));
		create.OnClick_Time();
		create.OnClick_ToggleRoundTime(60);
		create.OnClick_Create();
		Print("3人, 第二种赏金, 60s, 不填房间名就创建");
		// CommonFunc.ShowMessage replaces this button's listeners with one that hides MessageBox,
		// so invoking it dismisses the box before the next attempt.
		Button ok = canvas.Find("MessageBox/ButtonOK").GetComponent<Button>();
		ok.onClick.Invoke();
		InputField roomName = sub.Find("InputFieldRoomName").GetComponent<InputField>();
		// An eight-character name; the next print shows the dialog's answer to it.
		roomName.text = "八个字的房间名字";
		create.OnClick_Create();
		Print("房间名过长");
		ok.onClick.Invoke();
		create.OnClick_ToggleTeamMode(1);
		roomName.text = "周末开黑";
		sub.Find("InputFieldRoomPwd").GetComponent<InputField>().text = "8888";
		create.OnClick_Create();
		Print("2v2, 创建");
		create.OnClick_Close();

		// 2. The competition bracket, then a click on the second player's icon of the first row.
		GameObject bracket = canvas.Find("CompetitionSubSchedule").gameObject;
		bracket.SetActive(true);
		// Sixty steps give about two seconds of real time for icon downloads to land, since
		// AsyncImageDownload checks its task once per step.
		Steps(60);
		Print("比赛对阵");
		// Rows exist by now because activating the bracket ran CompetitionSubScheduleDlg.OnEnable,
		// which instantiated one row per group into the empty Content.
		bracket.transform.Find("ScrollView/Viewport/Content").GetChild(0).GetComponent<CompetitionSubScheduleItem>().OnClick_Icon(1);
		Print("查看对手");

		// 3. The leaderboard prompt.
		canvas.Find("ConfirmShowRankList").GetComponent<ConfirmShowRankListDlg>().OnClick_Confirm();
		Print("打开排行榜");

		// 4. Share a screenshot.
		GameUISharePopUp share = canvas.Find("Share").GetComponent<GameUISharePopUp>();
		share.Shareaction += path => Console.WriteLine("分享图片: " + path);
		share.ScreenShot();
		// Waits a frame at a time until a GUISharePic has been made somewhere under the Canvas.
		while (canvas.gameObject.GetComponentInChildren<GUISharePic>() == null)
		{
			Steps(1);
		}
		Print("分享界面");
		Steps(2);

		// 5. Gifts: one sent, one received on a level flight.
		GiftAnimUtil.Instance().PlaySendGiftAnim(new Vector3(0, 0, 0), new Vector3(300, 0, 0), 1);
		GiftAnimUtil.Instance().PlayReceiveGiftAnim(new Vector3(300, 0, 0), new Vector3(0, 0, 0), 2);
		// Thirty steps are one second of Time, so the four prints show the gift objects' positions
		// and scales at 1 to 4 seconds.
		for (int i = 1; i <= 4; i++)
		{
			Steps(30);
			Print(i + "秒");
		}
	}

	// The hall scene as the editor holds it, anew, and the player's data as the server sends it.
	public static void Build(string serverUrl)
	{
		// Removing an earlier Canvas lets Build run again; Destroy takes it out of the scene at
		// once, so the Find in Main meets only the new one.
		GameObject old = GameObject.Find("Canvas");
		if (old != null)
		{
			Object.Destroy(old);
		}
		// Set before anything builds a URL from it: the icon address below and every
		// WebSendMessage post read it.
		WebSendMessage.serverUrl = serverUrl;
		UserData user = NetManager.Instance().userData;
		user.nickname = "小明";
		user.gameid = (int)GameType.Carcassonne;
		// Bounty options for the chosen game: item 11 pays at most 100 at rate 0, which by the
		// field's note ignores the score gap; item 12 pays at most 500 at 5 coins a point.
		user.bountyInfosList = new List<BountyInfos> { new BountyInfos { gameid = user.gameid, bountyInfoItemList = {
			new BountyInfoItem { bountyid = 11, maxreward = 100, rate = 0 }, new BountyInfoItem { bountyid = 12, maxreward = 500, rate = 5 } } } };
		SystemConfigData config = NetManager.Instance().systemConfigData;
		config.createRoomNoPwdCost = 10;
		config.createRoomPwdCost = 20;
		config.isOpenGame = true;
		string icon = serverUrl + "icon.png";
		// Four groups; groups 1 and 4 are over, and group 4 has a single team.
		user.competitionGroupInfoList = new List<CompetitionGroupInfo> {
			Group("第1组", true, Team(2, 1, 1001, "小明", icon), Team(1, 0, 1002, "阿强", icon)),
			Group("第2组", false, Team(0, 0, 1003, "大伟", icon), Team(0, 0, 1004, "小红", icon)),
			Group("第3组", false, Team(1, 0, 1005, "老王", icon), Team(0, 0, 1006, "阿花", icon)),
			Group("第4组", true, Team(3, 1, 1007, "阿明", icon)) };
		CreateRoomDlg.MemberCount = new[] { 4, 2 };

		Transform canvas = new GameObject("Canvas").transform;
		AudioManager audio = Add<AudioManager>("AudioManager", canvas);
		// AudioManager woke as soon as it was added active, making itself the instance; the
		// AudioSource and clip come afterwards, which works because PlayBtnClick looks both up
		// only when called.
		audio.gameObject.AddComponent<AudioSource>();
		Set(audio, "btnClick", new AudioClip { name = "btnClick" });
		// Kept inactive until CommonFunc.ShowMessage, which finds its Text and Button through
		// GetComponentInChildren.
		Transform box = Node("MessageBox", canvas, false);
		Add<Text>("Text", box);
		Add<Button>("ButtonOK", box);
		GameObject rank = Add<RankDlg>("Rank", canvas, false).gameObject;
		GameObject competition = Node("Competition", canvas, false).gameObject;
		// The array order must follow HallPageEnum, rank 0 and Competition 1, because ShowingPage
		// activates pages[i] only where i equals the enum's number.
		Set(Add<HallBottomDlg>("HallBottom", canvas), "pages", new[] { rank, competition });
		Add<ConfirmShowRankListDlg>("ConfirmShowRankList", canvas);
		// Empty node that CommonFunc.ShowOtherPlayerDlg activates by name.
		Node("OtherPlayer", canvas, false);
		Add<GameUISharePopUp>("Share", canvas);

		// The parent is inactive so the dialog's OnEnable waits until Main shows the bracket; by
		// then Viewport/Content, added just below, exists for it to find.
		CompetitionSubScheduleDlg schedule = Add<CompetitionSubScheduleDlg>("ScrollView", Node("CompetitionSubSchedule", canvas, false));
		schedule.sprWin = Blank("win");
		schedule.sprLose = Blank("lose");
		Node("Content", Node("Viewport", schedule.transform));
		// Registered with Resources, the row leaves the scene and becomes the prefab that OnEnable
		// copies once per group; Instantiate points each copy's wired fields at its own children.
		Transform row = Prefab("Prefabs/CompetitionSubScheduleItem");
		CompetitionSubScheduleItem item = row.gameObject.AddComponent<CompetitionSubScheduleItem>();
		Wire<Text>(item, row, "title", "name1", "name2", "score");
		Wire<CircleImage>(item, row, "icon1", "icon2");
		row.Find("icon1").gameObject.AddComponent<AsyncImageDownload>();
		Wire<Image>(item, row, "result1", "result2");

		// Built inactive: Add wakes an active behaviour at once, before the Set and Wire calls
		// below could fill its fields.
		CreateRoomDlg create = Add<CreateRoomDlg>("CreateRoom", canvas, false);
		Transform sub = Node("subRoot", Node("ImageBG", create.transform));
		Set(create, "inputName", Add<InputField>("InputFieldRoomName", sub));
		Set(create, "inputPWD", Add<InputField>("InputFieldRoomPwd", sub));
		Wire<Text>(create, sub, "textGameMode", "textBountyMode", "textNum", "textTime", "textCost", "textDiamond");
		Wire<Button>(create, sub, "btnMode", "btnRoomModeNormal", "btnRoomMode2V2");
		foreach (string field in new[] { "goGameMode", "goBountyMode", "goNum", "goTime" })
		{
			// Each option panel starts hidden; goBountyMode and goNum also get a hidden Button0
			// with a Text child.
			Transform panel = Node(field, sub, false);
			Set(create, field, panel.gameObject);
			if (field == "goBountyMode" || field == "goNum")
			{
				Add<Text>("Text", Add<Button>("Button0", panel, false).transform);
			}
		}
		Set(create, "imageDiamond", Node("imageDiamond", sub).gameObject);
		sub.Find("textGameMode").GetComponent<Text>().text = "基础版";
		sub.Find("textTime").GetComponent<Text>().text = "45s";

		// GUISharePic.Instance instantiates this prefab under the Canvas, so its fields must be
		// wired here on the prefab.
		Transform sharePic = Prefab("Prefabs/GUISharePic");
		GUISharePic pic = sharePic.gameObject.AddComponent<GUISharePic>();
		Wire<Text>(pic, sharePic, "textType", "textContent");
		Wire<Image>(pic, sharePic, "imageBG");
		// Eight gift prefabs, Prefabs/Gift/ImageGift1 to ImageGift8, each with blank start and end
		// icons named for the print, such as gift3start.
		for (int i = 1; i <= 8; i++)
		{
			GameObject gift = Prefab("Prefabs/Gift/ImageGift" + i).gameObject;
			gift.AddComponent<Image>();
			AnimGiftEffect effect = gift.AddComponent<AnimGiftEffect>();
			effect.startIcon = Blank("gift" + i + "start");
			effect.endIcon = Blank("gift" + i + "end");
		}
	}

	// Steps frames at 30 a second, in real time so that downloads can land.
	public static void Steps(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Frame.Step();
			// Frame.Step advances Time by exactly 1/30 s whatever the sleep; the sleep only lets
			// real network work finish between steps.
			Thread.Sleep(33);
		}
	}

	public static void Print(string title)
	{
		Console.WriteLine("== " + title);
		// Walks the whole Canvas depth first, so the output follows the scene tree's order.
		Print(GameObject.Find("Canvas").transform);
	}

	static void Print(Transform t)
	{
		// An inactive object hides its whole subtree, as on screen.
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		// A Text wins over an InputField on the same object; null or empty text is not printed.
		string text = t.GetComponent<Text>()?.text ?? t.GetComponent<InputField>()?.text;
		Sprite sprite = t.GetComponent<Image>()?.sprite;
		if (!string.IsNullOrEmpty(text))
		{
			Console.WriteLine("  " + t.gameObject.name + ": " + text.Replace("\n", "\\n"));
		}
		if (sprite != null)
		{
			// Sprites print with name, world position and x scale, for example a blank named
			// gift1start; an unnamed sprite shows as 图片.
			Console.WriteLine("  " + t.gameObject.name + ": [" + (sprite.name ?? "图片") + "] " + t.position + " x" + t.localScale.x);
		}
		foreach (Transform child in t)
		{
			Print(child);
		}
	}

	static CompetitionGroupInfo Group(string name, bool over, params CompetitionGroupInfo.RaceTeam[] teams)
	{
		var group = new CompetitionGroupInfo { groupname = name, bOver = over };
		group.teams.AddRange(teams);
		return group;
	}

	static CompetitionGroupInfo.RaceTeam Team(int winCount, int nRise, int userid, string nickname, string icon)
	{
		// Each team holds one player with the given id, name and icon URL.
		var team = new CompetitionGroupInfo.RaceTeam { winCount = winCount, nRise = nRise };
		team.playerList.Add(new CompetitionInfo.RacePlayer { userid = userid, nickname = nickname, iconurl = icon });
		return team;
	}

	static Transform Node(string name, Transform parent, bool active = true)
	{
		var go = new GameObject(name);
		// Parented before SetActive, so the new object leaves the scene roots first; with active
		// false nothing added later can wake until it is activated under an active chain.
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go.transform;
	}

	static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
	{
		// When the node is active the component wakes at once, so nothing it reads in Awake or
		// OnEnable can come from a later Set.
		return Node(name, parent, active).gameObject.AddComponent<T>();
	}

	// A prefab: out of the scene, loaded by Resources.Load.
	static Transform Prefab(string path)
	{
		// The object is named for the last path part, such as ImageGift3, and Resources.Add takes
		// it out of the scene.
		var go = new GameObject(Path.GetFileName(path));
		Resources.Add(path, go);
		return go.transform;
	}

	static Sprite Blank(string name)
	{
		// A 1x1 texture is enough; only the sprite's name matters for Print.
		Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	// Fills a serialized field, as the editor does.
	static void Set(object target, string field, object value)
	{
		// Looks up instance fields of the target's runtime type, public or private; a name that
		// matches none makes GetField return null and the SetValue call throw.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	// Gives each field a child of its name holding a T.
	static void Wire<T>(Component target, Transform parent, params string[] fields) where T : Component, new()
	{
		foreach (string field in fields)
		{
			// Field name and child name are the same: textCost gets a child textCost holding a
			// Text.
			Set(target, field, Add<T>(field, parent));
		}
	}
}
