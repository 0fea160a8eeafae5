/// <summary>
/// Wall events: crash, and refresh after the wall is placed again.
/// </summary>
public enum WallEvent {
	Crash,
	Refresh
}
