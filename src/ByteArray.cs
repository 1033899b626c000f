/*
 * Collects bytes written one at a time into a memory stream and returns them together as one
 * array.
 */
using UnityEngine;
using System.IO;

public class ByteArray{
	MemoryStream stream;
	
	BinaryWriter writer;
	
	public ByteArray(){
		stream = new MemoryStream();
		writer = new BinaryWriter(stream);
	}

	public void writeByte(byte value){
		writer.Write(value);
	}

	public byte[] GetAllBytes(){
		byte[] returnArray = new byte[stream.Length];
		// Rewinds first, because the stream's position sits at the end after writing.
		stream.Position = 0;
		stream.Read(returnArray, 0, returnArray.Length);
		return returnArray;
	}
}
