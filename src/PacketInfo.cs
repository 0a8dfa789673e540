/*
 * Bridges the game to the phone platform through VelnetraSDK.CallPlatform_API, each call giving a
 * platform class, a command number and a JSON or empty payload. GetPacketInof must run first: it
 * queries the fixed Android_FirstClassName, keeps the parsed answer and fills the static fields,
 * including Android_ClassName, which every other call targets. Several values are copied into
 * Global_Variable, where oneForm reads them for each HTTP request. GetJsonValue turns missing or
 * unreadable values into empty strings.
 */
using MyJson;
using System;
using UnityEngine;

/// <summary>
/// Package and platform settings read from the phone side through VelnetraSDK. The string fields
/// keep these defaults until GetPacketInof succeeds.
/// </summary>
public class PacketInfo
{
    /// <summary>
    /// Empty until GetPacketInof reads android_ClassName, so platform calls made before it go to an
    /// empty class name.
    /// </summary>
    public static string Android_ClassName = string.Empty;

    /// <summary>
    /// A successful GetPacketInof overwrites each field it reads, and a key missing from the answer
    /// leaves an empty string rather than the default, e.g. no qdid turns Channelid from "1" into
    /// "".
    /// </summary>
    public static string PacketName = string.Empty;

    public static string VersionName = string.Empty;

    public static string VersionCode = "0";

    public static string PacketSp = string.Empty;

    public static string Channelid = "1";

    public static string Imei = string.Empty;

    public static string widthPixels = "0";

    public static string heightPixels = "0";

    public static string isCname = "1";

    public static string isCnick = "1";

    public static string isCpwd = "1";

    public static string isThird = "0";

    public static string isTool = "0";

    public static string isHallGame = "0";

    public static string Gid = "0";

    public static string texit = "0";

    public static string tmore = "0";

    public static string PayType = string.Empty;

    public static string IsAccountLevelUp = string.Empty;

    public const string Android_FirstClassName = "com.galsania.u3dpackage.utils.U3dUtils";

    /// <summary>
    /// Whole answer of the last GetPacketInof, used by GetPacketInfoByKey; null before that call
    /// and when the answer was not a JSON object.
    /// </summary>
    private static JsonNode_Object PacketInfoObj;

    /// <summary>
    /// Returns the string only when key is present, not null and convertible; otherwise, including
    /// a logged conversion exception, it returns string.Empty, so an absent key and an empty value
    /// look the same.
    /// </summary>
    public static string GetJsonValue(JsonNode_Object JsonObj, string key)
    {
        string result = string.Empty;
        if (JsonObj.ContainsKey(key) && !JsonObj[key].IsNull())
        {
            try
            {
                result = (string)(JsonObj[key] as JsonNode_ValueString);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }
        return result;
    }

    /// <summary>
    /// Reads keys GetPacketInof does not copy into fields; it needs that call to have stored an
    /// object first.
    /// </summary>
    public static string GetPacketInfoByKey(string key)
    {
        return PacketInfo.GetJsonValue(PacketInfo.PacketInfoObj, key);
    }

    public static void GetPacketInof()
    {
        // Command 1 carries the names of a Unity object and function in its payload; a null or
        // empty answer leaves every field as it was.
        string text = VelnetraSDK.CallPlatform_API(PacketInfo.Android_FirstClassName, 1, "{\"object\":\"VelnetraSDK\",\"funName\":\"PlatCallUnity3d_API\"}");
        if (text != null && text.Length > 0)
        {
            JsonNode_Object jsonNode_Object = MyJson.MyJson.Parse(text) as JsonNode_Object;
            // Stored before the null check, so a non-object answer also clears an earlier stored
            // object.
            PacketInfo.PacketInfoObj = jsonNode_Object;
            if (jsonNode_Object != null)
            {
                PacketInfo.PacketName = PacketInfo.GetJsonValue(jsonNode_Object, "packageName");
                PacketInfo.VersionName = PacketInfo.GetJsonValue(jsonNode_Object, "versionName");
                PacketInfo.Android_ClassName = PacketInfo.GetJsonValue(jsonNode_Object, "android_ClassName");
                PacketInfo.VersionCode = PacketInfo.GetJsonValue(jsonNode_Object, "versionCode");
                PacketInfo.Imei = PacketInfo.GetJsonValue(jsonNode_Object, "timei");
                PacketInfo.PacketSp = PacketInfo.GetJsonValue(jsonNode_Object, "packagesp");
                // These Global_Variable copies supply the sp, qd, apkid and gid fields and the chk
                // input built in oneForm.SendNow.
                Global_Variable.GameSP = PacketInfo.PacketSp;
                PacketInfo.Channelid = PacketInfo.GetJsonValue(jsonNode_Object, "qdid");
                Global_Variable.Gameqd = PacketInfo.Channelid;
                PacketInfo.Gid = PacketInfo.GetJsonValue(jsonNode_Object, "packageid");
                PacketInfo.texit = PacketInfo.GetJsonValue(jsonNode_Object, "texit");
                PacketInfo.widthPixels = PacketInfo.GetJsonValue(jsonNode_Object, "widthPixels");
                PacketInfo.heightPixels = PacketInfo.GetJsonValue(jsonNode_Object, "heightPixels");
                PacketInfo.tmore = PacketInfo.GetJsonValue(jsonNode_Object, "tmore");
                Global_Variable.Apkid = PacketInfo.Gid;
                string jsonValue = PacketInfo.GetJsonValue(jsonNode_Object, "mgameid");
                // Gameid changes only for a non-empty mgameid and otherwise keeps its earlier
                // value.
                if (!jsonValue.Equals(string.Empty))
                {
                    Global_Variable.Gameid = jsonValue;
                }
                PacketInfo.PayType = PacketInfo.GetJsonValue(jsonNode_Object, "paytype");
                PacketInfo.isCname = PacketInfo.GetJsonValue(jsonNode_Object, "isCname");
                PacketInfo.isCnick = PacketInfo.GetJsonValue(jsonNode_Object, "isCnick");
                PacketInfo.isCpwd = PacketInfo.GetJsonValue(jsonNode_Object, "isCpwd");
                PacketInfo.isThird = PacketInfo.GetJsonValue(jsonNode_Object, "isThird");
                PacketInfo.isTool = PacketInfo.GetJsonValue(jsonNode_Object, "isTool");
                PacketInfo.isHallGame = PacketInfo.GetJsonValue(jsonNode_Object, "isHallGame");
                PacketInfo.IsAccountLevelUp = PacketInfo.GetJsonValue(jsonNode_Object, "IsAccountLevelUp");
            }
        }
    }

    /// <summary>
    /// Command 2: returns true only when the answer parses to a JSON object, then sets all four
    /// outputs, empty for missing keys; on false the refs are untouched.
    /// </summary>
    public static bool GetPacketAccount(ref string userid, ref string pwd, ref string nick, ref string sp)
    {
        bool result = false;
        string text = VelnetraSDK.CallPlatform_API(PacketInfo.Android_ClassName, 2, string.Empty);
        if (text != null && text.Length > 0)
        {
            JsonNode_Object jsonNode_Object = MyJson.MyJson.Parse(text) as JsonNode_Object;
            if (jsonNode_Object != null)
            {
                userid = PacketInfo.GetJsonValue(jsonNode_Object, "userid");
                pwd = PacketInfo.GetJsonValue(jsonNode_Object, "pwd");
                nick = PacketInfo.GetJsonValue(jsonNode_Object, "nick");
                sp = PacketInfo.GetJsonValue(jsonNode_Object, "sp");
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns null for a null or empty answer and for JSON that is not an object.
    /// </summary>
    public static JsonNode_Object CallPlatApiByDll(int cmd, string json)
    {
        JsonNode_Object result = null;
        string text = VelnetraSDK.CallPlatform_API(PacketInfo.Android_ClassName, cmd, json);
        if (!string.IsNullOrEmpty(text))
        {
            result = (MyJson.MyJson.Parse(text) as JsonNode_Object);
        }
        return result;
    }

    public static void OpenUrl(string url)
    {
        JsonNode_Object json = new JsonNode_Object();
        json["url"] = new JsonNode_ValueString(url);
        PacketInfo.CallPlatApiByDll(6, json.ToString());
    }

    /// <summary>
    /// Command 10 reports apkid and sp as last set in Global_Variable, along with the caller's tips
    /// and lockid.
    /// </summary>
    public static void ChongzhiOK(string tips, string lockid)
    {
        JsonNode_Object jsonNode_Object = new JsonNode_Object();
        jsonNode_Object["apkid"] = new JsonNode_ValueString(Global_Variable.Apkid);
        jsonNode_Object["sp"] = new JsonNode_ValueString(Global_Variable.GameSP);
        jsonNode_Object["tips"] = new JsonNode_ValueString(tips);
        jsonNode_Object["lockid"] = new JsonNode_ValueString(lockid);
        VelnetraSDK.CallPlatform_API(PacketInfo.Android_ClassName, 10, jsonNode_Object.ToString());
    }

    public static void ExitAndorid()
    {
        VelnetraSDK.CallPlatform_API(PacketInfo.Android_ClassName, 0, string.Empty);
    }

    /// <summary>
    /// Same command 0 as the overload above, but with the caller's payload.
    /// </summary>
    public static void ExitAndorid(string ret)
    {
        VelnetraSDK.CallPlatform_API(PacketInfo.Android_ClassName, 0, ret);
    }

    public static void NoticeGameLoadFinish()
    {
        VelnetraSDK.CallPlatform_API(PacketInfo.Android_ClassName, 3, string.Empty);
    }

    /// <summary>
    /// Sends GameHeart(2) on the role socket if connected, else on the game socket, else neither,
    /// before handing the payload to command 4.
    /// </summary>
    public static void PayByRMB(string json)
    {
        if (MessageManage.IsRoleConnected)
        {
            MessageManage.Socket_Role.GameHeart(2);
        }
        else if (MessageManage.IsGameConnected)
        {
            MessageManage.Socket_Game.GameHeart(2);
        }
        VelnetraSDK.CallPlatform_API(PacketInfo.Android_ClassName, 4, json);
    }

    public static void AndoridMoreGame()
    {
        VelnetraSDK.CallPlatform_API(PacketInfo.Android_ClassName, 5, string.Empty);
    }
}
