// Stand-in for the NerdFlurry analytics plugin: no analytics service is reached; sessions are logged.
using UnityEngine;

public class NerdFlurry
{
    public void StartSession(string apiKey)
    {
        Debug.Log("Flurry session started");
    }

    public void EndSession()
    {
        Debug.Log("Flurry session ended");
    }
}
