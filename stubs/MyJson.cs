// Stand-in for the MyJson library, which can't be had here: JSON nodes that print themselves, and a
// parser. Parsing and string escaping hand on to System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MyJson
{
    public interface IJsonNode
    {
        bool IsNull();
    }

    /// <summary>Prints its keys in the order they were put in.</summary>
    public class JsonNode_Object : Dictionary<string, IJsonNode>, IJsonNode
    {
        public bool IsNull() { return false; }

        public override string ToString()
        {
            return "{" + string.Join(",", this.Select(item => JsonNode_ValueString.Quote(item.Key) + ":" + item.Value)) + "}";
        }
    }

    public class JsonNode_Array : List<IJsonNode>, IJsonNode
    {
        public bool IsNull() { return false; }

        public override string ToString()
        {
            return "[" + string.Join(",", this) + "]";
        }
    }

    public class JsonNode_Null : IJsonNode
    {
        public bool IsNull() { return true; }

        public override string ToString() { return "null"; }
    }

    public class JsonNode_ValueString : IJsonNode
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly string value;

        public JsonNode_ValueString(string value)
        {
            this.value = value;
        }

        public static explicit operator string(JsonNode_ValueString node)
        {
            return node.value;
        }

        internal static string Quote(string text)
        {
            return JsonSerializer.Serialize(text, options);
        }

        public bool IsNull() { return false; }

        public override string ToString() { return Quote(value); }
    }

    /// <summary>A number, or a bool, which prints as true or false and counts as 1 or 0.</summary>
    public class JsonNode_ValueNumber : IJsonNode
    {
        readonly double value;
        readonly bool isBool;

        public JsonNode_ValueNumber(double value)
        {
            this.value = value;
        }

        public JsonNode_ValueNumber(bool value)
        {
            this.value = value ? 1 : 0;
            isBool = true;
        }

        public static explicit operator int(JsonNode_ValueNumber node)
        {
            return (int)node.value;
        }

        public bool IsNull() { return false; }

        public override string ToString()
        {
            return isBool ? (value != 0 ? "true" : "false") : value.ToString("R", CultureInfo.InvariantCulture);
        }
    }

    public static class MyJson
    {
        public static IJsonNode Parse(string text)
        {
            using (JsonDocument document = JsonDocument.Parse(text))
            {
                return Convert(document.RootElement);
            }
        }

        static IJsonNode Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonNode_Object obj = new JsonNode_Object();
                    foreach (JsonProperty p in element.EnumerateObject()) obj[p.Name] = Convert(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    JsonNode_Array array = new JsonNode_Array();
                    array.AddRange(element.EnumerateArray().Select(Convert));
                    return array;
                case JsonValueKind.String:
                    return new JsonNode_ValueString(element.GetString());
                case JsonValueKind.Number:
                    return new JsonNode_ValueNumber(element.GetDouble());
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return new JsonNode_ValueNumber(element.GetBoolean());
                default:
                    return new JsonNode_Null();
            }
        }
    }
}
