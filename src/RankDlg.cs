/*
 * Asks the server for the rank list of a type, sent as its enum number.
 */
using UnityEngine;

public class RankDlg : MonoBehaviour {
	public void SendFreshRankList(RankType type)
	{
		WebSendMessage.Instance().SendRankListService((int)type);
	}
}
