// Engine stand-in (not Unity): assets and rendering state - Resources, PlayerPrefs, textures, materials, renderers, text meshes, camera.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static string folder;

		// A host-registered prefab, else <folder>/<path>.png as a blank texture of the PNG's size, else <path>.txt.
		public static Object Load(string path)
		{
			GameObject prefab;
			if (Runtime.prefabs.TryGetValue(path, out prefab))
			{
				return prefab;
			}
			Object asset;
			if (cache.TryGetValue(path, out asset) || folder == null)
			{
				return asset;
			}
			string file = Path.Combine(folder, path);
			int w, h;
			if (File.Exists(file + ".png") && Texture2D.ReadPng(File.ReadAllBytes(file + ".png"), out w, out h))
			{
				asset = new Texture2D(w, h) { name = path };
			}
			else if (File.Exists(file + ".txt"))
			{
				asset = new TextAsset(File.ReadAllText(file + ".txt")) { name = path };
			}
			if (asset != null)
			{
				cache[path] = asset;
			}
			return asset;
		}

		/// <summary>
		/// Does nothing here, whereas Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		/// <summary>
		/// Frees nothing and hands back an operation that is already done.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

		// The "resources" setting, else the first src/Resources above the working or program folder.
		internal static string Find(string setting)
		{
			if (!string.IsNullOrEmpty(setting))
			{
				return setting;
			}
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string candidate = Path.Combine(d.FullName, "src", "Resources");
					if (Directory.Exists(candidate))
					{
						return candidate;
					}
				}
			}
			return null;
		}
	}

	// Kept in a file of "key<TAB>type<TAB>value" lines (type i, f or s), read by Host.Configure, written by Save.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3)
				{
					continue;
				}
				string v = Unescape(p[2]);
				values[Unescape(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}

		public static void Save()
		{
			if (string.IsNullOrEmpty(file))
			{
				return;
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(file));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(file, values.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv =>
				Escape(kv.Key) + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				b.Append(c);
			}
			return b.ToString();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value ?? string.Empty;
	}

	public class Texture : Object
	{
		internal int w, h;

		public virtual int width
		{
			get { return w; }
			set { w = value; }
		}

		public virtual int height
		{
			get { return h; }
			set { h = value; }
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
		}

		// Width and height from the IHDR header that follows the 8-byte PNG signature.
		internal static bool ReadPng(byte[] b, out int width, out int height)
		{
			width = height = 0;
			if (b == null || b.Length < 24 || b[0] != 0x89 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G')
			{
				return false;
			}
			width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
			height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
			return true;
		}
	}

	public class Sprite : Object
	{
		/// <summary>
		/// Rect and pivot are ignored and no texture is kept, only a name copied from it, while
		/// Unity's sprite keeps all three.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = ReferenceEquals(texture, null) ? string.Empty : texture.name };
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; } = string.Empty;
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public Color color = Color.white;

		public Material()
		{
		}

		public Material(Material source)
		{
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			color = source.color;
			name = source.name;
		}

		// Only the main texture ("_MainTex") is kept.
		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			mainTextureOffset = offset;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			mainTextureScale = scale;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared, own;

		// The first read gives this renderer its own copy of the shared material, as Unity does.
		public Material material
		{
			get
			{
				if (ReferenceEquals(own, null))
				{
					own = ReferenceEquals(shared, null) ? new Material() : new Material(shared) { name = shared.name + " (Instance)" };
					shared = own;
				}
				return own;
			}
			set
			{
				shared = value;
				own = null;
			}
		}

		internal override void Cloned(Func<object, object> remap)
		{
			own = null;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Font font;
	}

	// Orthographic view along +z from the camera's position; Camera.main is the first one tagged "MainCamera".
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		public static Camera main => Runtime.Live(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.on && c.go.tag == "MainCamera");
		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>
		/// Orthographic mapping is used even when orthographic is false, and the camera's rotation
		/// is ignored, unlike Unity. Example: p = (1, 0.5, 10), camera at the origin, size 5,
		/// 1080x1920 screen (aspect 0.5625) gives x = 1 * 5 * 0.5625 = 2.8125, y = 0, z = 10.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x * 2f - 1f) * orthographicSize * aspect, c.y + (p.y * 2f - 1f) * orthographicSize, c.z + p.z);
		}
	}
}
