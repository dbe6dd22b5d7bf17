/*
 * Spins its object each frame: 25 degrees/second on X, 100 on Y.
 */
using UnityEngine;

public class SpinWrapper : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(25 * Time.deltaTime, 100 * Time.deltaTime, 0);
    }
}
