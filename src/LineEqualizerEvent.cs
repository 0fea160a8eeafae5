/// <summary>
/// Single event telling a line equalizer to start playing.
/// </summary>
public enum LineEqualizerEvent {
    Play,
}
