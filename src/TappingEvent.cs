/// <summary>
/// Tapping modes and tapping types. TappingType has the same members as CollideType but with Sphere
/// and Parapet swapped, so integer casts between the two do not match.
/// </summary>
public enum TappingMode {
	Single,
	Series
}

public enum TappingType {
	Sphere,
	Parapet,
	Wall,
	LowTrack,
	MidTrack,
	HighTrack,
	WayEnd
}
