/*
 * Holds one seated player's table data plus a PlayerBaseInfo and tracks whether that base info was
 * ever assigned; ToString emits the seat and score fields as JSON.
 */
using MyJson;
using UnityEngine;

public class Player
{
    public sbyte siteid = -1;

    public sbyte playerIndex = -1;

    public string info = string.Empty;

    public short u_Bs_index;

    public int jifen;

    public int u_Qj_index;

    public int hold2;

    public int rank;

    public int currCritVal;

    public byte state;

    /// <summary>
    /// Starts as a default instance, so Baseinfo never returns null; HaveInitBaseInfo tells this
    /// placeholder from assigned data, and editing fields through the getter leaves the flag unset.
    /// </summary>
    private PlayerBaseInfo mBaseInfo = new PlayerBaseInfo();

    private bool haveInitBaseInfo;

    public PlayerBaseInfo Baseinfo
    {
        get
        {
            return this.mBaseInfo;
        }
        set
        {
            this.mBaseInfo = value;
            this.haveInitBaseInfo = true;
        }
    }

    public bool HaveInitBaseInfo
    {
        get
        {
            return this.haveInitBaseInfo;
        }
    }

    public override string ToString()
    {
        // The key U_Bs_index has an upper-case U unlike its field; info, currCritVal, state and
        // the base info are not written.
        return new JsonNode_Object
        {
            ["siteid"] = new JsonNode_ValueNumber(this.siteid),
            ["playerIndex"] = new JsonNode_ValueNumber(this.playerIndex),
            ["U_Bs_index"] = new JsonNode_ValueNumber(this.u_Bs_index),
            ["jifen"] = new JsonNode_ValueNumber(this.jifen),
            ["u_Qj_index"] = new JsonNode_ValueNumber(this.u_Qj_index),
            ["hold2"] = new JsonNode_ValueNumber(this.hold2),
            ["rank"] = new JsonNode_ValueNumber(this.rank)
        }.ToString();
    }
}
