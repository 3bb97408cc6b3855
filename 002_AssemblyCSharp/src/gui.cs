using UnityEngine;

// The game lays every screen out on 960x640; each call is scaled to the screen and handed on to
// UnityEngine.GUI.
public static class gui {

	const float LayoutWidth = 960f;
	const float LayoutHeight = 640f;

	static GUIStyle labelStyle;

	// The Android back key arrives as Escape.
	public static bool isBackKeyPressed{
		get{
			return Input.GetKeyDown(KeyCode.Escape);
		}
	}

	public static Rect ScaleRect(Rect rect)
	{
		float scaleX = Screen.width / LayoutWidth;
		float scaleY = Screen.height / LayoutHeight;
		return new Rect(rect.x * scaleX, rect.y * scaleY, rect.width * scaleX, rect.height * scaleY);
	}

	static Rect ScaleRect(float x, float y, float w, float h)
	{
		return ScaleRect(new Rect(x, y, w, h));
	}

	public static void BeginGroup(float x, float y, float w, float h, string text)
	{
		GUI.BeginGroup(ScaleRect(x, y, w, h), text);
	}

	public static void EndGroup()
	{
		GUI.EndGroup();
	}

	public static void DrawTexture(float x, float y, float w, float h, IMAGE_TYPE tex)
	{
		GUI.DrawTexture(ScaleRect(x, y, w, h), Images.getTexture(tex));
	}

	public static void Label(float x, float y, float w, float h, string text, int fontSize, Color color)
	{
		if(labelStyle == null)
			labelStyle = new GUIStyle();
		labelStyle.fontSize = fontSize;
		labelStyle.normal.textColor = color;
		GUI.Label(ScaleRect(x, y, w, h), text, labelStyle);
	}

	public static bool Button(float x, float y, float w, float h, string text, GUIStyle style)
	{
		return GUI.Button(ScaleRect(x, y, w, h), text, style);
	}

	// A texture button: the active texture while selected, else the normal one.
	public static bool Button(float x, float y, float w, float h, IMAGE_TYPE normal, IMAGE_TYPE active, bool selected, GUIStyle style, string text)
	{
		return GUI.Button(ScaleRect(x, y, w, h), new GUIContent(text, Images.getTexture(selected ? active : normal)), style ?? GUIStyle.none);
	}

	// True while the pointer (touch or mouse) is down inside the rectangle.
	public static bool Contains(float x, float y, float w, float h)
	{
		if(!Input.GetMouseButton(0))
			return false;
		Vector3 pointer = Input.mousePosition;
		// GUI counts y from the top of the screen, the pointer from the bottom.
		return ScaleRect(x, y, w, h).Contains(new Vector2(pointer.x, Screen.height - pointer.y));
	}
}
