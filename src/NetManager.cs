/// <summary>
/// Holds the logged-in player's data and the server's settings, and sends the room requests.
/// </summary>
public class NetManager
{
	private static NetManager instance = null;
	public UserData userData = new UserData();
	public SystemConfigData systemConfigData = new SystemConfigData();

	public static NetManager Instance()
	{
		if (instance == null)
		{
			instance = new NetManager ();
		}
		return instance;
	}

	public void RequestLeaveRoom()
	{
		WebSendMessage.Instance().SendLeaveRoomService();
	}
}
