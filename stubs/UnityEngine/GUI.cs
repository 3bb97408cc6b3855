// Stand-in for the Unity engine (UnityEngine), written for this project: the immediate-mode GUI draws nothing
// (there is no renderer); input is the one pointer (a touch, or the left mouse button) that the host sets
// with Engine.Pointer, and a button is tapped in the frame after the press is released inside it.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class GUI
	{
		public static Matrix4x4 matrix { get; set; }

		public static void BeginGroup(Rect position, string text) { }

		public static void EndGroup() { }

		public static void DrawTexture(Rect position, Texture image) { }

		public static void Label(Rect position, string text, GUIStyle style) { }

		public static bool Button(Rect position, string text, GUIStyle style) { return Tapped(position); }

		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Tapped(position); }

		// GUI counts y from the top of the screen, the pointer from the bottom.
		static bool Tapped(Rect position)
		{
			return Input.releasedFrame == Engine.frameCount && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}

	public class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public sealed class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public sealed class GUIStyle
	{
		static readonly GUIStyle noStyle = new GUIStyle();

		public GUIStyle() { normal = new GUIStyleState(); }

		public static GUIStyle none { get { return noStyle; } }

		public int fontSize { get; set; }

		public GUIStyleState normal { get; set; }
	}

	public class GUIContent
	{
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }

		public string text { get; set; }

		public Texture image { get; set; }
	}

	public static class Screen
	{
		public static int width { get { return 960; } }

		public static int height { get { return 640; } }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		internal static bool pressed;
		internal static int releasedFrame = -1;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButton(int button) { return pressed; }

		public static bool GetKeyDown(KeyCode key) { return false; }
	}
}
