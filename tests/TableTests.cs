/*
 * These tests check Desk seating and player-change events, MatchInfo counts and reset, Config
 * values, and the JSON that records print from ToString. The constructor sets sys_status to INDESK
 * and collects every Desk.OnPlayerChanged pair in order. Dispose unsubscribes, unloads the game
 * and resets the status to NONE. It has to, because Desk.Self and the Global_Variable events are
 * static and would otherwise carry over into the next test.
 */
using System;
using System.Collections.Generic;
using MyJson;
using UnityEngine;
using Xunit;

public class TableTests : IDisposable
{
    readonly List<KeyValuePair<Player, PlayerChangedType>> changes = new List<KeyValuePair<Player, PlayerChangedType>>();

    public TableTests()
    {
        // Changes are reported only in this state.
        Global_Variable.sys_status = SYSTEMSTATUS.INDESK;
        Desk.OnPlayerChanged += Changed;
    }

    void Changed(Player p, PlayerChangedType type)
    {
        changes.Add(new KeyValuePair<Player, PlayerChangedType>(p, type));
    }

    public void Dispose()
    {
        Desk.OnPlayerChanged -= Changed;
        Desk.UnloadGame();
        Global_Variable.sys_status = SYSTEMSTATUS.NONE;
    }

    static Player NewPlayer(int uid)
    {
        return new Player { Baseinfo = new PlayerBaseInfo { uid = uid } };
    }

    [Fact]
    public void TheDeskSeatsPlayersAndPassesOnTheirUpdates()
    {
        Desk.LoadGame(4);
        Player a = NewPlayer(7);
        Desk.Self.PlayerArr[2] = a;
        // A second player with the same uid on an occupied seat raises nothing and leaves "a"
        // seated. Every later event therefore lands on "a".
        Desk.Self.PlayerArr[2] = NewPlayer(7);
        Assert.Equal(2, a.playerIndex);
        Assert.Equal(new[] { new KeyValuePair<Player, PlayerChangedType>(a, PlayerChangedType.InDesk) }, changes);

        Desk.Self.MySite = 1;
        // With MySite 1, seat 3 maps to index 2 and seat 1 maps to index 0.
        Assert.Equal(new sbyte[] { 2, 0 }, new[] { Desk.Self.GetPlayerIndex(3), Desk.Self.GetPlayerIndex(1) });

        // NickNames is keyed by the uid as a string.
        Global_Variable.NickNames["7"] = "Ann";
        // Second argument 1 leaves the nick empty; 2 fills "Ann" and raises GetName.
        Global_Variable.event_HttpGetUserNick(null, 1);
        Assert.Equal("", a.Baseinfo.nick);
        Global_Variable.event_HttpGetUserNick(null, 2);
        Assert.Equal("Ann", a.Baseinfo.nick);
        Player update = new Player { Baseinfo = new PlayerBaseInfo { uid = 7, coin1 = 500 }, jifen = 30, rank = 2, state = 1, currCritVal = 4 };
        Global_Variable.event_PlayerInfoReady(update);
        // Ready puts the update's own Baseinfo object on the seated player.
        Assert.Same(update.Baseinfo, a.Baseinfo);
        // A fresh Baseinfo here means the coin1 value of 500 checked below must come from the
        // later events, not from the object stored by Ready.
        a.Baseinfo = new PlayerBaseInfo { uid = 7 };
        Global_Variable.event_UpdatePlayerInfo(update);
        Global_Variable.event_UpdatePlayerRank(update);
        Global_Variable.event_UpdatePlayerRankInGame(update);
        Global_Variable.event_UpdatePlayerCrit(update);
        Global_Variable.event_PlayerInfoReconnect(update);
        // Uid 8 is not seated, so this raises nothing. That is why exactly eight changes are
        // listed.
        Global_Variable.event_UpdatePlayerRank(NewPlayer(8));
        Assert.Equal(new long[] { 500, 30, 2, 1, 4 }, new long[] { a.Baseinfo.coin1, a.jifen, a.rank, a.state, a.currCritVal });
        Assert.Equal(new[] { PlayerChangedType.InDesk, PlayerChangedType.GetName, PlayerChangedType.Ready, PlayerChangedType.UpdateInfo,
            PlayerChangedType.UpdateRank, PlayerChangedType.UpdateRankInGame, PlayerChangedType.UpdateCrit, PlayerChangedType.Reconnet },
            changes.ConvertAll(c => c.Value));
        Assert.All(changes, c => Assert.Same(a, c.Key));

        // Changes are told only while in a desk.
        Global_Variable.sys_status = SYSTEMSTATUS.INROLE;
        // Seating a player at seat 0 while the status is INROLE raises no InDesk.
        Desk.Self.PlayerArr[0] = NewPlayer(9);
        Global_Variable.sys_status = SYSTEMSTATUS.INDESK;
        changes.Clear();
        Desk.Self.Reset();
        // Reset raises one OutDesk for each filled seat (0 and 2) and empties them.
        Assert.Equal(new[] { PlayerChangedType.OutDesk, PlayerChangedType.OutDesk }, changes.ConvertAll(c => c.Value));
        Assert.Null(Desk.Self.PlayerArr[2]);
        int entered = 0;
        Event_EnterDeskCompleted enter = ret => entered = ret;
        Desk.OnEnterDesk += enter;
        // EnterDesk passes its argument straight to the OnEnterDesk handlers.
        Desk.Self.EnterDesk(5);
        Desk.OnEnterDesk -= enter;
        Assert.Equal(5, entered);
    }

    [Fact]
    public void ADroppedDeskHearsNoMoreUpdates()
    {
        Desk.LoadGame(4);
        Desk.Self.PlayerArr[0] = NewPlayer(7);
        // Loading again with 2 seats replaces the desk. Uid 7 on the old desk's seat 0 then gets
        // no update, and only "now" does.
        Desk.LoadGame(2);
        Player now = NewPlayer(7);
        Desk.Self.PlayerArr[1] = now;
        changes.Clear();
        Global_Variable.event_UpdatePlayerInfo(NewPlayer(7));
        Assert.Equal(new[] { new KeyValuePair<Player, PlayerChangedType>(now, PlayerChangedType.UpdateInfo) }, changes);
        Desk.UnloadGame();
        // After UnloadGame the event may have no handlers left, so it is invoked with ?. to avoid
        // a null call.
        Global_Variable.event_UpdatePlayerInfo?.Invoke(NewPlayer(7));
    }

    [Fact]
    public void MatchInfoKeepsPropCountsAndResets()
    {
        MatchInfo match = new MatchInfo { matchName = "Cup", bstype = 3, hasPrize = true };
        match.SaveThrowNum(5, 3);
        // A second save for the same id overwrites the count (3 becomes 4), and an unknown id
        // reads as 0.
        match.SaveThrowNum(5, 4);
        Assert.Equal(new[] { 4, 0 }, new[] { match.GetThrowNum(5), match.GetThrowNum(6) });
        match.Init();
        Assert.Equal(MatchState.NULL, match.matchState);
        Assert.Equal(new object[] { -1, "", false, 0 }, new object[] { match.bstype, match.matchName, match.hasPrize, match.GetThrowNum(5) });
        // Init zeroes the stored count but keeps the key, and resets bstype to -1, the name to ""
        // and hasPrize to false.
        Assert.True(match.throwItemDic.ContainsKey(5));
    }

    [Fact]
    public void ConfigGivesVersionsDataPathAndAddress()
    {
        // The key order is part of the check, and every version equals Ver_Local.
        Assert.Equal(new[] { "hall", "config", "xuezdd", "xuelch", "doudz", "errmj" }, Config.LocalVersion.Keys);
        Assert.All(Config.LocalVersion.Values, v => Assert.Equal(Config.Ver_Local, v));
        Assert.Equal(Application.persistentDataPath + "/jalrevex_game/" + Global_Variable.Apkid + "/", Config.GameDataPath);
        // 0x0100007F is read lowest byte first: 7F, 00, 00, 01 gives 127.0.0.1.
        Assert.Equal(new[] { "127.0.0.1" }, new GameConfig("mj", 0x0100007F, 8000, 4, "k", 1, 2, "p", 0).Convert2IP());
    }

    static JsonNode_Object Json(object record)
    {
        // ToString must print valid JSON for the parse to succeed.
        return (JsonNode_Object)MyJson.MyJson.Parse(record.ToString());
    }

    static int Number(JsonNode_Object json, string key)
    {
        return (int)(json[key] as JsonNode_ValueNumber);
    }

    [Fact]
    public void RecordsPrintJsonThatReadsBack()
    {
        JsonNode_Object player = Json(new Player { siteid = 2, u_Bs_index = 9, rank = -3 });
        // The field u_Bs_index is printed under the key "U_Bs_index".
        Assert.Equal(new[] { 2, 9, -3 }, new[] { Number(player, "siteid"), Number(player, "U_Bs_index"), Number(player, "rank") });

        JsonNode_Object info = Json(new PlayerBaseInfo { uid = 7, nick = "小\"明\"", gmScore2 = 12, uRole11 = 4 });
        // The quotes inside the nick are escaped, so the text reads back unchanged, Chinese
        // characters included.
        Assert.Equal("小\"明\"", (string)(info["nick"] as JsonNode_ValueString));
        Assert.Equal(new[] { 7, 12, 4 }, new[] { Number(info, "uid"), Number(info, "gmScore2"), Number(info, "uRole11") });

        JsonNode_Object prop = Json(new PropItem { itemid = 3, limitnum = 200, recvcoinval = 50 });
        Assert.Equal(new[] { 3, 200, 50 }, new[] { Number(prop, "itemid"), Number(prop, "limitnum"), Number(prop, "recvcoinval") });

        JsonNode_Object throwItem = Json(new ThrowItem { uidS = 7, siteidR = 3, itemName = "花", effectNum = -20 });
        Assert.Equal(new[] { 7, 3, -20 }, new[] { Number(throwItem, "uidS"), Number(throwItem, "siteidR"), Number(throwItem, "effectNum") });
        Assert.Equal("花", (string)(throwItem["itemName"] as JsonNode_ValueString));

        MatchInfo match = new MatchInfo { matchID = 11, followMatch = true, TotalInfo = "奖" };
        JsonNode_Object matchJson = Json(match);
        // Booleans print as 1 and 0, and bstype keeps its default of -1.
        Assert.Equal(new[] { 11, 1, 0, -1 }, new[] { Number(matchJson, "matchID"), Number(matchJson, "followMatch"), Number(matchJson, "quitMatch"), Number(matchJson, "bstype") });
        Assert.Equal("奖", (string)(matchJson["TotalInfo"] as JsonNode_ValueString));

        JsonNode_Object config = Json(new GameConfig("doudz", 0x0100007F, 8000, 3, "key", 1, 2, "p", 0));
        // The ip prints as a plain number, not as dotted text.
        Assert.Equal(new[] { 0x0100007F, 8000, 3, 2 }, new[] { Number(config, "ip"), Number(config, "port"), Number(config, "maxPlayerNum"), Number(config, "serverID") });
        Assert.Equal("doudz", (string)(config["gameName"] as JsonNode_ValueString));
    }
}
