/*
 * Fills one row of a competition schedule list from the group at a given index in the user's
 * competition group list: the group title, the first player of each of the first two teams with
 * their icons, the score, and win or lose badges. ScrollCellIndex binds the row and stores the
 * index in id. OnClick_Icon later reads the same list entry through id to open a player's profile.
 * The local player's nickname is drawn in red. Badge sprites come from a CompetitionSubScheduleDlg
 * found three parents up, which is cached after the first lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CompetitionSubScheduleItem : MonoBehaviour {
	[SerializeField]
	Text title;
	[SerializeField]
	Text name1;
	[SerializeField]
	Text name2;
	[SerializeField]
	Text score;

	[SerializeField]
	CircleImage icon1;
	[SerializeField]
	CircleImage icon2;

	[SerializeField]
	Image result1;
	[SerializeField]
	Image result2;

	private CompetitionSubScheduleDlg dlg = null;

	private int id;
	/// <summary>
	/// Default nickname colour, RGB 56,63,95 out of 255. It is written back for other players so a
	/// reused row does not keep a red name.
	/// </summary>
	private Color originColor = new Color(0x38/255f,0x3f/255f,0x5f/255f,1);
	void ScrollCellIndex(int idx)
	{
		List<CompetitionGroupInfo> groupList = NetManager.Instance().userData.competitionGroupInfoList;
		// An index past the end leaves the row and id exactly as they were.
		if (idx >= groupList.Count)
		{
			return;
		}
		// Remembered so OnClick_Icon resolves the same group this row displays.
		id = idx;
		CompetitionGroupInfo groupInfo = groupList[idx];
		title.text = groupInfo.groupname;
		if(groupInfo.teams.Count > 0 && groupInfo.teams[0].playerList.Count > 0)
		{
			CompetitionInfo.RacePlayer raceInfo = groupInfo.teams[0].playerList[0];
			name1.text = raceInfo.nickname;
			if (raceInfo.nickname == NetManager.Instance().userData.nickname)
			{
				name1.color = Color.red;
			}
			else
			{
				name1.color = originColor;
			}
			icon1.GetComponent<AsyncImageDownload>().SetAsyncCircleImage(raceInfo.iconurl,icon1);
		}

		if(groupInfo.teams.Count > 1 && groupInfo.teams[1].playerList.Count > 0)
		{
			CompetitionInfo.RacePlayer raceInfo = groupInfo.teams[1].playerList[0];
			name2.text = raceInfo.nickname;
			if (raceInfo.nickname == NetManager.Instance().userData.nickname)
			{
				name2.color = Color.red;
			}
			else
			{
				name2.color = originColor;
			}
			icon1.GetComponent<AsyncImageDownload>().SetAsyncCircleImage(raceInfo.iconurl,icon2);
		}
		else
		{
			// With no second team, or an empty player list, the name shows "?" and icon2 keeps its
			// previous image.
			name2.text = "?";
		}

		if (groupInfo.bOver)
		{
			// Two teams: the score is each team's winCount, e.g. 3:1, and each badge is win when
			// that team's nRise > 0. One team: the score is its winCount against 0, and team 0 is
			// shown as the winner.
			if (groupInfo.teams.Count > 1)
			{
				score.text = string.Format("{0}:{1}",groupInfo.teams[0].winCount,groupInfo.teams[1].winCount);
				result1.gameObject.SetActive(true);
				result2.gameObject.SetActive(true);
				if(dlg == null)
				{
					// If the lookup finds nothing, the badges stay active with whatever sprites
					// they already had.
					dlg = transform.parent.parent.parent.GetComponent<CompetitionSubScheduleDlg>();
				}
				if (dlg != null)
				{
					if (groupInfo.teams[0].nRise > 0)
					{
						result1.sprite = dlg.sprWin;
					}
					else
					{
						result1.sprite = dlg.sprLose;
					}

					if (groupInfo.teams[1].nRise > 0)
					{
						result2.sprite = dlg.sprWin;
					}
					else
					{
						result2.sprite = dlg.sprLose;
					}
				}
			}
			else if(groupInfo.teams.Count > 0)
			{
				score.text = string.Format("{0}:{1}",groupInfo.teams[0].winCount,0);
				result1.gameObject.SetActive(true);
				result2.gameObject.SetActive(true);
				if(dlg == null)
				{
					dlg = transform.parent.parent.parent.GetComponent<CompetitionSubScheduleDlg>();
				}
				if (dlg != null)
				{
					result1.sprite = dlg.sprWin;
					result2.sprite = dlg.sprLose;
				}
			}
		}
		else
		{
			// A 0:0 score, or fewer than two teams, shows the "not played" label instead.
			if(groupInfo.teams.Count > 1 && (groupInfo.teams[0].winCount > 0 || groupInfo.teams[1].winCount > 0))
				score.text = string.Format("{0}:{1}",groupInfo.teams[0].winCount,groupInfo.teams[1].winCount);
			else
				score.text = "未比赛";
			// Hidden so a reused row cannot show badges left over from a finished group.
			result1.gameObject.SetActive(false);
			result2.gameObject.SetActive(false);
		}
	}

	public void OnClick_Icon(int index)
	{
		List<CompetitionGroupInfo> groupList = NetManager.Instance().userData.competitionGroupInfoList;
		if (id >= groupList.Count)
		{
			return;
		}
		CompetitionGroupInfo groupInfo = groupList[id];

		// An out-of-range team index, or a team with no players, makes the click do nothing.
		if(groupInfo.teams.Count > index && groupInfo.teams[index].playerList.Count > 0)
		{
			CommonFunc.ShowOtherPlayerDlg(HallPageEnum.Competition);
			WebSendMessage.Instance().SendQueryUserInfoService(groupInfo.teams[index].playerList[0].userid);
			// The profile dialog is opened and the user query sent before the fourth ancestor is
			// hidden.
			transform.parent.parent.parent.parent.gameObject.SetActive(false);
		}
	}
}
