using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scroll contents of the modals (on "ModalCanvas/ModalContents"): one template per
/// content index, each drawn by the modal camera at its own place. GetModalContents gives a fresh
/// copy of a template, replacing the earlier copy of the same index.
/// </summary>
public class ModalContentsManager : MonoBehaviour
{
    public const float ContentSpacing = 100f;

    public GameObject[] contentTemplates;

    private Dictionary<int, GameObject> shown = new Dictionary<int, GameObject>();

    public GameObject GetModalContents(int index, float offset)
    {
        GameObject old;
        if (shown.TryGetValue(index, out old) && old != null)
        {
            Destroy(old);
        }
        GameObject contents = Instantiate(contentTemplates[index], transform, false);
        contents.transform.localPosition = new Vector3(index * ContentSpacing, -offset, 0);
        contents.SetActive(true);
        shown[index] = contents;
        return contents;
    }
}
