/// <summary>
/// Runway kinds: one head piece followed by three numbered runway variants.
/// </summary>
public enum RunwayType {
	Head,
	Runway1,
	Runway2,
	Runway3
}
