/// <summary>
/// Events about a moving target: movement type changes, flight end, next runway.
/// </summary>
public enum MovingTargetViewEvent {
	MovingTypeChange,
	FlyFinish,
	ResponseNextRunway,
}
