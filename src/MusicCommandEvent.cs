/// <summary>
/// Paired set, request and response commands for the current music path and clip.
/// </summary>
public enum MusicCommandEvent {
    SetCurrentMusicPath,
    SetCurrentMusicClip,
    RequestCurrentMusic,
    ResponseCurrentMusicPath,
    RequestCurrentMusicClip,
    ResponseCurrentMusicClip
}
