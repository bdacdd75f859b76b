// Stand-in for JetBrains.Annotations: the nullability attributes the game marks its code with.
using System;

namespace JetBrains.Annotations
{
    [AttributeUsage(AttributeTargets.All)] public sealed class CanBeNullAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class NotNullAttribute : Attribute { }
}
