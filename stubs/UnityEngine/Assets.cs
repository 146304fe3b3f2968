// Stand-in for the Unity engine: assets (textures, materials, shaders, sprites, audio clips, text,
// meshes, animation clips, asset bundles). They hold their values; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Keeps assets as plain data. A Texture2D holds a Color32 array that it can fill, resize from
	/// a PNG or JPEG header, and write out as a PNG. A Material holds per-name property tables,
	/// which are copied on clone. A TextAsset decodes its bytes as UTF-8.
	/// </summary>
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12
	}

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		Color32[] m_Pixels;

		internal Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// The format and mipmap arguments are ignored, so the pixels are always Color32; Unity
		/// stores the texture in the format asked for and builds mip levels when mipmap is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Resize(width, height);
		}

		void Resize(int w, int h)
		{
			m_Width = Math.Max(0, w);
			m_Height = Math.Max(0, h);
			m_Pixels = new Color32[m_Width * m_Height];
		}

		void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			m_Pixels[y * m_Width + x] = color;
		}

		public void Apply() { }

		// The screen shows nothing here: the pixels read are black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
		}

		// Takes the size from a PNG or JPEG header; the pixels are not decoded (left blank).
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ImageSize(data, out w, out h)) return false;
			Resize(w, h);
			return true;
		}

		static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null) return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte marker = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return w > 0 && h > 0;
					}
					i += 2 + len;
				}
			}
			return false;
		}

		// A real PNG (8-bit RGBA) of the texture's pixels.
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)m_Width);
			BigEndian(ihdr, 4, (uint)m_Height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + m_Width * 4];
				for (int y = m_Height - 1; y >= 0; y--)
				{
					for (int x = 0; x < m_Width; x++)
					{
						Color32 c = m_Pixels[y * m_Width + x];
						row[1 + x * 4] = c.r;
						row[2 + x * 4] = c.g;
						row[3 + x * 4] = c.b;
						row[4 + x * 4] = c.a;
					}
					z.Write(row, 0, row.Length);
				}
			}
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			BigEndian(len, 0, (uint)data.Length);
			s.Write(len, 0, 4);
			byte[] t = Encoding.ASCII.GetBytes(type);
			s.Write(t, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = Crc(Crc(0xFFFFFFFF, t), data) ^ 0xFFFFFFFF;
			byte[] c = new byte[4];
			BigEndian(c, 0, crc);
			s.Write(c, 0, 4);
		}

		static uint[] s_CrcTable;

		static uint Crc(uint crc, byte[] data)
		{
			if (s_CrcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				s_CrcTable = table;
			}
			foreach (byte b in data) crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc;
		}

		internal override Object CloneAsset()
		{
			Texture2D t = (Texture2D)base.CloneAsset();
			t.m_Pixels = (Color32[])m_Pixels.Clone();
			return t;
		}
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// The depth argument is ignored and no depth buffer exists; Unity's RenderTexture takes it
		/// as the depth buffer's bit count.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
		}
	}

	public sealed class Shader : Object
	{
		// Shaders are engine assets: Find names one; nothing is compiled or drawn.
		public static Shader Find(string name)
		{
			// Any non-empty name gives a new Shader, whereas Unity's Shader.Find returns null for
			// a shader it cannot find.
			if (string.IsNullOrEmpty(name)) return null;
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

		internal Renderer m_Owner;

		internal Material(Shader shader) { this.shader = shader; }

		internal Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			shader = source.shader;
			CopyFrom(source);
		}

		void CopyFrom(Material source)
		{
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
			m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
		}

		public Shader shader { get; set; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return m_Floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetVector(string propertyName, Vector4 vector) { m_Vectors[propertyName] = vector; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }

		internal override Object CloneAsset()
		{
			Material m = (Material)base.CloneAsset();
			m.m_Owner = null;
			m.CopyFrom(this);
			return m;
		}
	}

	public sealed class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The rect and pivot arguments are ignored, and the sprite only takes the texture's
			// name; Unity cuts rect out of the texture and places pivot.
			return new Sprite { name = texture != null ? texture.name : "" };
		}
	}

	public sealed class AudioClip : Object
	{
		internal float m_Length;
		public float length { get { return m_Length; } }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}

		public override string ToString() { return text; }
	}

	public sealed class Mesh : Object
	{
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public sealed class GUISkin : Object
	{
	}

	// A downloaded bundle: its engine contents are not read, so it holds no assets.
	public sealed class AssetBundle : Object
	{
		internal AssetBundle(byte[] bytes) { }

		public Object LoadAsset(string name, Type type) { return null; }
		public Object[] LoadAllAssets() { return new Object[0]; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
