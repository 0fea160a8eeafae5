/// <summary>
/// Events for checking whether the game has ended and for announcing its end.
/// </summary>
public enum GameEvent {
	CheckGameFinish,
	GameFinish
}
