/*
 * Thin wrappers over Unity's Debug.Log and Debug.LogWarning. Each is marked Conditional, so every
 * call, including the evaluation of its arguments, is removed at compile time unless ENABLE_DEBUG
 * is defined where the call is made.
 */
using UnityEngine;
using System.Diagnostics;


public class DebugTool
{

    [Conditional("ENABLE_DEBUG")]
    public static void Log(object message)
    {
        UnityEngine.Debug.Log(message);
    }

    [Conditional("ENABLE_DEBUG")]
    public static void Log(object message, Object context)
    {
        UnityEngine.Debug.Log(message, context);
    }

    [Conditional("ENABLE_DEBUG")]
    public static void LogWarning(object message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    [Conditional("ENABLE_DEBUG")]
    public static void LogWarning(object message, Object context)
    {
        UnityEngine.Debug.LogWarning(message, context);
    }
}
