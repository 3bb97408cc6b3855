// Stand-in for the Unity engine (UnityEngine), written for this project: renderers, materials, textures,
// animations and the other assets. Nothing is drawn; the values are kept.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool _enabled = true;
		internal Material shared = new Material();
		internal Material instance;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		// No camera draws here: a renderer counts as seen while it is enabled on an active object.
		public bool isVisible { get { return _enabled && go != null && go.activeInHierarchy; } }

		// This renderer's own copy of its material, made on first use.
		public Material material
		{
			get
			{
				if (instance == null) instance = new Material(shared);
				return instance;
			}
			set { instance = value; }
		}
	}

	public class Camera : Behaviour
	{
		// The camera of the object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g != null ? g.GetComponent<Camera>() : null;
			}
		}

		// A perspective camera with Unity's default 60° vertical field of view over the whole screen, looking
		// along its local z axis, turned as Unity turns it by its Euler angles: about z, then x, then y.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(Math.PI / 6);
			Vector3 d = new Vector3((2f * position.x / Screen.width - 1f) * tan * Screen.width / Screen.height, (2f * position.y / Screen.height - 1f) * tan, 1f);
			Vector3 e = transform.eulerAngles * (float)(Math.PI / 180);
			float sx = (float)Math.Sin(e.x), cx = (float)Math.Cos(e.x), sy = (float)Math.Sin(e.y), cy = (float)Math.Cos(e.y), sz = (float)Math.Sin(e.z), cz = (float)Math.Cos(e.z);
			d = new Vector3(d.x * cz - d.y * sz, d.x * sz + d.y * cz, d.z);
			d = new Vector3(d.x, d.y * cx - d.z * sx, d.y * sx + d.z * cx);
			d = new Vector3(d.x * cy + d.z * sy, d.y, d.z * cy - d.x * sy);
			return new Ray { origin = transform.position, direction = d * (1f / Vector3.Distance(d, Vector3.zero)) };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		internal Material() { color = Color.white; }

		internal Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Texture mainTexture { get; set; }

		public Color color { get; set; }

		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }

		public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
	}

	public class Texture : Object
	{
		internal int w, h;

		public int width { get { return w; } }

		public int height { get { return h; } }
	}

	public enum TextureFormat { DXT5 = 12 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { w = width; h = height; }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// A texture of the image file's bytes; its size comes from the PNG or JPEG header (0 x 0 for
		// anything else). The pixels are not decoded.
		internal static Texture2D FromImage(byte[] bytes)
		{
			int width, height;
			ImageSize(bytes ?? new byte[0], out width, out height);
			return new Texture2D(width, height);
		}

		static int BigEndian(byte[] b, int at, int length)
		{
			int v = 0;
			for (int i = 0; i < length; i++) v = (v << 8) | b[at + i];
			return v;
		}

		static bool ImageSize(byte[] b, out int width, out int height)
		{
			width = height = 0;
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				width = BigEndian(b, 16, 4);
				height = BigEndian(b, 20, 4);
				return true;
			}
			if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return false;
			int i = 2;
			while (i + 9 < b.Length)
			{
				if (b[i] != 0xFF) { i++; continue; }
				int marker = b[i + 1];
				if (marker == 0xFF) { i++; continue; }
				if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD8)) { i += 2; continue; }
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					height = BigEndian(b, i + 5, 2);
					width = BigEndian(b, i + 7, 2);
					return true;
				}
				i += 2 + BigEndian(b, i + 2, 2);
			}
			return false;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;

		internal TextAsset(byte[] bytes) { _bytes = bytes; }

		public string text { get { return Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); } }
	}

	public class AnimationClip : Object { }

	public class AnimationState
	{
		internal AnimationState() { speed = 1f; }

		public float speed { get; set; }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		// There are no clips to play here.
		public bool Play() { return false; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}
}
