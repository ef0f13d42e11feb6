using UnityEngine;

/// <summary>
/// The hall's bottom bar; it shows one page at a time.
/// </summary>
public class HallBottomDlg : MonoBehaviour {
	/// <summary>
	/// Indexed by HallPageEnum.
	/// </summary>
	[SerializeField]
	GameObject[] pages;

	private HallPageEnum showingPage;

	public HallPageEnum ShowingPage
	{
		get { return showingPage; }
		set
		{
			showingPage = value;
			for (int i = 0; i < pages.Length; i++)
			{
				pages[i].SetActive(i == (int)value);
			}
		}
	}
}
