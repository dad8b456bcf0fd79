/// <summary>
/// Packet ids the client sends to the war-effort score server. They start at 1, like
/// ServerPackets.
/// </summary>
public enum ClientPackets
{
	CScore = 1,
	CGetWeekResults = 2,
}
