/// <summary>
/// Request and response pairs for next, initial, last, current runway and collision queries.
/// </summary>
public enum RunwayCommandEvent {
    RequestNextRunway,
    ResponseNextRunway,
    RequestInitRunway,
    ResponseInitRunway,
    RequestLastRunway,
    ResponseLastRunway,
    RequestCollide,
    ResponseCollide,
    RequestCurrentRunway,
    ResponseCurrentRunway,
}
