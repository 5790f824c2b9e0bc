/// <summary>
/// The inputs a player has; Player keeps ten input slots per player, so this needs fewer than ten
/// values.
/// </summary>
public enum AxisType {
	LEFT,
	RIGHT,
	UP,
	DOWN,
	ACTION,
	PAUSE
}
