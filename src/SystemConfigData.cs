/// <summary>
/// Settings the server sends at login.
/// </summary>
public class SystemConfigData
{
	public int createRoomNoPwdCost;
	public int createRoomPwdCost;
	public bool isOpenGame;
}
