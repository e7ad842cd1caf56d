// Reads values out of a server reply (JSONObject); the path is made of string keys and int indices.
// The envelope: { "code": 200, "res_message": "", "res_time": "...", "res_data": { ... } }.
public static class jsoUtil
{
    private static JSONObject Find(JSONObject jso, object[] path)
    {
        foreach (object key in path)
        {
            if (jso == null) break;
            jso = (key is int) ? jso[(int)key] : jso[(string)key];
        }
        return jso;
    }

    // "" when absent; the JSON text of an object or array
    public static string jsoStringRead(JSONObject jso, params object[] path)
    {
        JSONObject value = Find(jso, path);
        return (value == null) ? string.Empty : value.str;
    }

    public static int jsoIntRead(JSONObject jso, params object[] path)
    {
        return csAssistFunc.ToInt(jsoStringRead(jso, path));
    }

    public static float jsoFloatRead(JSONObject jso, params object[] path)
    {
        return csAssistFunc.ToFloat(jsoStringRead(jso, path));
    }

    public static byte jsoByteRead(JSONObject jso, params object[] path)
    {
        return csAssistFunc.ToByte(jsoStringRead(jso, path));
    }

    public static int jsoCode(JSONObject jso)
    {
        return jsoIntRead(jso, "code");
    }

    public static bool jsoResultCheck(JSONObject jso)
    {
        return jsoCode(jso) == 200;
    }
}
