using System;

/// <summary>
/// Decodes JSON text; success tells whether the text was JSON.
/// </summary>
public class Converter
{
    public static object ConverterDecode(string json, out bool success)
    {
        try
        {
            object result = SimpleJson.SimpleJson.DeserializeObject(json);
            success = true;
            return result;
        }
        catch (Exception)
        {
            success = false;
            return null;
        }
    }
}
