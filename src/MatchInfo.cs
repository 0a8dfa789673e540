/*
 * Holds the state of one match as plain public fields plus a per-item count table, filled from
 * server data. Init returns every field to its empty value, zeroes the item counts and sets the
 * state to NULL, and ToString writes the fields as a JSON object.
 */
using UnityEngine;
using System.Collections.Generic;
using MyJson;

public class MatchInfo {

	//------------------------服务器数据

	//比赛类型
	public int matchType;
	
	//比赛ID
	public int matchID;
	
	//比赛索引
	public int matchIndex;

	//报名的标识
	public int type;

	//总共几局
	public int totalRoundNum;

	//当前轮数
	public int currRoundNum;

	//剩余时间
	public int leftTime;

	//总共时间
	public int totalTime;

	//底金
	public int dijin;

	//比赛人数
	public int totleNum;

	//是否比赛中途可加入
	public bool followMatch;

	//是否被淘汰后可继续游戏
	public bool canContinu;

	//比赛取消是否退报名费
	public bool returnCoin;

	//是否是角色
	public bool userole;

	//在比赛没有开始的时候是否能退出比赛
	public bool quitMatch;

	//总奖励描述
	private string totalInfo = string.Empty;

	/// <summary>
	/// Plain pass-through; Init resets the backing field directly, bypassing the property.
	/// </summary>
	public string TotalInfo {
		get { return totalInfo; }
		set { totalInfo = value; }
	}

	//单个玩家奖励描述
	private string singleInfo = string.Empty;
	
	public string SingleInfo {
		get { return singleInfo; }
		set { singleInfo = value; }
	}

	//奖励道具ID
	public int prizeID;

	//参加条件-->0.全额报名费  1.破产送礼包
	public int condition;

	//是否需要领取奖品
	public bool hasPrize;

	//比赛名称
	public string matchName = string.Empty;

	//比赛规则描述
	public string matchRule = string.Empty;

	/* ---比赛倒计时 年月日时分秒  例如 2014年月日时分秒 20140514070000 */
	public int timeStart;//比赛开始时间
	public int timeEnd;//比赛结束时间

	/*---从大厅进入的桌子id,用来区分比赛*/
	public int deskid;
	/*---当前显示比赛桌*/
	public int deskid_show;

	//奖励描述
	private string matchDes = string.Empty;

	public string MatchDes {
		get{ return matchDes;}
		set{ matchDes = value;}
	}

	/// <summary>
	/// Starts as READY on a new object, but Init sets NULL, so a reset object differs from a fresh
	/// one.
	/// </summary>
	public MatchState matchState = MatchState.READY;

	//免费比赛机器人比例
	public int bstype = -1;

	//比赛复活金币
	public int lastExp;

	//------------------------杂项

	//道具字典
	public Dictionary<int, int> throwItemDic = new Dictionary<int, int>();

	public void Init() {
		matchState = MatchState.NULL;
		matchType = 0;
		matchID = 0;
		matchIndex =0;
		matchName = string.Empty;
		matchRule = string.Empty;
		totalInfo = string.Empty;
		singleInfo = string.Empty;
		matchDes = string.Empty;

		type = 0;
		totalRoundNum = 0;
		currRoundNum = 0;
		leftTime = 0;
		totalTime = 0;
		dijin = 0;
		totleNum = 0;
		followMatch = false;
		canContinu = false;
		returnCoin = false;
		userole = false;
		quitMatch = false;
		prizeID = 0;
		condition = 0;

		deskid = 0;
		deskid_show = 0;
		timeStart = 0;
		timeEnd = 0;
		hasPrize = false;
		bstype = -1;
		lastExp = 0;

		ClearThrowItemNum ();
	}

	/// <summary>
	/// 记录道具数量。
	/// </summary>
	public void SaveThrowNum(int propID, int Num)
	{
		// Inserts or overwrites, so saving the same id twice keeps the last count.
		if (throwItemDic.ContainsKey (propID)) {
			throwItemDic [propID] = Num;
		} else {
			throwItemDic.Add(propID, Num);
		}
	}

	public int GetThrowNum(int propID)
	{
		// An unknown id and a cleared id both give 0.
		if (throwItemDic.ContainsKey (propID)) {
			return throwItemDic[propID];
		} else {
			return 0;
		}
	}

	public void ClearThrowItemNum()
	{
		// Keys are copied to a list first, since writing through the indexer while enumerating the
		// dictionary itself would throw. Afterwards Count is unchanged and every value is 0.
		List<int> keys = new List<int>();
		keys.AddRange (throwItemDic.Keys);
		for (int i = 0; i < keys.Count; i++) {
			SaveThrowNum (keys[i], 0);
		}
	}


	public override string ToString ()
	{
		// matchState and throwItemDic are not written; the five bool fields go through
		// JsonNode_ValueNumber like the integers, and the three description strings are read
		// through their properties, which return the backing fields unchanged.
		JsonNode_Object obj = new JsonNode_Object ();
		obj ["matchType"] = new JsonNode_ValueNumber (matchType);
		obj ["matchID"] = new JsonNode_ValueNumber (matchID);
		obj ["matchIndex"] = new JsonNode_ValueNumber (matchIndex);
		obj ["matchName"] = new JsonNode_ValueString (matchName);
		obj ["matchRule"] = new JsonNode_ValueString (matchRule);
		obj ["TotalInfo"] = new JsonNode_ValueString (TotalInfo);
		obj ["SingleInfo"] = new JsonNode_ValueString (SingleInfo);
		obj ["MatchDes"] = new JsonNode_ValueString (MatchDes);
		obj ["type"] = new JsonNode_ValueNumber (type);
		obj ["totalRoundNum"] = new JsonNode_ValueNumber (totalRoundNum);
		obj ["currRoundNum"] = new JsonNode_ValueNumber (currRoundNum);
		obj ["leftTime"] = new JsonNode_ValueNumber (leftTime);
		obj ["totalTime"] = new JsonNode_ValueNumber (totalTime);
		obj ["dijin"] = new JsonNode_ValueNumber (dijin);
		obj ["totleNum"] = new JsonNode_ValueNumber (totleNum);
		obj ["followMatch"] = new JsonNode_ValueNumber (followMatch);
		obj ["canContinu"] = new JsonNode_ValueNumber (canContinu);
		obj ["returnCoin"] = new JsonNode_ValueNumber (returnCoin);
		obj ["userole"] = new JsonNode_ValueNumber (userole);
		obj ["quitMatch"] = new JsonNode_ValueNumber (quitMatch);
		obj ["prizeID"] = new JsonNode_ValueNumber (prizeID);
		obj ["condition"] = new JsonNode_ValueNumber (condition);
		obj ["deskid"] = new JsonNode_ValueNumber (deskid);
		obj ["deskid_show"] = new JsonNode_ValueNumber (deskid_show);
		obj ["timeStart"] = new JsonNode_ValueNumber (timeStart);
		obj ["timeEnd"] = new JsonNode_ValueNumber (timeEnd);
		obj ["hasPrize"] = new JsonNode_ValueNumber (hasPrize);
		obj ["bstype"] = new JsonNode_ValueNumber (bstype);
		obj ["lastExp"] = new JsonNode_ValueNumber (lastExp);

		return obj.ToString ();
	}

}

public enum MatchState {
	NULL,
	READY
}
