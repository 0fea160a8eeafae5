/// <summary>
/// States the player can be in, from walking to colliding or flying.
/// </summary>
public enum PlayerState {
	Walk,
	RunSlow,
	Run,
	Jump,
	Crash,
	StandSlide,
	KneeSlide,
	Fly,
	MidFly,
	Colide
}
