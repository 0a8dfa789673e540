/*
 * Reads a JSON object into status and data, skipping absent or null keys so the field keeps its
 * prior value; data holds the nested object re-serialized as text.
 */
using MyJson;

public class HttpData : VoBase
{
    public int status;

    public string data;

    public override void Unserialized(IJsonNode json)
    {
        JsonNode_Object jsonNode_Object = json as JsonNode_Object;
        if (jsonNode_Object.ContainsKey("status") && !jsonNode_Object["status"].IsNull())
        {
            this.status = (int)(jsonNode_Object["status"] as JsonNode_ValueNumber);
        }
        if (jsonNode_Object.ContainsKey("data") && !jsonNode_Object["data"].IsNull())
        {
            this.data = (jsonNode_Object["data"] as JsonNode_Object).ToString();
        }
    }

    public HttpData()
    {
    }
}
