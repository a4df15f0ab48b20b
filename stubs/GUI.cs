// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUILayoutUtility, GUISkin, GUIStyle, GUIContent)
// and the attributes the scripts carry. Nothing is drawn: each call adds one line to the frame's list,
// and a button reports the pending click that names its text, its image or its style (the first such
// button of the frame, or the nth where the click gives a count).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUISkin : Object { }

	public class GUIStyle {
		public string name = "";
		/// <summary>
		/// A string here just makes a new style carrying that name; Unity instead looks the name up
		/// in the current GUI.skin and uses the style found there.
		/// </summary>
		public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
	}

	public class GUIContent {
		public string text = "";
		public GUIContent(string text) { this.text = text; }
	}

	public sealed class GUILayoutOption {
		internal string kind;
		internal float value;
	}

	public static class GUI {
		internal static List<string> frame = new List<string>();
		public static GUISkin skin;
		public static Color color = Color.white;

		internal static bool Add(string call, string content, GUIStyle style, Rect? rect) {
			string line = call;
			if (!string.IsNullOrEmpty(content)) line += " \"" + content + "\"";
			if (style != null) line += " " + style.name;
			if (rect != null) line += " " + rect.Value;
			if (color != Color.white) line += " " + color;
			frame.Add(line);
			string click = Engine.pendingClick;
			if (!call.EndsWith("Button") || click == null || (click != content && click != style?.name)) return false;
			if (--Engine.pendingClickCount > 0) return false;
			Engine.pendingClick = null;
			Console.WriteLine("[click] " + click);
			return true;
		}

		public static void DrawTexture(Rect position, Texture image) { Add("DrawTexture", image?.name, null, position); }
		/// <summary>
		/// scaleMode is ignored in this stub, so every texture is logged the same way; Unity uses
		/// it to fit the image into the rect.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		/// <summary>
		/// alphaBlend and scaleMode are both ignored here, unlike Unity, which applies them when
		/// drawing.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Add("Button", text, style, position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Add("Button", image?.name, style, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("Label", text, style, position); }
	}

	/// <summary>
	/// There is no layout pass: an element is as wide as its Width option, else 100 px, and 20 px high.
	/// </summary>
	public static class GUILayout {
		internal static Rect last;

		static bool Element(string call, string content, GUIStyle style, GUILayoutOption[] options) {
			last = new Rect(0, 0, 100, 20);
			foreach (GUILayoutOption o in options) {
				// Only Width is read; Height and MinWidth options have no effect here, whereas
				// Unity's layout honours them.
				if (o.kind == "Width") last.width = o.value;
			}
			return GUI.Add(call, content, style, null);
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Element("LayoutButton", text, style, options); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
			return Element("LayoutButton", content.text, style, options);
		}
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Element("LayoutButton", image?.name, style, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Element("LayoutLabel", text, style, options); }

		public static void BeginArea(Rect screenRect) { GUI.Add("BeginArea", "", null, screenRect); }
		public static void EndArea() { GUI.Add("EndArea", "", null, null); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { GUI.Add("BeginHorizontal", "", null, null); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GUI.Add("BeginHorizontal", "", style, null); }
		public static void EndHorizontal() { GUI.Add("EndHorizontal", "", null, null); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUI.Add("BeginVertical", "", null, null); }
		public static void EndVertical() { GUI.Add("EndVertical", "", null, null); }
		public static void Space(float pixels) { GUI.Add("Space", pixels.ToString(), null, null); }
		public static void FlexibleSpace() { GUI.Add("FlexibleSpace", "", null, null); }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption { kind = "Width", value = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { kind = "Height", value = height }; }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption { kind = "MinWidth", value = minWidth }; }
	}

	public static class GUILayoutUtility {
		public static Rect GetLastRect() { return GUILayout.last; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}

	public class ExecuteInEditMode : Attribute { }

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}

	public class NotRenamedAttribute : Attribute { }

	public class NotConvertedAttribute : Attribute { }
}
