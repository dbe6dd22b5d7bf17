using mygame;
using UnityEngine;

public class PlayerSprites : MonoBehaviour
{

    public int numSprites;
    /// <summary>
    /// Inspector-assigned sprites; the 200-slot default is replaced by any serialized array.
    /// </summary>
    public Sprite[] sprites = new Sprite[200]; //Array for holding multiple sprites

    void Start()
    {
    }

    void Update()
    {

    }
}
