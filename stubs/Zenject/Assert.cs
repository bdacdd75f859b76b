// Stand-in for ModestTree's Assert: throws with the message given when the condition is false.
using System;

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition, string message = "Assert hit!")
        {
            if (!condition)
                throw new Exception(message);
        }

        public static void IsNotNull(object value, string message = "Unexpected null value") => That(value != null, message);
    }
}
