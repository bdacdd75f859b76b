public static class ObjectExtension
{
    // Equals(null) is how an engine object that was destroyed compares to null.
    public static bool IsNull(this object obj) => obj == null || obj.Equals(null);
}
