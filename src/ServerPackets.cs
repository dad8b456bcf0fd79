/// <summary>
/// Packet ids the war-effort score server sends. They start at 1: id 0 is ignored by
/// ClientHandelData.
/// </summary>
public enum ServerPackets
{
	SConnected = 1,
	SGetWeekInfo = 2,
	SGetWeekResults = 3,
	SClientDisconnect = 4,
}
