/*
 * Holds static, process-wide settings: version strings, a lazily built table of local per-module
 * versions, a table for remote versions, the platform-dependent game data folder, and per-game
 * server entries keyed by string. GameConfig describes one game server and can render its address
 * and a JSON summary.
 */
using UnityEngine;
using MyJson;
using System.Collections.Generic;
using System;

public class Config {

	public static readonly bool IsPhoneGame = true;
	/// <summary>
	/// Carries four positional placeholders, {0} to {3}, for string.Format.
	/// </summary>
	public static string Version_Url = "http://php2015.jalrevex.example/pophp/hotver/hot_ver.php?packetid={0}&hottype={1}&version={2}&math={3}";
	//此版本表示游戏version.txt中的版本号
	public static string Ver_Local = "1121";
	public static string Ver_None = "1120";
    public static string VersionPlayerImg = "1";

    //购买类型，0为正常充值，1为充值成功后直接下载
    public static sbyte ChongziFlg = 0;


	private static Dictionary<string, string> localVersion = null;
	/// <summary>
	/// Built on first read with six module keys, each at Ver_Local; later reads return the same
	/// dictionary, so changes made to it last for the whole process.
	/// </summary>
	public static Dictionary<string, string> LocalVersion {
		get {
			if(localVersion == null)
			{
				//第一次启动游戏的时候，都默认是本地的版本
				localVersion = new Dictionary<string, string>();
				localVersion.Add("hall", Config.Ver_Local);
				localVersion.Add("config", Config.Ver_Local);
				localVersion.Add("xuezdd", Config.Ver_Local);
				localVersion.Add("xuelch", Config.Ver_Local);
				localVersion.Add("doudz", Config.Ver_Local);
				localVersion.Add("errmj", Config.Ver_Local);
			}
			return localVersion;
		}
	}
	
	public static Dictionary<string, string> RemoteVersion  = new Dictionary<string, string>();

	/// <summary>
	/// Android and any other non-Windows platform share persistentDataPath; the Windows editor and
	/// player use the local application data folder. Each result ends in a slash, so file names can
	/// be appended directly.
	/// </summary>
	public static string GameDataPath {
		get{
			if (Application.platform == RuntimePlatform.Android) {
				return string.Format("{0}/jalrevex_game/{1}/",Application.persistentDataPath,Global_Variable.Apkid);
			} else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
				return string.Format("{0}/jalrevex_game/{1}/",Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),Global_Variable.Apkid);
			} else {
				return string.Format("{0}/jalrevex_game/{1}/",Application.persistentDataPath,Global_Variable.Apkid);
			}
		}
	}


	public static Dictionary<string, GameConfig> gameDic = new Dictionary<string, GameConfig> ();
	public static GameConfig currGameConfig = null;
    public static short GameChannel = 1;  //只是一个标志，没有实际含义
    public static short SP = 1;
	public static int HallID = 1;
    public static int VersionId = 259;
}

public class GameConfig {

	public int gid;
	public string gameName = string.Empty;
	public int ip;
	public int port;
	public int maxPlayerNum = 4;
	public string gameKey = string.Empty;
	public int serverID;

	public string picName = string.Empty;

	/// <summary>
	/// 游戏在线人数。
	/// </summary>
	public int currNum;
	
	public GameConfig(string gameName, int ip, int port, int maxPlayerNum, string gameKey, int gid, int serverID, string picName, int currNum)
	{
		this.gameName = gameName;
		this.ip = ip;
		this.port = port;
		this.maxPlayerNum = maxPlayerNum;
		this.gameKey = gameKey;
		this.gid = gid;
		this.serverID = serverID;
		this.picName = picName;
		this.currNum = currNum;
	}
	public string[] Convert2IP()
	{
		byte[] address = BitConverter.GetBytes((uint)ip);
		string ipaddress = string.Format ("{0}.{1}.{2}.{3}", address [0], address[1], address[2], address[3]);
		List<string> strs = new List<string> ();
		strs.Add (ipaddress);
		return strs.ToArray ();
	}

	/// <summary>
	/// Only six fields are written; gid, picName and currNum are left out of the JSON.
	/// </summary>
	public override string ToString ()
	{
		JsonNode_Object config = new JsonNode_Object ();
		config ["gameName"] = new JsonNode_ValueString (gameName);
		config ["ip"] = new JsonNode_ValueNumber (ip);
		config ["port"] = new JsonNode_ValueNumber (port);
		config ["maxPlayerNum"] = new JsonNode_ValueNumber(maxPlayerNum);
		config ["gameKey"] = new JsonNode_ValueString (gameKey);
		config ["serverID"] = new JsonNode_ValueNumber(serverID);
		return config.ToString ();
	}
}
