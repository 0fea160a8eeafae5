/// <summary>
/// Single event signalling that a sphere obstacle has been crashed into.
/// </summary>
public enum SphereEvent {
	Crash
}
