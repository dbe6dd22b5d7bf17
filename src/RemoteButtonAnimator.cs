using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a scroll list's hitbox button: a press plays the "Pressed" animation of the visual row
/// that the hitbox stands over.
/// </summary>
public class RemoteButtonAnimator : MonoBehaviour
{
    private Animator remoteAnimator;

    public void SetupRemoteAnimator(Animator animator)
    {
        remoteAnimator = animator;
        GetComponent<Button>().onClick.AddListener(() => {
            if (remoteAnimator != null)
            {
                remoteAnimator.SetTrigger("Pressed");
            }
        });
    }
}
