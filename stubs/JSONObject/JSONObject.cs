// Stand-in for the Unity "JSONObject" library (global namespace), with the members the game calls.
// The text is parsed by the SimpleJson stand-in; a string value is kept in str, and ToString prints
// the value as JSON.
public class JSONObject
{
    public string str;

    object value;

    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        Set(SimpleJson.SimpleJson.DeserializeObject(str));
    }

    JSONObject(object value)
    {
        Set(value);
    }

    void Set(object value)
    {
        this.value = value;
        str = value as string;
    }

    /// <summary>The field of an object value, or null when there is none.</summary>
    public JSONObject GetField(string name)
    {
        SimpleJson.JsonObject obj = value as SimpleJson.JsonObject;
        if (obj == null || !obj.ContainsKey(name))
        {
            return null;
        }
        return new JSONObject(obj[name]);
    }

    public override string ToString()
    {
        return SimpleJson.SimpleJson.SerializeObject(value);
    }
}
