using System;
using System.Collections.Generic;
using MyJson;

public enum SYSTEMSTATUS {
	NONE,
	INDESK,
	INROLE
}

/// <summary>
/// Loading tips keyed "0" to count minus one.
/// </summary>
public class LoadingTips : VoBase {

	public Dictionary<string, string> dict;

	public override void Unserialized (IJsonNode json) {
		dict = new Dictionary<string, string> ();
		foreach (KeyValuePair<string, IJsonNode> item in json as JsonNode_Object) {
			dict [item.Key] = (string)(item.Value as JsonNode_ValueString);
		}
	}
}

/// <summary>
/// State shared by the whole game, and the player events that the code receiving the server's
/// messages raises.
/// </summary>
public class Global_Variable {

	public static SYSTEMSTATUS sys_status = SYSTEMSTATUS.NONE;

	/// <summary>
	/// The clock in whole seconds of Unix time.
	/// </summary>
	public static long Time_Server {
		get {
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
		}
	}

	public static string Gameid = string.Empty;
	public static string GameSP = string.Empty;
	public static string Gameqd = string.Empty;
	public static string Apkid = string.Empty;
	public static int Mach;
	public static int GameArea;
	public static int Token;

	public static PlayerBaseInfo Curr_Account = null;

	public static LoadingTips loadingTips = null;

	/// <summary>
	/// Known nicknames by uid.
	/// </summary>
	public static Dictionary<string, string> NickNames = new Dictionary<string, string> ();

	/// <summary>
	/// Rounds half away from zero: 45.5 gives 46.
	/// </summary>
	public static double SuperRound (double value, int digits) {
		return Math.Round (value, digits, MidpointRounding.AwayFromZero);
	}

	public static string GetNickName (string uid) {
		string nick;
		return NickNames.TryGetValue (uid, out nick) ? nick : string.Empty;
	}

	public static Action<Dictionary<string, string>, int> event_HttpGetUserNick;
	public static Action<Player> event_PlayerInfoReady;
	public static Action<Player> event_UpdatePlayerInfo;
	public static Action<Player> event_UpdatePlayerRank;
	public static Action<Player> event_UpdatePlayerRankInGame;
	public static Action<Player> event_UpdatePlayerCrit;
	public static Action<Player> event_PlayerInfoReconnect;
}
