/// <summary>
/// Animation ids; members carry fixed, non-contiguous values, so numbers, not order, identify them.
/// </summary>
public enum PlayerAniType {
    Fly = 1,
    ColideA = 5,
    ColideB = 14,
    Walk = 6,
    Run = 10,
    Jump = 13,
    CrashWall = 22,
    StandSlide = 29,
    KneeSlide = 30,
    RunSlow = 31,
    Fall = 32,
}
