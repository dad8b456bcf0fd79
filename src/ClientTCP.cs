/*
 * Connects to the score server over TCP and exchanges length-prefixed messages with it. Connect
 * starts an asynchronous connection, and ConnectCallback then starts a read loop. Each OnRecive
 * copies the received bytes, queues ClientHandelData.HandelData for them through
 * UnityThread.executeInUpdate, and starts the next read. The connected flag is set and cleared
 * from these callbacks. Sending goes through SendDataTo on the static stream opened by a
 * successful connection, so nothing can be sent before ConnectCallback succeeds.
 */
using System;
using System.Net.Sockets;
using UnityEngine;

public class ClientTCP
{
    public TcpClient playerSocket;
    bool connecting = false;
    public bool connected = false;
    private static NetworkStream myStream;
    private byte[] asyncBuff;
    

    public void Connect()
    {
        playerSocket = new TcpClient();

        playerSocket.SendBufferSize = 4096;
        playerSocket.ReceiveBufferSize = 4096;
        playerSocket.NoDelay = false;
        asyncBuff = new byte[8192];

        // Host and port come from the WAR_EFFORT_SERVER and WAR_EFFORT_PORT environment variables,
        // with built-in defaults; a port value that is not a number makes int.Parse throw here.
        playerSocket.BeginConnect(Environment.GetEnvironmentVariable("WAR_EFFORT_SERVER") ?? "192.168.0.167", int.Parse(Environment.GetEnvironmentVariable("WAR_EFFORT_PORT") ?? "5555"), new AsyncCallback(ConnectCallback), playerSocket);
        connecting = true;
        

    }

    private void ConnectCallback(IAsyncResult ar)
    {
        try
        {
            // EndConnect throws when the connection fails, and the catch below turns that into
            // connected = false.
            playerSocket.EndConnect(ar);

            if (!playerSocket.Connected)
            {
                connected = false;
                connecting = false;
                return;
            }
            else
            {
                playerSocket.NoDelay = true;
                myStream = playerSocket.GetStream();

                myStream.BeginRead(asyncBuff, 0, 8192, OnRecive, null);

                connected = true;
                connecting = false;
                Debug.Log("succsessful to connect to WarEffort Score server.");
            }
        }
        catch
        {
            connected = false;
            connecting = false;
            Debug.Log("unable to connect to WarEffort Score server.");
        }
    }


    private void OnRecive(IAsyncResult ar)
    {
        try
        {

            int readBytes = myStream.EndRead(ar);

            // The bytes are copied out because asyncBuff is reused by the next BeginRead, which
            // may refill it before the queued handler runs. A read of 0 bytes means the server
            // closed the connection.
            byte[] myBytes = new byte[readBytes];
            Buffer.BlockCopy(asyncBuff, 0, myBytes, 0, readBytes);

            if(readBytes == 0)
            {
                playerSocket.Close();
                connected = false;
                return;
            }
            UnityThread.executeInUpdate(() =>
            {
                ClientHandelData.HandelData(myBytes);

            });

            myStream.BeginRead(asyncBuff, 0, 8192, OnRecive, null);
      
            Debug.Log("Message Recived");
        }
        catch
        {
            connected = false;
            Debug.Log("Message Failed");
        }
    }
    public static void SendDataTo(byte[] data)
    {
        ByteBuffer buffer = new ByteBuffer();
        // Writes the length (data.Length for this zero-based array) as an 8-byte prefix, matching
        // the framing HandelData expects: a 20-byte message goes out as 28 bytes.
        buffer.WriteLong(data.GetUpperBound(0) - data.GetLowerBound(0) + 1);
        buffer.WriteBytes(data);
        if (myStream.CanWrite)
        {
            myStream.BeginWrite(buffer.ToArray(), 0, buffer.ToArray().Length, null, null);
            
        }

        buffer = null;
    }

    /// <summary>
    /// The message body is the CScore id followed by the score as a string.
    /// </summary>
    public void SendScoreToServer(int score)
    {
        ByteBuffer buffer = new ByteBuffer();
        buffer.WriteLong((long)ClientPackets.CScore);
        buffer.WriteString(score.ToString());
        SendDataTo(buffer.ToArray());
        Debug.Log("Player Sent Score to Server");
    }

    public void RequestWeekResult(int week)
    {
        ByteBuffer buffer = new ByteBuffer();
        buffer.WriteLong((long)ClientPackets.CGetWeekResults);
        buffer.WriteString(week.ToString());
        SendDataTo(buffer.ToArray());
    }
}
