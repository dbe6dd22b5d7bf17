/*
 * Makes the attached button open the pack modal through ModalController, passing the pack level,
 * slot, credit amount, type and arena values set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackModalController : MonoBehaviour
{
    public int packLevel;
    public int packSlot;
    public int CreditAmount;
    public int packType;
    public int packArenaVar;
	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(() => {
            ModalController.Instance().showPackModal(packLevel, packSlot, CreditAmount, packType, packArenaVar);
        });
	}
}
