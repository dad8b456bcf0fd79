/// <summary>
/// Side of its parent rect on which LevelArrowAutoPositioning places an arrow.
/// </summary>
public enum Arrow
{
	Right,
	Left,
	Up,
	Down,
}
