using UnityEngine;

public partial class ModalController : MonoBehaviour
{
}
