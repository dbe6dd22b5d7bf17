using UnityEngine;
using UnityEngine.UI;

namespace SM.Gameplay.ShopFunctions
{
    /// <summary>The cash modal's buy button: a click buys the cash bundle of its level for credits.</summary>
    public class ShopCashActions : MonoBehaviour
    {
        public int cashLevel;

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(() => GameManager.instance.buyCash(cashLevel));
        }
    }
}
