// Stand-in for UnityEngine.Assertions: the game imports its namespace and calls nothing in it. An
// empty Assert is there so that the namespace exists.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
