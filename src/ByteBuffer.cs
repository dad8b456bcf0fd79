using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Growable byte buffer with a read cursor, used to frame and parse the packets of the war-effort
/// score server. Longs are 8 bytes and strings a 4-byte int length followed by UTF8 bytes, both
/// little-endian (BitConverter). Reading past the written bytes throws (List.GetRange).
/// </summary>
public class ByteBuffer
{
	private List<byte> buff;
	private int readPos;

	public ByteBuffer()
	{
		buff = new List<byte>();
		readPos = 0;
	}

	public byte[] ToArray()
	{
		return buff.ToArray();
	}

	/// <summary>
	/// Every byte written, read or not.
	/// </summary>
	public int Count()
	{
		return buff.Count;
	}

	/// <summary>
	/// The bytes left to read.
	/// </summary>
	public int Length()
	{
		return buff.Count - readPos;
	}

	public void Clear()
	{
		buff.Clear();
		readPos = 0;
	}

	public void WriteBytes(byte[] input)
	{
		buff.AddRange(input);
	}

	public void WriteLong(long input)
	{
		buff.AddRange(BitConverter.GetBytes(input));
	}

	public void WriteString(string input)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(input);
		buff.AddRange(BitConverter.GetBytes(bytes.Length));
		buff.AddRange(bytes);
	}

	/// <summary>
	/// Reads the next 8 bytes as a long. With advance false the cursor stays where it is, so the
	/// value is only peeked.
	/// </summary>
	public long ReadLong(bool advance = true)
	{
		long value = BitConverter.ToInt64(buff.GetRange(readPos, 8).ToArray(), 0);
		if (advance)
		{
			readPos += 8;
		}
		return value;
	}

	public byte[] ReadBytes(int length)
	{
		byte[] value = buff.GetRange(readPos, length).ToArray();
		readPos += length;
		return value;
	}

	public string ReadString()
	{
		int length = BitConverter.ToInt32(buff.GetRange(readPos, 4).ToArray(), 0);
		string value = Encoding.UTF8.GetString(buff.GetRange(readPos + 4, length).ToArray());
		readPos += 4 + length;
		return value;
	}
}
