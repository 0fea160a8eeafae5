/// <summary>
/// Events to request, answer, set up and remove runway views.
/// </summary>
public enum RunwayViewEvent {
    RequestNextRunway,
    ResponseNextRunway,
    InitRunway,
    DestroyRunway
}
