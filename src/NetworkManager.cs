using UnityEngine;

/// <summary>
/// Sits on the same object as ClientHandelData and owns the connection to the war-effort score
/// server: connects in Start, keeps the connection state and asks for the result of a past week.
/// </summary>
public class NetworkManager : MonoBehaviour
{
	private ClientTCP clientTCP;

	private void Awake()
	{
		// Server messages arrive on socket threads and are handled on the main thread.
		UnityThread.initUnityThread();
	}

	private void Start()
	{
		clientTCP = new ClientTCP();
		Debug.Log("Connecting to WarEffort Score server...");
		clientTCP.Connect();
	}

	public void Setconnections(bool connected)
	{
		clientTCP.connected = connected;
		Debug.Log(connected ? "Connected to WarEffort Score server." : "Connection to WarEffort Score server closed.");
	}

	/// <summary>
	/// Asks the server whether the community reached the target of the given week; the answer
	/// arrives as SGetWeekResults.
	/// </summary>
	public void GetIfWeeklyMissionWasSuccssesOrNot(int week)
	{
		Debug.Log("Asking WarEffort Score server for the result of week " + week);
		clientTCP.RequestWeekResult(week);
	}

	private void OnDestroy()
	{
		if (clientTCP != null)
		{
			clientTCP.playerSocket.Close();
		}
	}
}
