/*
 * Logs to Unity's console only in editor builds; elsewhere calls vanish.
 */
using UnityEngine;
using System.Diagnostics;
public static class DebugLogger
{
    [Conditional("UNITY_EDITOR")]
    public static void Log(object o)
    {
        UnityEngine.Debug.Log(o);
    }
}
