// Stand-in for UnityEngine.Serialization: the game imports its namespace and calls nothing in it.
// An empty FormerlySerializedAsAttribute is there so that the namespace exists.
using System;

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
    }
}
