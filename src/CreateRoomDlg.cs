/*
 * Room-creation form. Awake builds the option lists once: player-count buttons from the
 * MemberCount range, bounty buttons from the current game's bounty infos, the cost texts, and the
 * mode button state. OnEnable resets the defaults each time the dialog is shown. The toggle
 * handlers update gameMode, teamMode, bountyMode, maxMemberCount and roundTime along with their
 * labels. OnClick_Create validates the name, leaves the current room and sends all of these fields
 * with the password. OnDisable clears both input fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CreateRoomDlg : MonoBehaviour 
{
	[SerializeField] GameObject goGameMode;
	[SerializeField] GameObject goBountyMode;
	[SerializeField] GameObject goNum;
	[SerializeField] GameObject goTime;
	[SerializeField] GameObject imageDiamond;
	[SerializeField] Text textGameMode;
	[SerializeField] Text textBountyMode;
	[SerializeField] Text textNum;
	[SerializeField] Text textTime;

	[Space]
	[SerializeField] InputField inputName;
	[SerializeField] InputField inputPWD;

	[Space]
	[SerializeField] Text textCost;
	[SerializeField] Text textDiamond;

	[SerializeField] Button btnMode;
	[SerializeField] Button btnRoomModeNormal;
	[SerializeField] Button btnRoomMode2V2;

	//可配置
	internal static int[] MemberCount = new int[2];

	int maxMemberCount;
	int gameMode;
	int teamMode;
	int bountyMode;
	/// <summary>
	/// Seconds per round; OnEnable does not reset it, so a previous choice carries over.
	/// </summary>
	int roundTime = 45;

	void Awake()
	{
		InitNumList ();
		InitBountyModeList ();
		InitCreateRoomCost ();	
		InitGameMode ();

		// Games outside the 2V2 list show only the normal-mode button.
		if (!IsOpen2V2 ()) {
			btnRoomModeNormal.gameObject.SetActive (true);
			btnRoomMode2V2.gameObject.SetActive (false);
		}

	}
		
	void InitNumList()
	{ 
		// After sorting, MemberCount holds [min, max]; e.g. {4,2} becomes {2,4}, which creates
		// clones labelled 2, 3 and 4 players. Clones are appended after Button0, and
		// OnClick_TogglePlayerNum relies on that when it maps a sibling index back to a count.
		Array.Sort (MemberCount);
		Transform bt0 = goNum.transform.Find ("Button0");
		for (int i = MemberCount [0];i <= MemberCount [1];i ++) {
			GameObject go = Instantiate (bt0.gameObject, bt0.position, bt0.rotation, bt0.parent);
			go.name = string.Format ("button{0}", i);
			go.GetComponentInChildren<Text> ().text = string.Format ("{0}人", i);
			// go is declared inside the loop, so each listener passes its own button.
			go.GetComponent<Button>().onClick.AddListener (() => 
			{
				OnClick_TogglePlayerNum(go);
			});
			go.SetActive (true);
		}
	}

	void InitBountyModeList()
	{
		Transform bt0 = goBountyMode.transform.Find ("Button0");
		BountyInfos bountyInfos = NetManager.Instance ().userData.GetBountyInfoByGameID (NetManager.Instance ().userData.gameid);
		if (bountyInfos == null) {
			return;
		}
		// The clone for entry i lands at sibling index i+1 when Button0 is the only earlier child;
		// OnClick_ToggleBountyMode maps it back with index-1.
		for (int i = 0; i < bountyInfos.bountyInfoItemList.Count; i++) {
			BountyInfoItem infoItem = bountyInfos.bountyInfoItemList [i];
			GameObject go = Instantiate (bt0.gameObject, bt0.position, bt0.rotation, bt0.parent);
			go.name = string.Format ("button{0}", i);
			// A rate of 0 gets the label with no per-point payout; otherwise the label shows gold
			// per point.
			if (infoItem.rate == 0) {
				go.GetComponentInChildren<Text> ().text = string.Format ("最大赏金{0} 不计分差", infoItem.maxreward);
			} else {
				go.GetComponentInChildren<Text> ().text = string.Format ("最大赏金{0} 1分{1}金", infoItem.maxreward, infoItem.rate);
			}
			go.SetActive (true);
		}
	}

	void InitCreateRoomCost()
	{
		string noPwdCost = string.Format("创建房间需消耗  <color=#0098d7ff>{0}</color>",NetManager.Instance().systemConfigData.createRoomNoPwdCost);
		string pwdCost = string.Format ("{0}",NetManager.Instance ().systemConfigData.createRoomPwdCost);

		textCost.text = noPwdCost;
		textDiamond.text = pwdCost;

		// When isOpenGame is false, the diamond icon and the password cost are hidden, and a
		// newline is appended to the cost text.
		if (!NetManager.Instance ().systemConfigData.isOpenGame)
		{
			imageDiamond.SetActive (false);
			textCost.text = string.Format ("{0}\n", noPwdCost);
			textDiamond.gameObject.SetActive (false);
		}
	}

	void InitGameMode()
	{
		// The mode button is disabled for gameid 2.
		btnMode.interactable = NetManager.Instance ().userData.gameid != 2;
	}


	void OnEnable()
	{
		//设置默认值
		gameMode = 0;
		// Resets base mode, normal team mode, the minimum member count and the first bounty entry.
		// With no bounty list, bountyMode keeps its previous value.
		teamMode = 0;
		maxMemberCount = MemberCount [0];
		textNum.text = string.Format("{0}人",maxMemberCount);
		BountyInfos bountyInfos = NetManager.Instance ().userData.GetBountyInfoByGameID (NetManager.Instance ().userData.gameid);
		if (bountyInfos != null && bountyInfos.bountyInfoItemList.Count > 0) {
			BountyInfoItem infoItem = bountyInfos.bountyInfoItemList [0];
			bountyMode = infoItem.bountyid;
			if (infoItem.rate == 0) {
				textBountyMode.text = string.Format ("最大赏金{0} 不计分差", infoItem.maxreward);
			} else {
				textBountyMode.text = string.Format ("最大赏金{0} 1分{1}金", infoItem.maxreward, infoItem.rate);
			}
		}
	}

	public void OnClick_Create()
	{
		AudioManager.Instance().PlayBtnClick();
		Transform trans = transform.Find("ImageBG/subRoot/InputFieldRoomName");
		InputField input = trans.GetComponent<InputField>();
		string roomName = input.text;
		if(string.IsNullOrEmpty(roomName))
		{
			CommonFunc.ShowMessage("房间名字不可为空",0,null);
			return;
		}
		// Length counts UTF-16 characters, so the limit is 7 characters.
		if(roomName.Length > 7)
		{
			CommonFunc.ShowMessage("房间名字不得大于7个字",0,null);
			return;
		}

		Transform transpwd = transform.Find("ImageBG/subRoot/InputFieldRoomPwd");
		InputField inputpwd = transpwd.GetComponent<InputField>();
		string roomPwd = inputpwd.text;
	
		// Leaves any current room before requesting the new one.
		NetManager.Instance().RequestLeaveRoom();

		WebSendMessage.Instance().SendCreateRoomService(roomName,gameMode,bountyMode,teamMode,maxMemberCount,roundTime,roomPwd);
	}

	/// <summary>
	/// Returns 0, so OnClick_ToggleGameMode only closes the dropdown, and gameMode stays 0.
	/// </summary>
	int GetOpenGameExtMode()
	{
		return 0;
	}

	public void OnClick_ToggleGameMode(int mode)
	{
		AudioManager.Instance().PlayBtnClick();
		goGameMode.SetActive (false);
		int extMode = GetOpenGameExtMode ();
		if (extMode == 0)
		{
			return;
		}
		string str = string.Empty;
		switch (mode)
		{
		case 1:
			str = "基础版";
			gameMode = 0;
			break;
		case 2:
			str = "扩展版";
			gameMode = extMode;
			break;
		}
		textGameMode.text = str;
	}

	bool IsOpen2V2()
	{
		GameType gameId = (GameType)NetManager.Instance ().userData.gameid;
		return gameId == GameType.Carcassonne || gameId == GameType.Manila 
			|| gameId == GameType.Stones || gameId == GameType.Bricks 
			|| gameId == GameType.Dominion;
	}

	public void OnClick_ToggleBountyMode(Transform trans)
	{
		AudioManager.Instance().PlayBtnClick();
		goBountyMode.SetActive (false);
		BountyInfos bountyInfos = NetManager.Instance ().userData.GetBountyInfoByGameID (NetManager.Instance ().userData.gameid);
		// Subtracting one skips the Button0 template; e.g. sibling 2 selects entry 1. Out-of-range
		// indexes are ignored.
		int index = trans.GetSiblingIndex () - 1;
		if (index < 0 || index >= bountyInfos.bountyInfoItemList.Count) {
			return;
		}
		bountyMode = bountyInfos.bountyInfoItemList[index].bountyid;
		textBountyMode.text = trans.Find ("Text").GetComponent<Text> ().text;
	}

	public void OnClick_ToggleTeamMode(int n)
	{
		if (IsOpen2V2 ()) {
			// The selected mode's button is disabled. Mode 0 fixes 2 players, mode 1 fixes 4.
			// Games without 2V2 ignore the call.
			btnRoomModeNormal.interactable = n != 0;
			btnRoomMode2V2.interactable = n != 1;

			teamMode = n;
			if (n == 0) {
				maxMemberCount = 2;
				textNum.text = "2人";
			} else {
				maxMemberCount = 4;
				textNum.text = "4人";
			}
		}
	}

	public void OnClick_ToggleRoundTime(int t)
	{
		AudioManager.Instance().PlayBtnClick();
		goTime.SetActive (false);
		roundTime = t;
		textTime.text = string.Format ("{0}s", roundTime);
	}

	public void OnClick_TogglePlayerNum(GameObject button)
	{
		AudioManager.Instance().PlayBtnClick();
		goNum.SetActive (false);
		// With MemberCount [2,4], the first clone sits at sibling 1: 2 + 1 - 1 = 2 players.
		maxMemberCount = MemberCount[0] + button.transform.GetSiblingIndex() - 1;
		textNum.text = string.Format ("{0}人", maxMemberCount);
	}

	public void OnClick_Close()
	{
		AudioManager.Instance().PlayBtnClick();
		this.gameObject.SetActive(false);
	}

	public void OnClick_GameMode()
	{
		goGameMode.SetActive (!goGameMode.activeSelf);
	}

	public void OnClick_BountyMode()
	{
		goBountyMode.SetActive (!goBountyMode.activeSelf);
	}

	public void OnClick_Num()
	{
		goNum.SetActive (!goNum.activeSelf);
	}

	public void OnClick_Time()
	{
		goTime.SetActive (!goTime.activeSelf);
	}

	void OnDisable()
	{
		// Emptied so the next opening starts with blank name and password fields.
		inputName.text = string.Empty;
		inputPWD.text = string.Empty;
	}
}
