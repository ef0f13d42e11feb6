/// <summary>
/// The hall's pages, in the order of HallBottomDlg's pages.
/// </summary>
public enum HallPageEnum
{
	rank,
	Competition,
}
