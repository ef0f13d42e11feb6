/*
 * Confirm/cancel popup for showing the rank list: confirming stores isShowRankList = 1, switches
 * the hall bottom bar to the rank page and asks RankDlg to refresh the Power ranking; both buttons
 * then deactivate Canvas/ConfirmShowRankList.
 */
using UnityEngine;

public class ConfirmShowRankListDlg : MonoBehaviour {

	public void OnClick_Confirm()
	{
		AudioManager.Instance().PlayBtnClick();
		PlayerPrefs.SetInt("isShowRankList", 1);
		var canvas = GameObject.Find("Canvas");
		var bottom = canvas.transform.Find("HallBottom").gameObject;
		if (bottom != null) {
			bottom.GetComponent<HallBottomDlg> ().ShowingPage = HallPageEnum.rank;
			var rank = canvas.transform.Find("Rank").gameObject;
			if (rank != null) {
				rank.GetComponent<RankDlg> ().SendFreshRankList (RankType.Power);
			}
		}
		Hide ();

	}

	public void OnClick_Cancel()
	{
		AudioManager.Instance().PlayBtnClick();
		Hide ();
	}

	private void Hide()
	{
		// The popup is found by name under Canvas, not through this component's own object.
		var canvas = GameObject.Find ("Canvas").transform;
		var obj = canvas.Find ("ConfirmShowRankList");
		obj.gameObject.SetActive (false);
	}
}
