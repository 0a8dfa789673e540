/*
 * Describes one usable item: its id, daily use limit, the cost it takes and the effect it gives,
 * and writes all seven fields as a JSON object under their field names.
 */
using UnityEngine;
using MyJson;

public class PropItem {
	//道具ID
	public int itemid;
	public byte recvtype;
	//每天可使用数量
	public byte limitnum;
	//用什么消耗
	public short usecointype;
	//消耗数量
	public int usecoinval;
	//效果类型
	public short recvcointype;
	//效果数量
	public int recvcoinval;

	public override string ToString ()
	{
		JsonNode_Object obj = new JsonNode_Object ();
		obj ["itemid"] = new JsonNode_ValueNumber (itemid);
		obj ["recvtype"] = new JsonNode_ValueNumber (recvtype);
		obj ["limitnum"] = new JsonNode_ValueNumber (limitnum);
		obj ["usecointype"] = new JsonNode_ValueNumber (usecointype);
		obj ["usecoinval"] = new JsonNode_ValueNumber (usecoinval);
		obj ["recvcointype"] = new JsonNode_ValueNumber (recvcointype);
		obj ["recvcoinval"] = new JsonNode_ValueNumber (recvcoinval);
		return obj.ToString ();
	}

}
