/*
 * Makes the attached button open the cash modal, passing this object's level and amounts.
 */
using UnityEngine;
using UnityEngine.UI;
public class CashModalController : MonoBehaviour {
    public int cashLevel;
    public int CreditAmount;
    public int CashAmount;

    // Use this for initialization
    void Start () {
        GetComponent<Button> ().onClick.AddListener (() => {
            // The fields are read at click time, so later changes to them are used.
            ModalController.Instance().showCashModal(cashLevel, CreditAmount, CashAmount);
        });
    }
}
