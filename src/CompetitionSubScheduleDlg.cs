using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bracket's scroll view: one row per group under Viewport/Content.
/// </summary>
public class CompetitionSubScheduleDlg : MonoBehaviour {
	public Sprite sprWin;
	public Sprite sprLose;

	/// <summary>
	/// Reuses the rows already there, adds the missing ones from the prefab and sends each its
	/// index, as the scroll view does.
	/// </summary>
	void OnEnable()
	{
		Transform content = transform.Find("Viewport/Content");
		List<CompetitionGroupInfo> groupList = NetManager.Instance().userData.competitionGroupInfoList;
		for (int i = 0; i < groupList.Count; i++)
		{
			GameObject row = i < content.childCount ? content.GetChild(i).gameObject : Instantiate(Resources.Load<GameObject>("Prefabs/CompetitionSubScheduleItem"), content);
			row.SendMessage("ScrollCellIndex", i);
		}
	}
}
