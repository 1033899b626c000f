/// <summary>
/// The tables: the bar (Level 1), the winter location (Level 2) and the mini game's table, which
/// keeps no table record.
/// </summary>
public enum eLevelID
{
	Bar,
	Winter,
	MiniGame
}
