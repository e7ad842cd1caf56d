// Stand-in for the JSONObject library (a JSON tree parsed from text): only what jsoUtil reads, on System.Text.Json.
// Text that is not JSON gives an empty tree, as the library does.
using System.Text.Json;

public class JSONObject
{
    private readonly JsonElement _element;

    public JSONObject(string str)
    {
        try { using (JsonDocument doc = JsonDocument.Parse(str)) _element = doc.RootElement.Clone(); }
        catch (JsonException) { }
    }

    private JSONObject(JsonElement element) { _element = element; }

    // the field of an object, or null
    public JSONObject this[string key]
    {
        get
        {
            JsonElement value;
            return _element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(key, out value) ? new JSONObject(value) : null;
        }
    }

    // the element of an array, or null
    public JSONObject this[int index]
    {
        get
        {
            return _element.ValueKind == JsonValueKind.Array && index >= 0 && index < _element.GetArrayLength() ? new JSONObject(_element[index]) : null;
        }
    }

    // a string's value; the JSON text of a number, bool, object or array; "" for null
    public string str
    {
        get
        {
            switch (_element.ValueKind)
            {
                case JsonValueKind.String: return _element.GetString();
                case JsonValueKind.Null:
                case JsonValueKind.Undefined: return string.Empty;
                default: return _element.GetRawText();
            }
        }
    }
}
