// Stand-in for the Unity engine's attributes, UnassignedReferenceException, PlayerPrefs (in memory), Random and the Assertions namespace.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Range(float, float) never returns max here, because NextDouble stays below 1; Unity's float
    /// Range can return max itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    public class UnassignedReferenceException : Exception { public UnassignedReferenceException(string message) : base(message) { } }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// Assert has no members in this stub, unlike Unity's, which offers checks such as IsTrue and
    /// AreEqual.
    /// </summary>
    public static class Assert { }
}
