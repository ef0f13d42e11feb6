/// <summary>
/// Game ids.
/// </summary>
public enum GameType
{
	Carcassonne = 1,
	Manila = 2,
	Stones = 3,
	Bricks = 4,
	Dominion = 5,
}
