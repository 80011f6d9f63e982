// Stand-in for JSONObject (global JSONObject, Defective Studios): a read-only JSON tree parsed by System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    /// <summary>Field names of an object node, in order; null for other nodes.</summary>
    public List<string> keys;
    /// <summary>The value of a string node; null for other nodes.</summary>
    public string str;

    private readonly List<JSONObject> m_List = new List<JSONObject>();

    /// <summary>
    /// Parses json. Not strict allows comments and trailing commas. maxDepth and storeExcessLevels
    /// are not modelled (the game passes -2, no depth limit). Malformed json throws JsonException.
    /// </summary>
    public JSONObject(string json, int maxDepth, bool storeExcessLevels, bool strict)
    {
        JsonDocumentOptions options = new JsonDocumentOptions();
        if (!strict)
        {
            options.AllowTrailingCommas = true;
            options.CommentHandling = JsonCommentHandling.Skip;
        }
        using (JsonDocument doc = JsonDocument.Parse(json, options))
        {
            Read(doc.RootElement);
        }
    }

    private JSONObject(JsonElement element)
    {
        Read(element);
    }

    /// <summary>Array length or field count; 0 for other nodes.</summary>
    public int Count
    {
        get { return m_List.Count; }
    }

    /// <summary>The index-th array element, or the value of the index-th field of an object.</summary>
    public JSONObject this[int index]
    {
        get { return m_List[index]; }
    }

    public bool HasField(string name)
    {
        return keys != null && keys.Contains(name);
    }

    /// <summary>The value of the first field called name, or null.</summary>
    public JSONObject GetField(string name)
    {
        int index = keys == null ? -1 : keys.IndexOf(name);
        return index < 0 ? null : m_List[index];
    }

    private void Read(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                keys = new List<string>();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    keys.Add(property.Name);
                    m_List.Add(new JSONObject(property.Value));
                }
                break;
            case JsonValueKind.Array:
                foreach (JsonElement item in element.EnumerateArray())
                {
                    m_List.Add(new JSONObject(item));
                }
                break;
            case JsonValueKind.String:
                str = element.GetString();
                break;
        }
    }
}
