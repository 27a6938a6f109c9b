/*
 * Plays the shared AudioPlayer's second list clip or its back sound on request.
 */
using UnityEngine;

public class PopupSound : MonoBehaviour
{
    public void playConfirm()
    {
        ReviewerSaves.inst.Player.PlaySound(1);
    }

    public void playBack()
    {
        ReviewerSaves.inst.Player.PlayBack();
    }
}
