/// <summary>
/// Player events for resuming play and for changing the obstacle color.
/// </summary>
public enum PlayerEvent {
	Resume,
	ChangeColor
}
