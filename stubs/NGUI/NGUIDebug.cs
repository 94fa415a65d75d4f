// Stand-in for NGUI's NGUIDebug: Log joins its arguments with ", " and writes them to Debug.Log.
using UnityEngine;

public static class NGUIDebug
{
    public static void Log(params object[] objs)
    {
        if (objs == null)
        {
            Debug.Log("Null");
            return;
        }
        var parts = new string[objs.Length];
        for (int i = 0; i < objs.Length; i++)
        {
            parts[i] = objs[i] == null ? "Null" : objs[i].ToString();
        }
        Debug.Log(string.Join(", ", parts));
    }
}
