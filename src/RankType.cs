/// <summary>
/// Rank list kinds; each one's number is what the server receives.
/// </summary>
public enum RankType
{
	Power,
}
