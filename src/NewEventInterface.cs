using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wires taps: a tap on tr calls the handler with tr.
/// </summary>
public static class NewEventInterface
{
    public delegate void OnEvent(Transform tr);

    // "ButtononClick", the Button's onClick, is the one kind of event the scripts ask for.
    public static void AddOnEvent(Transform tr, OnEvent handler, string eventName = "ButtononClick")
    {
        tr.GetComponent<Button>().onClick.AddListener(() => handler(tr));
    }
}
