/*
 * Holds a player's profile as public fields that outside code fills: uid and nick, experience,
 * coin, charm and score values, win, lose and draw counters, several status values and eleven
 * numbered role slots. It has no logic besides ToString, which renders the fields as a JSON object
 * for logging or transfer. Every field starts at its type default except nick, info and the two
 * arrays.
 */
using MyJson;

public class PlayerBaseInfo
{
    public int uid;

    /// <summary>
    /// Starts empty rather than null, so ToString can wrap it in a JSON string before any
    /// assignment.
    /// </summary>
    public string nick = string.Empty;

    public int exp;

    public int expVip;

    /// <summary>
    /// The only long field; every other counter is an int.
    /// </summary>
    public long coin1;

    public int coin2;

    public int charm0;

    public int charm1;

    public int gmScore0;

    public int gmScore1;

    public int gmScore2;

    public int numWin;

    public int numLose;

    public int numDraw;

    public int winStreak;

    public int uIP;

    public int uIndex;

    public int uNetState;

    public int uGameState;

    public int uHead;

    public int uSex;

    public int uRole1;

    public int uRole2;

    public int uRole3;

    public int uRole4;

    public int uRole5;

    public int uRole6;

    public int uRole7;

    public int uRole8;

    public int uRole9;

    public int uRole10;

    public int uRole11;

    /// <summary>
    /// Fixed at six slots, each zero until filled.
    /// </summary>
    public int[] achieve = new int[6];

    /// <summary>
    /// Four slots whose elements start as null.
    /// </summary>
    public string[] roleImageArr = new string[4];

    public string info = string.Empty;

    /// <summary>
    /// The JSON covers scalar fields only: achieve, roleImageArr and info are left out.
    /// coin1 goes through a double, so values above 2^53 lose precision.
    /// </summary>
    public override string ToString()
    {
        // Each key spells its field name exactly, in declaration order, and every value except
        // nick is written as a JSON number.
        return new JsonNode_Object
        {
            ["uid"] = new JsonNode_ValueNumber(this.uid),
            ["nick"] = new JsonNode_ValueString(this.nick),
            ["exp"] = new JsonNode_ValueNumber(this.exp),
            ["expVip"] = new JsonNode_ValueNumber(this.expVip),
            ["coin1"] = new JsonNode_ValueNumber(this.coin1),
            ["coin2"] = new JsonNode_ValueNumber(this.coin2),
            ["charm0"] = new JsonNode_ValueNumber(this.charm0),
            ["charm1"] = new JsonNode_ValueNumber(this.charm1),
            ["gmScore0"] = new JsonNode_ValueNumber(this.gmScore0),
            ["gmScore1"] = new JsonNode_ValueNumber(this.gmScore1),
            ["gmScore2"] = new JsonNode_ValueNumber(this.gmScore2),
            ["numWin"] = new JsonNode_ValueNumber(this.numWin),
            ["numLose"] = new JsonNode_ValueNumber(this.numLose),
            ["numDraw"] = new JsonNode_ValueNumber(this.numDraw),
            ["winStreak"] = new JsonNode_ValueNumber(this.winStreak),
            ["uIP"] = new JsonNode_ValueNumber(this.uIP),
            ["uIndex"] = new JsonNode_ValueNumber(this.uIndex),
            ["uNetState"] = new JsonNode_ValueNumber(this.uNetState),
            ["uGameState"] = new JsonNode_ValueNumber(this.uGameState),
            ["uHead"] = new JsonNode_ValueNumber(this.uHead),
            ["uSex"] = new JsonNode_ValueNumber(this.uSex),
            ["uRole1"] = new JsonNode_ValueNumber(this.uRole1),
            ["uRole2"] = new JsonNode_ValueNumber(this.uRole2),
            ["uRole3"] = new JsonNode_ValueNumber(this.uRole3),
            ["uRole4"] = new JsonNode_ValueNumber(this.uRole4),
            ["uRole5"] = new JsonNode_ValueNumber(this.uRole5),
            ["uRole6"] = new JsonNode_ValueNumber(this.uRole6),
            ["uRole7"] = new JsonNode_ValueNumber(this.uRole7),
            ["uRole8"] = new JsonNode_ValueNumber(this.uRole8),
            ["uRole9"] = new JsonNode_ValueNumber(this.uRole9),
            ["uRole10"] = new JsonNode_ValueNumber(this.uRole10),
            ["uRole11"] = new JsonNode_ValueNumber(this.uRole11)
        }.ToString();
    }
}
