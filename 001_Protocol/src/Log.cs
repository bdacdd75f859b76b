/*
 * Logs an error whose format is prefixed with the ErrorLevel in brackets.
 */
using UnityEngine;

public static class Log
{
    public static void F(ErrorLevel level, string format, params object[] args)
    {
        Debug.LogErrorFormat("[" + level + "] " + format, args);
    }
}
