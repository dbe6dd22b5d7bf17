// Stand-in for the E7.Native device plug-in: the game imports its namespace and calls nothing in it.
namespace E7.Native
{
    public static class NativeAudio
    {
    }
}
