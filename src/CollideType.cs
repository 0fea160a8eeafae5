/// <summary>
/// Lists the kinds of obstacle or track piece a collision can involve.
/// </summary>
public enum CollideType {
	Parapet,
	Sphere,
	Wall,
	LowTrack,
	MidTrack,
	HighTrack,
	WayEnd
}
