/*
 * Reassembles length-prefixed server messages from raw TCP chunks and sends each one to a handler
 * chosen by packet id. HandelData adds each chunk to the shared static playerBuffer and cuts out
 * every complete frame, which is an 8-byte length followed by that many payload bytes. It passes
 * each payload to HandelDataPackets, which reads the payload's leading 8-byte id and looks it up
 * in the packets table. InitMessages must fill that table, and Awake must set networkManager,
 * before any data arrives, because dispatch and the handlers rely on both static fields.
 */
using System;
using System.Collections.Generic;
using tactical.gamemode;
using UnityEngine;

	
	
public class ClientHandelData : MonoBehaviour {

    /// <summary>
    /// Keeps received bytes across calls, so a frame split over several TCP reads is completed when
    /// its remaining bytes arrive.
    /// </summary>
    public static ByteBuffer playerBuffer;
    private delegate void Packet_(byte[] data);
    private static Dictionary<long, Packet_> packets = new Dictionary<long, Packet_>();
    private static NetworkManager networkManager;
    /// <summary>
    /// Length of the frame at the front of playerBuffer, taken from its 8-byte prefix.
    /// </summary>
    private static long pLenght;
    private static Packet_ connectedHandler;
    private static Packet_ weekInfoHandler;
    private static Packet_ weekResultHandler;
    private static Packet_ closeConnectedHandler;
    void Awake()
    {
        
        networkManager = GetComponent<NetworkManager>();
        InitMessages();
    }

    public static void InitMessages()
    {
        Debug.Log("Initalizing network messages...");

        // Adding only when the table is empty keeps a second Awake from calling Dictionary.Add
        // with keys already present, which would throw.
        if (packets.Count <= 0)
        {
            packets.Add((long)ServerPackets.SConnected, Packet_Connected);
            packets.Add((long)ServerPackets.SGetWeekInfo, Packet_GetWeekInfor);
            packets.Add((long)ServerPackets.SGetWeekResults, Packet_WeekResult);
            packets.Add((long)ServerPackets.SClientDisconnect, Packet_CloseConnected);
            
        }
          
    }
    
    public void Start()
    {
       
    }

    public static void HandelData(byte[] data)
    {
        byte[] Buffer = (byte[])data.Clone();

        if (playerBuffer == null)
        {
            playerBuffer = new ByteBuffer();
        }
        playerBuffer.WriteBytes(Buffer);

        // Nothing was buffered, for example after an empty chunk, so the buffer is reset and there
        // is nothing to parse.
        if (playerBuffer.Count() == 0)
        {
            playerBuffer.Clear();
            return;
        }

        if (playerBuffer.Length() >= 8)
        {
            // The false argument is used for every length look-up, while the loop below calls
            // ReadLong() before ReadBytes to step past the prefix. A length of zero or less cannot
            // start a frame, so everything buffered is discarded.
            pLenght = playerBuffer.ReadLong(false);

            if (pLenght <= 0)
            {
                playerBuffer.Clear();
                return;
            }
        }
        if (playerBuffer.Length() >= 8)
        {
            pLenght = playerBuffer.ReadLong(false);

            if (pLenght <= 0)
            {
                playerBuffer.Clear();
                return;
            }
        }
        // Runs while a whole frame is buffered, meaning the payload plus its 8-byte prefix.
        // Example: 20 buffered bytes whose prefix says 12 give 12 <= 20 - 8, so the 12-byte
        // payload is dispatched. With only 15 bytes buffered the loop waits, and the bytes stay
        // for the next call.
        while (pLenght > 0 & pLenght <= playerBuffer.Length() - 8)
        {
            if (pLenght <= playerBuffer.Length() - 8)
            {
               
                
                    playerBuffer.ReadLong();
                    data = playerBuffer.ReadBytes((int)pLenght);
                    HandelDataPackets(data);
                
            }

            // Reset so the loop ends unless another complete prefix follows; a zero prefix also
            // ends it.
            pLenght = 0;
            if (playerBuffer.Length() >= 8)
            {
                
                pLenght = playerBuffer.ReadLong(false);
                if (pLenght < 0)
                {
                    playerBuffer.Clear();
                    return;
                }

            }
        }
        if (playerBuffer.Length() == 0)
        {
            playerBuffer.Clear();
        }
    }
    
    /// <summary>
    /// The id is read from a separate copy, so the handler still receives the whole payload with
    /// the id included, and every handler reads past that id first. Id 0, and any id with no entry
    /// in packets, is ignored.
    /// </summary>
    public static void HandelDataPackets(byte[] data)
    {
        long id;

        ByteBuffer buffer = new ByteBuffer();
        buffer.WriteBytes(data);
        id = buffer.ReadLong();
        buffer = null;
        

        if (id == 0)
            return;
        
        Packet_ packet;

        if (packets.TryGetValue(id, out packet))
        {

            packet.Invoke(data);

        }
        
    }

    /// <summary>
    /// Marks the connection closed through the NetworkManager found in Awake.
    /// </summary>
    private static void Packet_CloseConnected(byte[] data)
    {
        networkManager.Setconnections(false);
    }



    private static void Packet_Connected(byte[] data)
    {
                
        long packetId;


        
        ByteBuffer buffer = new ByteBuffer();
        buffer.WriteBytes(data);
        packetId = buffer.ReadLong();
        String message = buffer.ReadString();
        Debug.Log(message);
    }

    /// <summary>
    /// Expects a comma-separated string whose first three values are current kills, target kills
    /// and week id, for example "40,100,7". int.TryParse leaves 0 in a field whose value is not a
    /// number. The week comparison must come before WarEffortWeekCurrent is overwritten. On a new
    /// week, if a week was played (not -1), the result for that played week is requested.
    /// </summary>
    private static void Packet_GetWeekInfor(byte[] data)
    {

        long packetId;
        
        

        ByteBuffer buffer = new ByteBuffer();
        buffer.WriteBytes(data);
        packetId = buffer.ReadLong();
        String message = buffer.ReadString();
        String[] values = message.Split(',');
        if (values.Length < 3)
        {
            Debug.Log("Week info message has too few values: " + message);
            return;
        }
        WeeklyMissionManager.instance.values = values;
        int.TryParse(WeeklyMissionManager.instance.values[0], out WeeklyMissionManager.instance.CurrentKilled);
        int.TryParse(WeeklyMissionManager.instance.values[1], out WeeklyMissionManager.instance.TargetKilled);
        int.TryParse(WeeklyMissionManager.instance.values[2], out  WeeklyMissionManager.instance.weekID);

        if (WeeklyMissionManager.instance.weekID != GamePlayerStats.WarEffortWeekCurrent)
        {
            if (GamePlayerStats.WarEffortWeekPlayed != -1)
                networkManager.GetIfWeeklyMissionWasSuccssesOrNot(GamePlayerStats.WarEffortWeekPlayed);
        }

        // The whole values array fills the flavor text's placeholders, so {0} to {2} are the three
        // values above; a placeholder past the array's end makes String.Format throw.
        String text = String.Format(WeeklyMissionManager.instance.WarEffortMissionFlavorText, WeeklyMissionManager.instance.values);
        WeeklyMissionManager.instance.SetMissionText(text);
        GamePlayerStats.WarEffortWeekCurrent = WeeklyMissionManager.instance.weekID;

        Debug.Log(message);

    }

    /// <summary>
    /// Ignored unless the start or war effort menu is showing. Only the exact string "true" counts
    /// as won; anything else shows the lose popup.
    /// </summary>
    private static void Packet_WeekResult(byte[] data)
    {

        long packetId;

        
        ByteBuffer buffer = new ByteBuffer();
        buffer.WriteBytes(data);
        packetId = buffer.ReadLong();
        String message = buffer.ReadString();

        if (MenuManager.Instance.StartMenuActive || MenuManager.Instance.WarEffortMenuActive )
        {
            if (message == "true")
            {
                Debug.Log("The player should get Reward for beating the missin at weeek : " + GamePlayerStats.WarEffortWeekPlayed);
                MenuManager.Instance.ShowPopUpMenu(PopUpMenu.WEEKLY_MISSION_WON);
            }
            else
            {
                Debug.Log("The player did not Make the goal, no reward this week : " + GamePlayerStats.WarEffortWeekPlayed);
                MenuManager.Instance.ShowPopUpMenu(PopUpMenu.WEEKLY_MISSION_LOSE);
            }

            Debug.Log(message);
        }
    }

}
