/*
 * Builds each hall request as a form of named string fields and posts it to serverUrl plus the
 * service name, for example RankList with type=0 for RankType.Power. Send blocks until the answer
 * or the ten-second timeout, so calls run one after another on the caller's thread. Any exception,
 * including a non-success status raised by EnsureSuccessStatusCode, is caught and logged, and the
 * caller learns nothing of it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// Posts the hall's requests to the game server as forms, one after the other; a failed request
/// is logged.
/// </summary>
public class WebSendMessage
{
	/// <summary>
	/// 服务器地址，默认本机
	/// </summary>
	public static string serverUrl = "http://127.0.0.1:8080/";
	private static WebSendMessage instance = null;
	/// <summary>
	/// One client per instance, shared by every request.
	/// </summary>
	HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

	public static WebSendMessage Instance()
	{
		if (instance == null)
		{
			instance = new WebSendMessage ();
		}
		return instance;
	}

	public void SendCreateRoomService(string roomName, int gameMode, int bountyMode, int teamMode, int maxMemberCount, int roundTime, string roomPwd)
	{
		Post("CreateRoom", new Dictionary<string, string> {
			{ "roomname", roomName }, { "gamemode", gameMode.ToString() }, { "bountymode", bountyMode.ToString() },
			{ "teammode", teamMode.ToString() }, { "maxmembercount", maxMemberCount.ToString() },
			{ "roundtime", roundTime.ToString() }, { "roompwd", roomPwd } });
	}

	public void SendLeaveRoomService()
	{
		Post("LeaveRoom", new Dictionary<string, string>());
	}

	public void SendQueryUserInfoService(int userid)
	{
		Post("QueryUserInfo", new Dictionary<string, string> { { "userid", userid.ToString() } });
	}

	public void SendRankListService(int type)
	{
		Post("RankList", new Dictionary<string, string> { { "type", type.ToString() } });
	}

	void Post(string service, Dictionary<string, string> fields)
	{
		try
		{
			// serverUrl is read at each post, so changing it takes effect on the next request.
			var request = new HttpRequestMessage(HttpMethod.Post, serverUrl + service) { Content = new FormUrlEncodedContent(fields) };
			client.Send(request).EnsureSuccessStatusCode();
		}
		catch (Exception e)
		{
			Debug.LogErrorFormat("{0} failed: {1}", service, e.Message);
		}
	}
}
