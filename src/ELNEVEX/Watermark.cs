/*
 * Draws one fixed line of text centered at the bottom of the screen with a one-pixel black
 * outline. drawGUI must be called from a GUI pass; it lays out the rectangles again whenever the
 * screen size differs from the cached one, then draws four offset black copies and a grey copy on
 * top.
 */
using UnityEngine;

namespace ELNEVEX {
    public class Watermark : MonoBehaviour {

        public GUIStyle style_website;
        private Rect watermarkRect = new Rect(0,0,300,17);
        private Rect bgRect1 = new Rect(0,0,0,0);
        private Rect bgRect2 = new Rect(0,0,0,0);
        private Rect bgRect3 = new Rect(0,0,0,0);
        private Rect bgRect4 = new Rect(0,0,0,0);
        private string text;
        public UniPatcher.VersionInfo versionInfoPrefab;

        void Start() {
            text = "Super Ultra Drunk Fighting Arcade Simulator QWOP Edition XXX Plus Beta (unstable)       NorthwindStudio.example";
        }

        /// <summary>
        /// Both start at 0, so the first drawGUI call computes the layout before anything is drawn.
        /// </summary>
        int lastW;
        int lastH;

        void _onScreenSizeChanged() {
            lastW = Screen.width;
            lastH = Screen.height;
            // Label
            watermarkRect.y = Screen.height - watermarkRect.height;
            watermarkRect.x = (Screen.width - watermarkRect.width) / 2.0f;
            // Shadows
            bgRect1 = watermarkRect;
            bgRect1.x++;
            bgRect1.y++;
            bgRect2 = watermarkRect;
            bgRect2.x--;
            bgRect2.y++;
            bgRect3 = watermarkRect;
            bgRect3.x++;
            bgRect3.y--;
            bgRect4 = watermarkRect;
            bgRect4.x--;
            bgRect4.y--;
        }

        public void drawGUI() {
            if( Screen.width != lastW || Screen.height != lastH ) _onScreenSizeChanged();
            // Shadows
            GUI.color = Color.black;
            GUI.Label(bgRect1, text, style_website);
            GUI.Label(bgRect2, text, style_website);
            GUI.Label(bgRect3, text, style_website);
            GUI.Label(bgRect4, text, style_website);
            // Main
            GUI.color = Color.grey;
            GUI.Label(watermarkRect, text, style_website);
            // GUI.color is reset so GUI drawing done after this call is not tinted grey.
            GUI.color = Color.white;
        }
	}
}
