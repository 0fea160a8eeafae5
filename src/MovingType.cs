/// <summary>
/// Movement modes of the target, from walking through running to flying.
/// </summary>
public enum MovingType {
	Walk,
	RunSlow,
	Run,
	Fly,
	MidFly,
	RunSlowDelay
}
