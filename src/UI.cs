/*
 * Static immediate-mode GUI wrappers that draw buttons, two-part toggles, progress bars and an
 * integer stepper with named skin styles; each click they detect plays the shared click sound
 * through AudioManager. They must be called during an OnGUI pass.
 */
using UnityEngine;

public class UI {
    /// <summary>
    /// One shared empty options array for the overloads without options, so no array is allocated
    /// per call.
    /// </summary>
    private static GUILayoutOption[] nullOpt = new GUILayoutOption[0];

    /// <summary>
    /// Each LayoutButton overload returns GUILayout.Button's result unchanged, which is true only
    /// on the frame of the click, and plays the click sound on that frame.
    /// </summary>
    public static bool LayoutButton(string text, string styleName) {
        bool b = GUILayout.Button(text, styleName, nullOpt);
        if( b ) {
            ELNEVEX.AudioManager.playClick();
        }
        return b;
    }
    public static bool LayoutButton(string text, GUIStyle style) {
        bool b = GUILayout.Button(text, style, nullOpt);
        if( b ) {
            ELNEVEX.AudioManager.playClick();
        }
        return b;
    }
    public static bool LayoutButton(GUIContent cnt, string styleName) {
        bool b = GUILayout.Button(cnt, styleName, nullOpt);
        if( b ) {
            ELNEVEX.AudioManager.playClick();
        }
        return b;
    }
    public static bool LayoutButton(Texture2D img, string styleName) {
        bool b = GUILayout.Button(img, styleName, nullOpt);
        if( b ) {
            ELNEVEX.AudioManager.playClick();
        }
        return b;
    }

    public static bool LayoutButton(string text, string styleName, GUILayoutOption option) {
        bool b = GUILayout.Button(text, styleName, option);
        if( b ) {
            ELNEVEX.AudioManager.playClick();
        }
        return b;
    }
    public static bool LayoutButton(GUIContent cnt, string styleName, GUILayoutOption option) {
        bool b = GUILayout.Button(cnt, styleName, option);
        if( b ) {
            ELNEVEX.AudioManager.playClick();
        }
        return b;
    }
    public static bool LayoutButton(string text, string styleName, GUILayoutOption[] options) {
        bool b = GUILayout.Button(text, styleName, options);
        if( b ) {
            ELNEVEX.AudioManager.playClick();
        }
        return b;
    }
    public static bool LayoutButton(string text, GUIStyle style, GUILayoutOption[] options) {
        bool b = GUILayout.Button(text, style, options);
        if( b ) {
            ELNEVEX.AudioManager.playClick();
        }
        return b;
    }
    /// <summary>
    /// The state square and the label are separate buttons and either one flips val. The return
    /// value tells whether val changed this frame, and the ON/OFF style shows val as it was before
    /// the click.
    /// </summary>
    public static bool LayoutToggle(ref bool val, GUIContent content) {
        bool clicked = false;
        GUILayout.BeginHorizontal();
        if( GUILayout.Button(string.Empty, val ? "Toggle ON" : "Toggle OFF") ) {
            val = !val;
            clicked = true;
            ELNEVEX.AudioManager.playClick();
        }
        if( GUILayout.Button(content, "Toggle text") ) {
            val = !val;
            clicked = true;
            ELNEVEX.AudioManager.playClick();
        }
        GUILayout.EndHorizontal();
        return clicked;
    }

    public static bool LayoutToggle(ref bool val, string text) {
        bool clicked = false;
        GUILayout.BeginHorizontal();
        if( GUILayout.Button(string.Empty, val ? "Toggle ON" : "Toggle OFF") ) {
            val = !val;
            clicked = true;
            ELNEVEX.AudioManager.playClick();
        }
        if( GUILayout.Button(text, "Toggle text") ) {
            val = !val;
            clicked = true;
            ELNEVEX.AudioManager.playClick();
        }
        GUILayout.EndHorizontal();
        return clicked;
    }

    public static void LayoutProgressbar(string textDescription, float val, float max, bool isPercent, bool noMax) {
        // Just 0-1
        float p = val / max;
        if( val == 0 ) p = 0.0f;
        // Draw
        GUILayout.BeginHorizontal();
        GUILayout.Label(textDescription, "progress label",GUILayout.Width(170));
        GUILayout.Label(string.Empty, "progress bg");
        // The fill is inset one pixel on each side of the background's laid-out rect and is at
        // least 5 pixels wide; a 202-wide background at 50% gives a 100-wide fill.
        Rect r = GUILayoutUtility.GetLastRect();
        float w = r.width;
        r.x++;
        r.width -= 2;
        r.width = Mathf.Max(5,r.width * p);
        GUI.Label(r, string.Empty, "progress fg");
        // The width is restored so the text label spans the whole bar rather than only the fill.
        r.width = w;
        // The percentage is truncated, so a p of 0.456 shows 45%; otherwise the bare value is
        // shown with noMax, or value/max without it.
        if( isPercent ) GUI.Label(r, string.Format("{0}%", (int)(p*100)), "progress text");
        else if( noMax ) GUI.Label(r, string.Format("{0}", (int)(val)), "progress text");
        else GUI.Label(r, string.Format("{0}/{1}", (int)val, (int)max), "progress text");
        GUILayout.EndHorizontal();
    }

    public static void Progressbar(Rect r, string textDescription, float val, float max, bool isPercent) {
        // Just 0-1
        float p = val / max;
        if( val == 0 ) p = 0.0f;
        // Draw
        GUI.Label(r, textDescription, "Mini label");
        // The same drawing as LayoutProgressbar at fixed offsets: the description uses the given
        // rect, and the bar is 100 wide and starts 140 pixels to its right.
        r.x += 140;
        r.width = 100;
        GUI.Label(r, string.Empty, "progress bg");
        float w = r.width;
        r.x++;
        r.width -= 2;
        r.width = Mathf.Max(5,r.width * p);
        GUI.Label(r, string.Empty, "progress fg");
        r.width = w;
        if( isPercent ) GUI.Label(r, string.Format("{0}%", (int)(p*100)), "progress text");
        else GUI.Label(r, string.Format("{0}/{1}", (int)val, (int)max), "progress text");
        }
    
    public static int LayoutIntSelector(string text, int val, int min, int max, string minText) {
        GUILayout.BeginHorizontal(GUILayout.MinWidth(270));
        GUILayout.Space(5.0f);
        GUILayout.Label(text, "Paragraph", GUILayout.Width(100));
        // Selector
        GUILayout.BeginHorizontal("IntSel bg");
        if( GUILayout.Button("<", "IntSel Dec") ) {
            val--;
            ELNEVEX.AudioManager.playClick();
        }
        // At min, minText is shown in place of the number.
        if( val == min ) GUILayout.Label(minText, "IntSel Text");
        else GUILayout.Label(val.ToString(), "IntSel Text");
        if( GUILayout.Button(">", "IntSel Inc") ) {
            val++;
            ELNEVEX.AudioManager.playClick();
        }
        GUILayout.EndHorizontal();
        GUILayout.EndHorizontal();
        // The value is clamped after drawing, so pressing '<' at min returns min; callers must
        // store the returned value because val is passed by value.
        val = Mathf.Clamp(val,min,max);
        return val;
    }
}
