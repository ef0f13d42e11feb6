using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Hall helpers for the dialogs kept under Canvas.
/// </summary>
public static class CommonFunc
{
	/// <summary>
	/// Shows msg in the hall's message box; its button hides the box and then calls callback.
	/// </summary>
	public static void ShowMessage(string msg, int type, UnityAction callback)
	{
		GameObject box = GameObject.Find("Canvas").transform.Find("MessageBox").gameObject;
		box.GetComponentInChildren<Text>().text = msg;
		Button.ButtonClickedEvent onClick = box.GetComponentInChildren<Button>().onClick;
		onClick.RemoveAllListeners();
		onClick.AddListener(() => {
			box.SetActive(false);
			if (callback != null) {
				callback();
			}
		});
		box.SetActive(true);
	}

	/// <summary>
	/// Turns the hall to page and shows the other player's dialog over it.
	/// </summary>
	public static void ShowOtherPlayerDlg(HallPageEnum page)
	{
		Transform canvas = GameObject.Find("Canvas").transform;
		canvas.Find("HallBottom").GetComponent<HallBottomDlg>().ShowingPage = page;
		canvas.Find("OtherPlayer").gameObject.SetActive(true);
	}
}
