using UnityEngine;

public static partial class BootScene
{
    /// <summary>
    /// The event banner over the HUD: its contents show the server's event message and fade out, then the next queued
    /// one shows.
    /// </summary>
    static partial void BuildMessagePanels(GameUI ui)
    {
        EventSystemMessagePanel events = ui.EventSystemMessagePanel = Add<EventSystemMessagePanel>(ui.HUDParent, "EventMessage");
        events.Contents = Child(events.gameObject, "Contents");
        events.EventLabel = Label(events.Contents, "Label");
        TweenAlpha fade = events.Contents.AddComponent<TweenAlpha>();
        fade.to = 0f;
        fade.duration = 5f;
        fade.eventReceiver = events.gameObject;
        fade.callWhenFinished = "EventMessageComplete";
        events.Contents.SetActive(false);
    }
}
