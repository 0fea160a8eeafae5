/// <summary>
/// Single event that asks obstacles to place themselves from tapping data.
/// </summary>
public enum ObstaclesEvent {
	InitObstracles
}
