using System;
using UnityEngine;

/// <summary>
/// Baseline JPEG encoder: JFIF, YCbCr without subsampling, the example quantisation tables of the
/// JPEG standard scaled by quality (1 to 100), and its typical Huffman tables.
/// </summary>
public class JPGEncoder
{
	private static readonly int[] ZigZag = {
		0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5,
		12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
		35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51,
		58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63
	};

	private static readonly int[] LuminanceTable = {
		16, 11, 10, 16, 24, 40, 51, 61,
		12, 12, 14, 19, 26, 58, 60, 55,
		14, 13, 16, 24, 40, 57, 69, 56,
		14, 17, 22, 29, 51, 87, 80, 62,
		18, 22, 37, 56, 68, 109, 103, 77,
		24, 35, 55, 64, 81, 104, 113, 92,
		49, 64, 78, 87, 103, 121, 120, 101,
		72, 92, 95, 98, 112, 100, 103, 99
	};

	private static readonly int[] ChrominanceTable = {
		17, 18, 24, 47, 99, 99, 99, 99,
		18, 21, 26, 66, 99, 99, 99, 99,
		24, 26, 56, 99, 99, 99, 99, 99,
		47, 66, 99, 99, 99, 99, 99, 99,
		99, 99, 99, 99, 99, 99, 99, 99,
		99, 99, 99, 99, 99, 99, 99, 99,
		99, 99, 99, 99, 99, 99, 99, 99,
		99, 99, 99, 99, 99, 99, 99, 99
	};

	// Huffman tables: the number of codes of each length 1 to 16, then the values in code order.
	private static readonly byte[] DCLuminanceBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
	private static readonly byte[] DCLuminanceValues = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
	private static readonly byte[] DCChrominanceBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
	private static readonly byte[] DCChrominanceValues = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
	private static readonly byte[] ACLuminanceBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
	private static readonly byte[] ACLuminanceValues = {
		0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07,
		0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08, 0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0,
		0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0a, 0x16, 0x17, 0x18, 0x19, 0x1a, 0x25, 0x26, 0x27, 0x28,
		0x29, 0x2a, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49,
		0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69,
		0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
		0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7,
		0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5,
		0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda, 0xe1, 0xe2,
		0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8,
		0xf9, 0xfa
	};
	private static readonly byte[] ACChrominanceBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
	private static readonly byte[] ACChrominanceValues = {
		0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71,
		0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91, 0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0,
		0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1, 0x25, 0xf1, 0x17, 0x18, 0x19, 0x1a, 0x26,
		0x27, 0x28, 0x29, 0x2a, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48,
		0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68,
		0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87,
		0x88, 0x89, 0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5,
		0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3,
		0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda,
		0xe2, 0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8,
		0xf9, 0xfa
	};

	/// <summary>
	/// Cosines of the 8 point DCT: row u holds c(u)/2 * cos((2x+1)u pi/16) for x 0 to 7.
	/// </summary>
	private static readonly float[,] Cosines = MakeCosines();

	private BitmapData image;
	private ByteArray byteout = new ByteArray();
	private int[] YTable = new int[64];
	private int[] UVTable = new int[64];
	private BitString[] YDC_HT;
	private BitString[] UVDC_HT;
	private BitString[] YAC_HT;
	private BitString[] UVAC_HT;
	private int bytenew = 0;
	private int bytepos = 7;

	public JPGEncoder(Texture2D texture, float quality)
	{
		image = new BitmapData(texture);
		SetQuality(Mathf.Clamp((int)quality, 1, 100));
		YDC_HT = ComputeHuffmanTable(DCLuminanceBits, DCLuminanceValues);
		UVDC_HT = ComputeHuffmanTable(DCChrominanceBits, DCChrominanceValues);
		YAC_HT = ComputeHuffmanTable(ACLuminanceBits, ACLuminanceValues);
		UVAC_HT = ComputeHuffmanTable(ACChrominanceBits, ACChrominanceValues);
	}

	public byte[] GetBytes()
	{
		return byteout.GetAllBytes();
	}

	private static float[,] MakeCosines()
	{
		float[,] c = new float[8, 8];
		for (int u = 0; u < 8; u++)
		{
			for (int x = 0; x < 8; x++)
			{
				c[u, x] = (u == 0 ? (float)Math.Sqrt(0.5) : 1f) / 2f * (float)Math.Cos((2 * x + 1) * u * Math.PI / 16);
			}
		}
		return c;
	}

	/// <summary>
	/// Scales the example tables: quality 50 keeps them, lower makes them coarser, higher finer.
	/// </summary>
	private void SetQuality(int quality)
	{
		int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
		for (int i = 0; i < 64; i++)
		{
			YTable[i] = Mathf.Clamp((LuminanceTable[i] * scale + 50) / 100, 1, 255);
			UVTable[i] = Mathf.Clamp((ChrominanceTable[i] * scale + 50) / 100, 1, 255);
		}
	}

	/// <summary>
	/// Gives each value its code: codes of one length count up, and each longer length starts from
	/// the next code shifted left.
	/// </summary>
	private static BitString[] ComputeHuffmanTable(byte[] bits, byte[] values)
	{
		BitString[] table = new BitString[256];
		int code = 0;
		int pos = 0;
		for (int length = 1; length <= 16; length++)
		{
			for (int j = 0; j < bits[length - 1]; j++)
			{
				BitString bs = new BitString();
				bs.len = length;
				bs.val = code;
				table[values[pos++]] = bs;
				code++;
			}
			code <<= 1;
		}
		return table;
	}

	private void WriteBits(BitString bs)
	{
		for (int i = bs.len - 1; i >= 0; i--)
		{
			if ((bs.val & (1 << i)) != 0)
			{
				bytenew |= 1 << bytepos;
			}
			bytepos--;
			if (bytepos < 0)
			{
				// A 0xFF byte in the scan is followed by a zero byte so it is not read as a marker.
				byteout.writeByte((byte)bytenew);
				if (bytenew == 0xFF)
				{
					byteout.writeByte(0);
				}
				bytepos = 7;
				bytenew = 0;
			}
		}
	}

	private void WriteWord(int value)
	{
		byteout.writeByte((byte)(value >> 8));
		byteout.writeByte((byte)value);
	}

	private void WriteBytes(params int[] values)
	{
		foreach (int v in values)
		{
			byteout.writeByte((byte)v);
		}
	}

	private void WriteHeaders()
	{
		WriteWord(0xFFD8);
		// JFIF 1.01, no units, 1:1 pixels, no thumbnail.
		WriteWord(0xFFE0);
		WriteWord(16);
		WriteBytes('J', 'F', 'I', 'F', 0, 1, 1, 0);
		WriteWord(1);
		WriteWord(1);
		WriteBytes(0, 0);

		WriteWord(0xFFDB);
		WriteWord(132);
		byteout.writeByte(0);
		for (int i = 0; i < 64; i++)
		{
			byteout.writeByte((byte)YTable[ZigZag[i]]);
		}
		byteout.writeByte(1);
		for (int i = 0; i < 64; i++)
		{
			byteout.writeByte((byte)UVTable[ZigZag[i]]);
		}

		// Three components without subsampling: Y uses table 0, Cb and Cr table 1.
		WriteWord(0xFFC0);
		WriteWord(17);
		byteout.writeByte(8);
		WriteWord(image.height);
		WriteWord(image.width);
		WriteBytes(3, 1, 0x11, 0, 2, 0x11, 1, 3, 0x11, 1);

		WriteWord(0xFFC4);
		WriteWord(418);
		WriteHuffmanTable(0x00, DCLuminanceBits, DCLuminanceValues);
		WriteHuffmanTable(0x10, ACLuminanceBits, ACLuminanceValues);
		WriteHuffmanTable(0x01, DCChrominanceBits, DCChrominanceValues);
		WriteHuffmanTable(0x11, ACChrominanceBits, ACChrominanceValues);

		WriteWord(0xFFDA);
		WriteWord(12);
		WriteBytes(3, 1, 0x00, 2, 0x11, 3, 0x11, 0, 63, 0);
	}

	private void WriteHuffmanTable(int classAndId, byte[] bits, byte[] values)
	{
		byteout.writeByte((byte)classAndId);
		foreach (byte b in bits)
		{
			byteout.writeByte(b);
		}
		foreach (byte v in values)
		{
			byteout.writeByte(v);
		}
	}

	/// <summary>
	/// The value as its size category (bits needed) and its bits; a negative value is written as
	/// itself minus one in that many bits.
	/// </summary>
	private static BitString Magnitude(int value, out int category)
	{
		int abs = Math.Abs(value);
		category = 0;
		while (abs >> category != 0)
		{
			category++;
		}
		BitString bs = new BitString();
		bs.len = category;
		bs.val = value >= 0 ? value : value + (1 << category) - 1;
		return bs;
	}

	/// <summary>
	/// Transforms, quantises and writes one 8x8 block; returns its DC value for the next block.
	/// </summary>
	private int ProcessBlock(float[] block, int[] table, int previousDC, BitString[] dcTable, BitString[] acTable)
	{
		float[] rows = new float[64];
		for (int y = 0; y < 8; y++)
		{
			for (int u = 0; u < 8; u++)
			{
				float sum = 0f;
				for (int x = 0; x < 8; x++)
				{
					sum += Cosines[u, x] * block[y * 8 + x];
				}
				rows[y * 8 + u] = sum;
			}
		}
		int[] quantised = new int[64];
		for (int v = 0; v < 8; v++)
		{
			for (int u = 0; u < 8; u++)
			{
				float sum = 0f;
				for (int y = 0; y < 8; y++)
				{
					sum += Cosines[v, y] * rows[y * 8 + u];
				}
				quantised[v * 8 + u] = (int)Math.Round(sum / table[v * 8 + u]);
			}
		}

		int category;
		BitString bits = Magnitude(quantised[0] - previousDC, out category);
		WriteBits(dcTable[category]);
		WriteBits(bits);

		int last = 63;
		while (last > 0 && quantised[ZigZag[last]] == 0)
		{
			last--;
		}
		int run = 0;
		for (int i = 1; i <= last; i++)
		{
			int value = quantised[ZigZag[i]];
			if (value == 0)
			{
				run++;
				continue;
			}
			// Sixteen zeros in a row are written as one code of their own.
			while (run >= 16)
			{
				WriteBits(acTable[0xF0]);
				run -= 16;
			}
			bits = Magnitude(value, out category);
			WriteBits(acTable[(run << 4) + category]);
			WriteBits(bits);
			run = 0;
		}
		if (last < 63)
		{
			WriteBits(acTable[0x00]);
		}
		return quantised[0];
	}

	/// <summary>
	/// Encodes the image block by block from its top row; blocks past the edge repeat the edge
	/// pixels.
	/// </summary>
	public void doEncoding()
	{
		byteout = new ByteArray();
		bytenew = 0;
		bytepos = 7;
		WriteHeaders();

		float[] Y = new float[64];
		float[] U = new float[64];
		float[] V = new float[64];
		int DCY = 0;
		int DCU = 0;
		int DCV = 0;
		for (int top = 0; top < image.height; top += 8)
		{
			for (int left = 0; left < image.width; left += 8)
			{
				for (int i = 0; i < 64; i++)
				{
					Color c = image.getPixelColor(left + i % 8, image.height - 1 - (top + i / 8));
					float r = c.r * 255f;
					float g = c.g * 255f;
					float b = c.b * 255f;
					Y[i] = 0.299f * r + 0.587f * g + 0.114f * b - 128f;
					U[i] = -0.16874f * r - 0.33126f * g + 0.5f * b;
					V[i] = 0.5f * r - 0.41869f * g - 0.08131f * b;
				}
				DCY = ProcessBlock(Y, YTable, DCY, YDC_HT, YAC_HT);
				DCU = ProcessBlock(U, UVTable, DCU, UVDC_HT, UVAC_HT);
				DCV = ProcessBlock(V, UVTable, DCV, UVDC_HT, UVAC_HT);
			}
		}

		// A last byte begun is filled up with one bits.
		if (bytepos < 7)
		{
			BitString fill = new BitString();
			fill.len = bytepos + 1;
			fill.val = (1 << (bytepos + 1)) - 1;
			WriteBits(fill);
		}
		WriteWord(0xFFD9);
	}
}
