using System;
using UnityEngine;

/// <summary>
/// Static pass-throughs of error-format and exception logging to Unity's Debug class.
/// </summary>
public static class DebugAtUnity
{
    public static void LogErrorFormat(string format, params object[] args) => Debug.LogErrorFormat(format, args);
    public static void LogException(Exception exception) => Debug.LogException(exception);
}
