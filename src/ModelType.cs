/// <summary>
/// Distinguishes runway model data from music data by kind.
/// </summary>
public enum ModelType {
    RunwayModel,
    Music,
}
