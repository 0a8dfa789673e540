/*
 * Keeps the one current game table as a static instance, replaced by LoadGame and cleared by
 * UnloadGame. Its nested seat array listens to global player events, copies matching updates onto
 * seated players by uid, and reports each change through the static OnPlayerChanged event, which
 * fires only while the system status is INDESK. GetPlayerIndex maps a server seat to a position
 * relative to the local seat.
 */
using UnityEngine;
using System.Collections.Generic;
using MyJson;
using DG.Tweening;

public class Desk {

	private static Desk self = null;
	public static Desk Self {
		get {
			return self;
		}
	}

	/// <summary>
	/// The old desk's player array is dropped and its event handlers are removed.
	/// </summary>
	public static void LoadGame(int playerNum){
		if (self != null) {
			self.DeskPlayerNum = playerNum;
			self.PlayerArr.RemoveEvents ();
			self.PlayerArr = null;
			self.playerSelf = null;
			self = null;
		}
		self = new Desk (playerNum);
	}

	public static void UnloadGame(){
		if (self != null) {
			self.DeskPlayerNum = 4;
			self.PlayerArr.RemoveEvents ();
			self.PlayerArr = null;
			self.playerSelf = null;
			self = null;
		}
	}
	
	public sbyte MySite;
	public class _PlayerArr
	{
		/// <summary>
		/// Fixed-length seat array sized to the desk's player count; an empty seat holds null.
		/// </summary>
		Player[] parr;

		public _PlayerArr(int num){
			parr = new Player[num];
			// Each new array adds these handlers; RemoveEvents takes them off when the desk drops it.
			Global_Variable.event_HttpGetUserNick += Onevent_HttpGetUserNick;
			Global_Variable.event_PlayerInfoReady += Onevent_PlayerInfoReady;
			Global_Variable.event_UpdatePlayerInfo += Onevent_UpdatePlayerInfo;
			Global_Variable.event_UpdatePlayerRank += Onevent_UpdatePlayerRank;
			Global_Variable.event_UpdatePlayerRankInGame += Onevent_UpdatePlayerRankInGame;
			Global_Variable.event_UpdatePlayerCrit += Onevent_UpdatePlayerCrit;
			Global_Variable.event_PlayerInfoReconnect += Onevent_PlayerInfoReconnect;
		}

		public void RemoveEvents(){
			Global_Variable.event_HttpGetUserNick -= Onevent_HttpGetUserNick;
			Global_Variable.event_PlayerInfoReady -= Onevent_PlayerInfoReady;
			Global_Variable.event_UpdatePlayerInfo -= Onevent_UpdatePlayerInfo;
			Global_Variable.event_UpdatePlayerRank -= Onevent_UpdatePlayerRank;
			Global_Variable.event_UpdatePlayerRankInGame -= Onevent_UpdatePlayerRankInGame;
			Global_Variable.event_UpdatePlayerCrit -= Onevent_UpdatePlayerCrit;
			Global_Variable.event_PlayerInfoReconnect -= Onevent_PlayerInfoReconnect;
		}

		/// <summary>
		/// Only type 2 is handled, and only players whose nick is still empty get one.
		/// </summary>
		private void Onevent_HttpGetUserNick(Dictionary<string, string> dic, int type){
			if (type == 2) {
				foreach (Player item in parr) {
					if(item != null && item.Baseinfo.nick.Length == 0){
						item.Baseinfo.nick = Global_Variable.GetNickName(item.Baseinfo.uid.ToString());
						// These handlers go through the static Desk.self, the desk that holds this array.
						Desk.self.SetPlayerChanged(item, PlayerChangedType.GetName);
					}
				}
			}
		}

		private void Onevent_PlayerInfoReady(Player p){
			foreach (Player item in parr) {
				if (item != null && item.Baseinfo.uid == p.Baseinfo.uid) {
					// The seated object is kept and only its Baseinfo is replaced, so references
					// to it held elsewhere see the new data.
					item.Baseinfo = p.Baseinfo;
					Desk.self.SetPlayerChanged (item, PlayerChangedType.Ready);
				}
			}
		}

		private void Onevent_UpdatePlayerInfo(Player p){
			foreach (Player item in parr) {
				if (item != null && item.Baseinfo.uid == p.Baseinfo.uid) {
					item.Baseinfo = p.Baseinfo;
					Desk.self.SetPlayerChanged (item, PlayerChangedType.UpdateInfo);
				}
			}
		}

		private void Onevent_UpdatePlayerRank(Player p){
			foreach (Player item in parr) {
				if (item != null && item.Baseinfo.uid == p.Baseinfo.uid) {
					// Only score, rank and state are copied; Baseinfo stays as it was.
					item.jifen = p.jifen;
					item.rank = p.rank;
					item.state = p.state;
					Desk.self.SetPlayerChanged (item, PlayerChangedType.UpdateRank);
				}
			}
		}

		private void Onevent_UpdatePlayerRankInGame(Player p){
			foreach (Player item in parr) {
				if (item != null && item.Baseinfo.uid == p.Baseinfo.uid) {
					item.jifen = p.jifen;
					item.rank = p.rank;
					item.state = p.state;
					Desk.self.SetPlayerChanged (item, PlayerChangedType.UpdateRankInGame);
				}
			}
		}

		private void Onevent_UpdatePlayerCrit(Player p){
			foreach (Player item in parr) {
				if (item != null && item.Baseinfo.uid == p.Baseinfo.uid) {
					item.currCritVal = p.currCritVal;
					Desk.self.SetPlayerChanged (item, PlayerChangedType.UpdateCrit);
				}
			}
		}

		private void Onevent_PlayerInfoReconnect(Player p){
			foreach (Player item in parr) {
				if (item != null && item.Baseinfo.uid == p.Baseinfo.uid) {
					item.Baseinfo = p.Baseinfo;
					Desk.self.SetPlayerChanged (item, PlayerChangedType.Reconnet);
				}
			}
		}

		public Player this[int index] {
			get { return parr[index]; }
			// Filling an empty seat or putting a different uid in it stamps playerIndex and raises
			// InDesk; setting the same uid again changes nothing and raises no event. Setting null
			// on an occupied seat raises OutDesk before clearing, so listeners still get the
			// leaving player.
			set { 
				if (value != null) {
					if(parr[index] == null || parr[index].Baseinfo.uid != value.Baseinfo.uid){
						parr [index] = value;
						parr[index].playerIndex = (sbyte)index;
						Desk.self.SetPlayerChanged (value, PlayerChangedType.InDesk);
					}
				}
				else {
					if (parr[index] != null) {
						Desk.self.SetPlayerChanged (parr[index], PlayerChangedType.OutDesk);
						parr[index] = value;
					}
				}
			}
		}
	}
	public _PlayerArr PlayerArr;

	public sbyte GetPlayerIndex(sbyte site) {// 当前玩家视角  如： 我UID = 1（底注玩家），所有site一定是我视角下的index
		// Worked case with DeskPlayerNum 4 and MySite 1: site 3 gives sitenum 7; i=0 tests 7%4=3,
		// i=1 tests 6%4=2, i=2 tests 5%4=1 and returns 2. Adding DeskPlayerNum first keeps the
		// dividend positive for sites from 0 up. Returns -1 when no i matches, as when MySite lies
		// outside 0..DeskPlayerNum-1.
		int sitenum = site + DeskPlayerNum;
		for (sbyte i = 0; i<DeskPlayerNum; i++) {
			if ((sitenum-i)%DeskPlayerNum == MySite) {
				return i;
			}
		}
		return -1;
	}

	public int DeskPlayerNum = 4;

	public Player playerSelf;

	/// <summary>
	/// Private, so LoadGame is the only way to build a desk; each new desk subscribes a fresh seat
	/// array and starts with an empty playerSelf.
	/// </summary>
	private Desk(int pnum){
		DeskPlayerNum = pnum;
		PlayerArr = new _PlayerArr (pnum);
		playerSelf = new Player ();
	}

	public void SetPlayerChanged(Player p, PlayerChangedType type) {
		// Outside INDESK, changes are dropped rather than queued: the seat data is still updated
		// but listeners never hear of it.
		if (Global_Variable.sys_status != SYSTEMSTATUS.INDESK) {
			return;
		}
		if (Desk.OnPlayerChanged != null) {
			Desk.OnPlayerChanged(p, type);
		}
	}

    public static event Event_DeskPlayerChanged OnPlayerChanged;

    public static event Event_DeskChanged OnDeskChanged;

    public static event Event_EnterDeskCompleted OnEnterDesk;

	public void EnterDesk(int ret) {
		if (Desk.OnEnterDesk != null) {
			Desk.OnEnterDesk(ret);
		}
	}
	
	public void Reset() {
		// Each occupied seat goes through the indexer's null path, so one OutDesk event is raised
		// per seated player.
		for (int i=0; i<DeskPlayerNum; ++i) {
			this.PlayerArr[i] = null;
		}
	}
}

public enum PlayerChangedType {
	InDesk,
	OutDesk,
	GetName,
	Ready,
	UpdateInfo,
	UpdateRank,
	UpdateRankInGame,
	UpdateCrit,
	Reconnet
}

public delegate void Event_DeskPlayerChanged(Player p, PlayerChangedType type);

public delegate void Event_DeskChanged();

public delegate void Event_EnterDeskCompleted(int ret);
