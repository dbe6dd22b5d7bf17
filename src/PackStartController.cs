using UnityEngine;
using UnityEngine.UI;

/// <summary>The pack modal's start button: a click starts unlocking the pack in its slot.</summary>
public class PackStartController : MonoBehaviour
{
    public int packSlot;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => GameManager.instance.startPackSlot(packSlot));
    }
}
