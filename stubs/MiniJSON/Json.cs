// Stand-in for MiniJSON, a JSON library: the game imports its namespace and calls nothing in it.
// An empty Json is there so that the namespace exists.
namespace MiniJSON
{
    public static class Json
    {
    }
}
