// Stand-in for the JSONObject plug-in: parses JSON text; a field is read with GetField, a number
// through n and a string through str.
using System.Text.Json;

public class JSONObject
{
    private readonly JsonElement _element;

    public JSONObject(string text)
        : this(JsonDocument.Parse(text).RootElement)
    {
    }

    private JSONObject(JsonElement element)
    {
        _element = element;
    }

    public float n
    {
        get { return _element.ValueKind == JsonValueKind.Number ? _element.GetSingle() : 0f; }
    }

    public string str
    {
        get { return _element.ValueKind == JsonValueKind.String ? _element.GetString() : null; }
    }

    public JSONObject GetField(string name)
    {
        JsonElement field;
        if (_element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(name, out field))
        {
            return new JSONObject(field);
        }
        return null;
    }
}
