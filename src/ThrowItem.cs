/*
 * Records one use of an item by a player on a target, with both players' ids and seats, the item's
 * id and name, and display strings and amounts for the cost and the effect.
 */
using UnityEngine;
using MyJson;



public class ThrowItem {
	

	//操作
	public byte opt;
	//使用者ID
	public int uidS;
	//使用者位置
	public byte siteidS;
	//道具ID
	public int itemid;
	//道具名称
	public string itemName = string.Empty;
	//使用索引
	public byte index;
	//目标id
	public int uidR;
	//目标位置
	public byte siteidR;
	//消费的字符串显示
	public string consumeStr = string.Empty;
	//消费的金币数
	public int comsumeNum;
	//获取的字符串显示
	public string effectStr = string.Empty;
	//效果的金币数
	public int effectNum;

	public override string ToString ()
	{
		// All twelve fields are written, each under a key equal to its field name, including the
		// spelling comsumeNum; renaming a field therefore leaves its key unchanged.
		JsonNode_Object obj = new JsonNode_Object ();
		obj ["opt"] = new JsonNode_ValueNumber (opt);
		obj ["uidS"] = new JsonNode_ValueNumber (uidS);

		obj ["siteidS"] = new JsonNode_ValueNumber (siteidS);
		obj ["itemid"] = new JsonNode_ValueNumber (itemid);
		obj ["index"] = new JsonNode_ValueNumber (index);
		obj ["uidR"] = new JsonNode_ValueNumber (uidR);
		obj ["siteidR"] = new JsonNode_ValueNumber (siteidR);

		obj ["itemName"] = new JsonNode_ValueString (itemName);
		obj ["consumeStr"] = new JsonNode_ValueString (consumeStr);
		obj ["comsumeNum"] = new JsonNode_ValueNumber (comsumeNum);
		obj ["effectStr"] = new JsonNode_ValueString (effectStr);
		obj ["effectNum"] = new JsonNode_ValueNumber (effectNum);
		return obj.ToString ();
	}


}
