/*
 * A MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using SimpleJSON;

public class SocketClientWeb : MonoBehaviour
{
}
