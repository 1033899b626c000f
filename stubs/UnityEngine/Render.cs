// Stands in for the Unity engine: cameras and the render data the scripts set and read. Nothing is
// drawn: a camera rendering into a texture fills it with its background colour.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }

	public enum RenderTextureFormat { ARGB32 = 0 }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public RenderTexture targetTexture;

		public float near { get { return nearClipPlane; } }
		public float far { get { return farClipPlane; } }
		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if ((object)c != null && c.enabled)
							return c;
					}
				return null;
			}
		}

		/// <summary>The view-space direction through a screen point, at depth 1.</summary>
		Vector3 ViewPoint(Vector3 p)
		{
			float sx = Screen.width > 0 ? p.x / Screen.width * 2f - 1f : 0f;
			float sy = Screen.height > 0 ? p.y / Screen.height * 2f - 1f : 0f;
			float halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector3(sx * halfH * aspect, sy * halfH, 1f);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ViewPoint(position);
			Transform t = transform;
			if (orthographic)
				return new Ray(t.position + t.rotation * new Vector3(v.x, v.y, nearClipPlane), t.forward);
			return new Ray(t.position, t.rotation * v);
		}

		/// <summary>position.z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = ViewPoint(position);
			Transform t = transform;
			if (orthographic)
				return t.position + t.rotation * new Vector3(v.x, v.y, position.z);
			return t.position + t.rotation * (v * position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * local.z;
			if (Math.Abs(halfH) < 1e-6f)
				halfH = 1e-6f;
			return new Vector3((local.x / (halfH * aspect) + 1f) / 2f * Screen.width, (local.y / halfH + 1f) / 2f * Screen.height, local.z);
		}

		/// <summary>Fills the target texture with the background colour.</summary>
		public void Render()
		{
			if (targetTexture != null)
				for (int i = 0; i < targetTexture.m_Pixels.Length; i++)
					targetTexture.m_Pixels[i] = backgroundColor;
		}
	}

	public class Renderer : Component
	{
		internal bool m_Enabled = true;
		internal Material m_Material;

		/// <summary>
		/// enabled can only be set here, while Unity's property can also be read.
		/// </summary>
		public bool enabled { set { m_Enabled = value; } }

		/// <summary>This renderer's own copy of its material, made when first asked for.</summary>
		public Material material
		{
			get
			{
				if ((object)m_Material == null)
					m_Material = new Material();
				return m_Material;
			}
		}

		internal override void Cloned()
		{
			if ((object)m_Material != null)
				m_Material = new Material(m_Material);
		}

		/// <summary>The world box of its mesh, of its text, or else of a unit cube.</summary>
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				MeshFilter mf = GetComponent<MeshFilter>();
				if ((object)mf != null && (object)mf.mesh != null && mf.mesh.vertices.Length > 0)
				{
					Bounds b = new Bounds(t.TransformPoint(mf.mesh.vertices[0]), Vector3.zero);
					foreach (Vector3 v in mf.mesh.vertices)
						b.Encapsulate(t.TransformPoint(v));
					return b;
				}
				Vector3 size = Vector3.one;
				TextMesh tm = GetComponent<TextMesh>();
				if ((object)tm != null)
					size = tm.LocalSize;
				Vector3 s = t.lossyScale;
				return new Bounds(t.position, new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
			}
		}
	}

	public class MeshRenderer : Renderer {}

	public class LineRenderer : Renderer
	{
		internal Vector3[] m_Positions = new Vector3[2];
		internal Color m_Start = Color.white;
		internal Color m_End = Color.white;

		public void SetPosition(int index, Vector3 position)
		{
			// An index past the end grows the array here. Unity logs an error for an index beyond
			// its position count.
			if (index >= m_Positions.Length)
				Array.Resize(ref m_Positions, index + 1);
			m_Positions[index] = position;
		}

		public void SetColors(Color start, Color end)
		{
			m_Start = start;
			m_End = end;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public int subMeshCount = 1;
		public Bounds bounds;

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
		}

		/// <summary>
		/// submesh is ignored here, and the array replaces all triangles. Unity sets only the
		/// triangles of the given submesh.
		/// </summary>
		public void SetTriangles(int[] triangles, int submesh) { this.triangles = triangles; }

		public void RecalculateBounds()
		{
			bounds = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in vertices)
				bounds.Encapsulate(v);
		}
	}

	/// <summary>Colours, textures, offsets and scales kept by property name.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

		public Material() { name = "Default-Diffuse"; }

		public Material(Material source)
		{
			name = source.name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
			m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_Textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }

		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }

		public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }
	}

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;
		internal Color[] m_Pixels;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }

		internal void Resize(int w, int h)
		{
			m_Width = w;
			m_Height = h;
			m_Pixels = new Color[w * h];
		}
	}

	/// <summary>Pixels kept row by row from the bottom row; PNG files are read and written.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { Resize(width, height); }

		/// <summary>
		/// format and mipmap are ignored: pixels are always kept as Color values, with no mip
		/// levels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) {}

		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }

		public void SetPixels(Color[] colors) { Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); }

		/// <summary>
		/// Coordinates out of range are always clamped here. Unity clamps or repeats them according
		/// to the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return m_Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)]; }

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
				m_Pixels[y * m_Width + x] = color;
		}

		/// <summary>Copies the rectangle of the active render texture (a black screen when none) to destX, destY.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					Color c = Color.black;
					if (from != null && sx < from.m_Width && sy < from.m_Height)
						c = from.m_Pixels[sy * from.m_Width + sx];
					SetPixel(destX + x, destY + y, c);
				}
		}

		/// <summary>Reads a PNG file as EncodeToPNG writes it; false, and the texture unchanged, for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			try
			{
				return Png.Read(this, data);
			}
			catch (Exception)
			{
				return false;
			}
		}

		public byte[] EncodeToPNG() { return Png.Write(this); }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			// Each call makes a new texture, and depthBuffer and format are ignored. Unity hands
			// out pooled textures that ReleaseTemporary returns to the pool.
			RenderTexture rt = new RenderTexture();
			rt.Resize(width, height);
			return rt;
		}

		public static void ReleaseTemporary(RenderTexture temp) { temp.m_Destroyed = true; }
	}

	/// <summary>A text whose size follows its text: half a character size wide per letter, one per line.</summary>
	public class TextMesh : Component
	{
		public string text = string.Empty;
		public float characterSize = 1f;

		internal Vector3 LocalSize
		{
			get
			{
				string[] lines = (text ?? string.Empty).Split('\n');
				int longest = 0;
				foreach (string l in lines)
					longest = Math.Max(longest, l.Length);
				return new Vector3(longest * characterSize * 0.5f, lines.Length * characterSize, 0.01f);
			}
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	/// <summary>The PNG file format: a signature, chunks with CRCs, zlib-compressed filtered rows.</summary>
	static class Png
	{
		static uint[] s_Crc;

		static uint Crc(byte[] data, int start, int count)
		{
			if (s_Crc == null)
			{
				s_Crc = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					s_Crc[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++)
				crc = s_Crc[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}

		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		static int BigEndian(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

		internal static bool Read(Texture2D texture, byte[] data)
		{
			for (int i = 0; i < 8; i++)
				if (data[i] != Signature[i])
					return false;
			int pos = 8, width = 0, height = 0;
			MemoryStream idat = new MemoryStream();
			while (pos + 8 <= data.Length)
			{
				int length = BigEndian(data, pos);
				string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
				if (type == "IHDR")
				{
					width = BigEndian(data, pos + 8);
					height = BigEndian(data, pos + 12);
					// Only 8-bit RGBA without interlacing is accepted here. Unity's LoadImage also
					// reads other kinds of PNG and JPG files.
					if (data[pos + 16] != 8 || data[pos + 17] != 6 || data[pos + 20] != 0)
						return false;
				}
				else if (type == "IDAT")
					idat.Write(data, pos + 8, length);
				pos += 12 + length;
			}
			idat.Position = 0;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
				z.CopyTo(raw);
			byte[] rows = raw.ToArray();
			int stride = width * 4 + 1;
			Color[] pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
			{
				// Only unfiltered rows are read, as EncodeToPNG writes them. Unity decodes rows
				// with any PNG filter type.
				if (rows[y * stride] != 0)
					return false;
				for (int x = 0; x < width; x++)
				{
					int i = y * stride + 1 + x * 4;
					pixels[(height - 1 - y) * width + x] = new Color(rows[i] / 255f, rows[i + 1] / 255f, rows[i + 2] / 255f, rows[i + 3] / 255f);
				}
			}
			texture.Resize(width, height);
			texture.SetPixels(pixels);
			return true;
		}

		static void Chunk(MemoryStream output, string type, byte[] body)
		{
			byte[] chunk = new byte[body.Length + 4];
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, chunk, 0);
			Array.Copy(body, 0, chunk, 4, body.Length);
			WriteBigEndian(output, body.Length);
			output.Write(chunk, 0, chunk.Length);
			WriteBigEndian(output, (int)Crc(chunk, 0, chunk.Length));
		}

		static void WriteBigEndian(MemoryStream output, int value)
		{
			output.WriteByte((byte)(value >> 24));
			output.WriteByte((byte)(value >> 16));
			output.WriteByte((byte)(value >> 8));
			output.WriteByte((byte)value);
		}

		static byte Channel(float v) { return (byte)Math.Round(Mathf.Clamp01(v) * 255f); }

		internal static byte[] Write(Texture2D texture)
		{
			int w = texture.width, h = texture.height;
			MemoryStream output = new MemoryStream();
			output.Write(Signature, 0, 8);
			MemoryStream header = new MemoryStream();
			WriteBigEndian(header, w);
			WriteBigEndian(header, h);
			header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(output, "IHDR", header.ToArray());
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				for (int y = h - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < w; x++)
					{
						Color c = texture.m_Pixels[y * w + x];
						z.Write(new byte[] { Channel(c.r), Channel(c.g), Channel(c.b), Channel(c.a) }, 0, 4);
					}
				}
			Chunk(output, "IDAT", packed.ToArray());
			Chunk(output, "IEND", new byte[0]);
			return output.ToArray();
		}
	}
}
