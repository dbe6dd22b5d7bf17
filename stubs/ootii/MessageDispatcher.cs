// Stand-in for com.ootii.Messages, a message dispatcher: the game imports its namespace and calls
// nothing in it. An empty MessageDispatcher is there so that the namespace exists.
namespace com.ootii.Messages
{
    public static class MessageDispatcher
    {
    }
}
