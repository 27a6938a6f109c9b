/*
 * Configures a named Doozy popup from texts, an icon and a click event set in the inspector, then
 * fetches and shows it. If no popup with that name can be got, nothing happens. The component can
 * also send a Doozy signal built from its configured category and name, and log a message.
 */
using Doozy.Runtime.Signals;
using Doozy.Runtime.UIManager.Containers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    public string PopupName = "Confirmation";

    [Header("Popup")]
    public string PopupTitle = "Are you sure?";
    public string PopupMessage = "Confirmin to continue";

    public Sprite PopupButtonIcon;

    [Header("Button")]
    public string PopupButtonText = "Yes";
    public UnityEvent OnPopupButtonClicked = new UnityEvent();



    [Header("Signal Trigger")]

    public string SignalCategory;

    public string SignalName;

    public void ShowPopup()
    {
        UIPopup popup = UIPopup.Get(PopupName);
        if (popup == null)
            return;
        // The setters chain, so Show runs only after the texts, sprite and event are applied.
        popup.
            SetTexts(PopupTitle, PopupMessage, PopupButtonText).
            SetSprites(PopupButtonIcon).
            SetEvents(OnPopupButtonClicked).
            Show();
    }

    public void TriggerSignal()
    {

        Signal.Send(SignalCategory, SignalName);
    }

    public void debugMessage(string message)
    {
        Debug.Log(message);
    }
}
