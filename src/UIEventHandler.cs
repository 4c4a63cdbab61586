/// <summary>
/// Callback for UI events, given the event type and its argument.
/// </summary>
public delegate void UIEventHandler(UIEventType eventType, object param);
