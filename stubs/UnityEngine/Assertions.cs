// Stand-in for UnityEngine.Assertions: Assert, which logs a failed assertion as Unity does.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null) { if (!condition) Debug.LogError("Assertion failed: " + message); }
        public static void IsNotNull(object value, string message = null) { if (value == null || (value is Object o && !o)) Debug.LogError("Assertion failed: " + message); }
    }
}
