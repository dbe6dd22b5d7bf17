using UnityEngine;

/// <summary>
/// The camera that draws a modal's scroll contents inside its scroll view: it takes the view's
/// size and stands over the contents of one index (see ModalContentsManager).
/// </summary>
public class ModalCameraSettings : MonoBehaviour
{
    public void SetupModalCamera(RectTransform scrollView)
    {
        GetComponent<Camera>().orthographicSize = scrollView.rect.height / 2f;
    }

    public void PositionCamera(int contentIndex)
    {
        transform.localPosition = new Vector3(contentIndex * ModalContentsManager.ContentSpacing, 0, transform.localPosition.z);
    }

    public void EnableCamera()
    {
        gameObject.SetActive(true);
        GetComponent<Camera>().enabled = true;
    }
}
