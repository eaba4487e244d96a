// Stand-in for the iOS NSLog bridge plug-in: the line goes to the engine's log.
using UnityEngine;

public static class UnityNSLogger
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
