/*
 * Component whose Start method does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using System.Net.Security;


public class Startup : MonoBehaviour
{
    void Start()
    {
    }
}
