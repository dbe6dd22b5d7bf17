/*
 * An empty MonoBehaviour; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class TVScreen : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
