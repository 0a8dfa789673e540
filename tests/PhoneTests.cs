/*
 * These tests check PacketInfo's exchange with U3dUtils. Reloading package info reads
 * U3dUtils.PhoneJson, and each command sent is recorded in Received as a pair of an integer code
 * and its JSON text. The constructor clears Received and reloads. Dispose restores the PhoneJson
 * saved at construction and reloads again, so a test that rewrites PhoneJson leaves the original
 * values for the next test.
 */
using System;
using System.Collections.Generic;
using com.galsania.u3dpackage.utils;
using Xunit;

public class PhoneTests : IDisposable
{
    /// <summary>
    /// Captured before any test can change it.
    /// </summary>
    readonly string phoneJson = U3dUtils.PhoneJson;

    public PhoneTests()
    {
        U3dUtils.Received.Clear();
        PacketInfo.GetPacketInof();
    }

    public void Dispose()
    {
        U3dUtils.PhoneJson = phoneJson;
        PacketInfo.GetPacketInof();
    }

    [Fact]
    public void PackageInfoAndAccountComeFromThePhone()
    {
        Assert.Equal(typeof(U3dUtils).FullName, PacketInfo.Android_ClassName);
        // The package fields and Global_Variable's sp, qd, apkid and gameid are all filled from
        // the same JSON answer.
        Assert.Equal(new[] { "com.galsania.hall", "1121", "2001", "1" }, new[] { PacketInfo.PacketName, PacketInfo.VersionCode, PacketInfo.Gid, PacketInfo.tmore });
        Assert.Equal(new[] { "1", "1", "2001", "1" }, new[] { Global_Variable.GameSP, Global_Variable.Gameqd, Global_Variable.Apkid, Global_Variable.Gameid });
        Assert.Equal("860000000000001", PacketInfo.GetPacketInfoByKey("timei"));
        string userid = "u", pwd = "p", nick = "n", sp = "s";
        // The ref arguments go in with throwaway values, and a true result overwrites all four.
        Assert.True(PacketInfo.GetPacketAccount(ref userid, ref pwd, ref nick, ref sp));
        Assert.Equal(new[] { "guest1001", "123456", "游客1001", "1" }, new[] { userid, pwd, nick, sp });

        // An answer lacking keys empties those fields and leaves Gameid; no account answer changes nothing.
        U3dUtils.PhoneJson = "{\"1\":{\"android_ClassName\":\"" + typeof(U3dUtils).FullName + "\",\"packagesp\":\"7\"}}";
        Global_Variable.Gameid = "5";
        PacketInfo.GetPacketInof();
        Assert.Equal(new[] { "", "", "7", "5" }, new[] { PacketInfo.PacketName, Global_Variable.Apkid, Global_Variable.GameSP, Global_Variable.Gameid });
        Assert.False(PacketInfo.GetPacketAccount(ref userid, ref pwd, ref nick, ref sp));
        Assert.Equal("guest1001", userid);
    }

    [Fact]
    public void CommandsReachThePhoneWithTheirJson()
    {
        // Every call below records exactly one pair, in call order. ExitAndorid without an
        // argument records empty text, and ChongzhiOK wraps its tips and lockid together with the
        // current apkid and sp.
        PacketInfo.OpenUrl("http://example.com/a?b=1");
        PacketInfo.ChongzhiOK("done", "L9");
        PacketInfo.ExitAndorid();
        PacketInfo.ExitAndorid("bye");
        PacketInfo.NoticeGameLoadFinish();
        PacketInfo.AndoridMoreGame();
        PacketInfo.PayByRMB("{\"rmb\":6}");
        // Code 7 returns null here but is still recorded.
        Assert.Null(PacketInfo.CallPlatApiByDll(7, "x"));
        Assert.Equal(new[]
        {
            new KeyValuePair<int, string>(6, "{\"url\":\"http://example.com/a?b=1\"}"),
            new KeyValuePair<int, string>(10, "{\"apkid\":\"2001\",\"sp\":\"1\",\"tips\":\"done\",\"lockid\":\"L9\"}"),
            new KeyValuePair<int, string>(0, ""),
            new KeyValuePair<int, string>(0, "bye"),
            new KeyValuePair<int, string>(3, ""),
            new KeyValuePair<int, string>(5, ""),
            new KeyValuePair<int, string>(4, "{\"rmb\":6}"),
            new KeyValuePair<int, string>(7, "x"),
        }, U3dUtils.Received);
        // Code 2 returns the account JSON, from which GetJsonValue picks the userid field.
        Assert.Equal("guest1001", PacketInfo.GetJsonValue(PacketInfo.CallPlatApiByDll(2, ""), "userid"));
    }

    [Fact]
    public void APaymentSendsAHeartbeatToTheConnectionThatIsUp()
    {
        // First call: only game is up, so game gets heartbeat 2. Second call: both are up, and
        // only role gets one, so role is preferred. Third call: neither is up, so no heartbeat is
        // sent, yet all three payments are still recorded.
        GameSocket role = MessageManage.Socket_Role, game = MessageManage.Socket_Game;
        game.Connected = true;
        PacketInfo.PayByRMB("{}");
        role.Connected = true;
        PacketInfo.PayByRMB("{}");
        role.Connected = game.Connected = false;
        PacketInfo.PayByRMB("{}");
        Assert.Equal(new[] { 2 }, role.Heartbeats);
        Assert.Equal(new[] { 2 }, game.Heartbeats);
        Assert.Equal(3, U3dUtils.Received.Count);
    }
}
