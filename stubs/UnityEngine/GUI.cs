// Stand-in for the Unity engine: immediate-mode GUI that records every call of an OnGUI pass
// and answers the clicks and typing that the host delivers.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GuiRecord
	{
		public string kind;
		public string text;
		public string style;
		public Rect rect;

		public override string ToString()
		{
			return kind + (style != null ? "[" + style + "]" : string.Empty) + " '" + text + "' " + rect;
		}
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;

		internal static readonly List<GuiRecord> records = new List<GuiRecord>();
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static string nextControlName;
		internal static string focusedName;
		internal static Rect? focusedRect;

		// A click waiting for the next pass: by label, or at a screen point.
		internal static string clickLabel;
		internal static Vector2? clickPoint;
		internal static int clickButton;
		// Text waiting for the next pass, for a named control or (target null) the focused one.
		internal static string typedText;
		internal static string typedTarget;

		internal static Vector2 Offset { get { return offsets.Count == 0 ? Vector2.zero : offsets.Peek(); } }

		internal static void Reset()
		{
			records.Clear();
			offsets.Clear();
			nextControlName = null;
			focusedName = null;
			focusedRect = null;
			clickLabel = null;
			clickPoint = null;
			typedText = null;
			typedTarget = null;
			skin = null;
			color = Color.white;
		}

		internal static void BeginPass()
		{
			records.Clear();
			offsets.Clear();
			nextControlName = null;
			Event.current.key = KeyCode.None;
			foreach (KeyCode k in Input.down) { Event.current.key = k; break; }
			Event.current.pressedButton = clickButton;
		}

		internal static void EndPass()
		{
			clickLabel = null;
			clickPoint = null;
			typedText = null;
			typedTarget = null;
		}

		static Rect ToScreen(Rect r)
		{
			Vector2 o = Offset;
			return new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
		}

		static Rect Record(string kind, Rect position, string text, GUIStyle style)
		{
			GuiRecord rec = new GuiRecord();
			rec.kind = kind;
			rec.rect = ToScreen(position);
			rec.text = text ?? string.Empty;
			rec.style = style == null ? null : style.name;
			records.Add(rec);
			return rec.rect;
		}

		static bool TakeClickAt(Rect screen)
		{
			if (clickPoint == null || !screen.Contains(clickPoint.Value)) return false;
			clickPoint = null;
			return true;
		}

		public static void Box(Rect position, string text) { Record("Box", position, text, null); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, style); }
		public static void Label(Rect position, string text) { Record("Label", position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style); }

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("Texture", position, image == null ? "none" : image.name, null);
		}

		public static bool Button(Rect position, string text) { return Button(position, text, null); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect screen = Record("Button", position, text, style);
			if (clickLabel != null && clickLabel == (text ?? string.Empty))
			{
				clickLabel = null;
				Input.guiMouse = new Vector2(screen.x + screen.width / 2, screen.y + screen.height / 2);
				return true;
			}
			return TakeClickAt(screen);
		}

		public static string TextField(Rect position, string text) { return TextField(position, text, int.MaxValue); }

		public static string TextField(Rect position, string text, int maxLength)
		{
			return Field("TextField", position, text, maxLength, false);
		}

		/// <summary>
		/// maskChar is ignored, and the recorded text is always masked with '*'. Unity draws the
		/// given character.
		/// </summary>
		public static string PasswordField(Rect position, string password, char maskChar)
		{
			return Field("PasswordField", position, password, int.MaxValue, true);
		}

		public static string TextArea(Rect position, string text)
		{
			return Field("TextArea", position, text, int.MaxValue, false);
		}

		static string Field(string kind, Rect position, string text, int maxLength, bool masked)
		{
			string controlName = nextControlName;
			nextControlName = null;
			text = text ?? string.Empty;
			Rect screen = ToScreen(position);
			if (TakeClickAt(screen))
			{
				focusedName = controlName;
				focusedRect = screen;
			}
			bool focused = controlName != null ? controlName == focusedName : focusedRect.HasValue && focusedRect.Value.Equals(screen);
			bool target = typedText != null && (typedTarget != null ? typedTarget == controlName : focused);
			if (target)
			{
				text = text + typedText;
				if (text.Length > maxLength) text = text.Substring(0, maxLength);
				typedText = null;
			}
			Record(kind, position, masked ? new string('*', text.Length) : text, null);
			return text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Rect screen = Record("Slider", position, string.Empty + value, null);
			if (clickPoint != null && screen.Contains(clickPoint.Value))
			{
				value = leftValue + (clickPoint.Value.x - screen.x) / screen.width * (rightValue - leftValue);
				clickPoint = null;
			}
			return value;
		}

		/// <summary>
		/// Unlike Unity, nothing is clipped or scrolled here. viewRect is ignored and the scroll
		/// position comes back unchanged; only the offset applied to controls inside is kept.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Vector2 o = Offset;
			offsets.Push(new Vector2(o.x + position.x - scrollPosition.x, o.y + position.y - scrollPosition.y));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			if (offsets.Count > 0) offsets.Pop();
		}

		public static void SetNextControlName(string name) { nextControlName = name; }

		public static void FocusControl(string name)
		{
			focusedName = name == string.Empty ? null : name;
			focusedRect = null;
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// The body is empty. Unity rotates the GUI matrix about the pivot, while here later GUI
		/// calls are recorded unrotated.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}
}
