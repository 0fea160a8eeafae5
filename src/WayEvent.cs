/// <summary>
/// Single event signalling that the way has reached its end.
/// </summary>
public enum WayEvent {
	WayEnd
}
