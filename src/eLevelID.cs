/// <summary>
/// The tables: the bar (Level 1) and the winter location (Level 2).
/// </summary>
public enum eLevelID
{
	Bar,
	Winter
}
