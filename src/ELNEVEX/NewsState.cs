/*
 * Main menu screen: entering it starts the menu music one frame later, and each OnGUI draws a
 * black backdrop, a background centered at the Config minimum screen size and, inside that area, a
 * column of level buttons beside a column holding controls and soundtrack buttons above an
 * optional news highlight, plus two logo buttons. Every level button loads a fixed scene and then
 * calls useState("InGame"); the highlight reads its title, image, text and link from
 * GameState.instance.newsData.
 */
using UnityEngine;
using System.Collections;

namespace ELNEVEX {
	public class NewsState : MonoBehaviour {
		public GUISkin guiSkin;
		public Texture2D characters;
		public GameState gameState;
		public Texture2D blackTex;

		public AudioClip mainMenuMusic;
		public Texture2D	background;
		public Texture2D logo_sub;
		public Texture2D logo_alderix;


		/*	Raise Events 	***********************/
		IEnumerator OnEnterState(string oldStateName) {
			// Waits one frame before the call; MusicManager.instance is used with no null check,
			// so a MusicManager must be enabled by then.
			yield return null;
			MusicManager.instance.PlayMusic(mainMenuMusic);
		}
		
		void OnExitState(string newStateName) {
		}
		
		
		
		/*	Private 	***********************/
		Vector2 newsScroll = Vector2.zero;

		void OnGUI () {
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), blackTex, ScaleMode.StretchToFill); 


			// Show background
			Rect anchor = new Rect(0, 0, Config.minScreenWidth, Config.minScreenHeight);
			// Centers the fixed-size area; on a screen smaller than Config.minScreenWidth or
			// minScreenHeight the offset goes negative and the background is cropped evenly on
			// each side.
			anchor.x = (Screen.width-anchor.width) / 2;
			anchor.y =  (Screen.height-anchor.height) / 2;

			GUI.DrawTexture(anchor, background);

			// Show IU
			GUI.skin = guiSkin;
			// Begin and End calls must pair up exactly: this Area with 281, the Horizontal with
			// 278, the Vertical at 253 with 272, while _drawButtons and _drawNewsHilight close
			// whatever they open.
			GUILayout.BeginArea(anchor);
			GUILayoutOption[] options = new GUILayoutOption[] { GUILayout.Width(Config.minScreenWidth), GUILayout.Height(Config.minScreenHeight) };
			GUILayout.BeginHorizontal(options);
			GUILayout.Space(20);

			_drawButtons();

			GUILayout.Space(10);
			
			GUILayout.BeginVertical(GUILayout.Width(250));


			// The button has no text, so its look comes entirely from the skin's named style.
			if(GUILayout.Button(string.Empty, "ControlsBtn")) {
				GameState.instance.useState("controls");
				
			}



			if(GUILayout.Button(string.Empty, "SoundTrackBtn")) {
				// Opens a fixed download address in the system browser.
				Application.OpenURL("http://www.studio-a.example/downloads/soundtrack.zip");
			}

			GUILayout.FlexibleSpace();

			_drawNewsHilight();


			GUILayout.EndVertical();
			GUILayout.Space(10);
			GUILayout.FlexibleSpace();
			GUILayout.Space(20);


			GUILayout.EndHorizontal();


			GUILayout.EndArea();

			// Drawn with absolute GUI calls after the layout area is closed, at fixed offsets from
			// anchor so they follow the centered background; each texture's own size sets its
			// button size.
			if(GUI.Button(new Rect(anchor.x+680, anchor.y+350, logo_sub.width, logo_sub.height), logo_sub, "Logo")) {
				Application.OpenURL("http://www.studio-b.example");
			}
			if(GUI.Button(new Rect(anchor.x+820, anchor.y+350, logo_alderix.width, logo_alderix.height), logo_alderix, "Logo")) {
				Application.OpenURL("http://www.studio-a.example");
			}
		}

		/// <summary>
		/// Builds the 300-pixel-wide left column: eight single-player entries, then five
		/// local-multiplayer ones. Each branch loads its scene by name and calls useState("InGame")
		/// in the same frame, so these names must match scenes in the build settings.
		/// </summary>
		void _drawButtons() {
			GUILayout.BeginVertical(GUILayout.Width(300));


			GUILayout.Space(10);

			GUILayout.Label("Single player", "Header");
			if(UI.LayoutButton("Ready, Fight!", "LevelBtn")) {
				Application.LoadLevel("Level_Ring_02_night_1P");
				GameState.instance.useState("InGame");
			}

			if(UI.LayoutButton("Disco Party", "LevelBtn")) {
				Application.LoadLevel("Level_Disco Party");
				GameState.instance.useState("InGame");
			}

			if(UI.LayoutButton("Sexy Night", "LevelBtn")) {
				Application.LoadLevel("Level_Sexy Night_1P");
				GameState.instance.useState("InGame");
			}

			if(UI.LayoutButton("WASD", "LevelBtn")) {
				Application.LoadLevel("Level_Sports_RUN_1P");
				GameState.instance.useState("InGame");
			}

			if(UI.LayoutButton("Fight! with SUN", "LevelBtn")) {
				Application.LoadLevel("Level_Ring_02_day");
				GameState.instance.useState("InGame");
			}

			if(UI.LayoutButton("B O U N C E", "LevelBtn")) {
				Application.LoadLevel("Level_Sports_JUMP_1P");
				GameState.instance.useState("InGame");
			}

			if(UI.LayoutButton("Juuuuummp!!!", "LevelBtn")) {
				Application.LoadLevel("Level_Sports_Hell Jump 1P");
				GameState.instance.useState("InGame");
			}

			if(UI.LayoutButton("Wrecking Balls", "LevelBtn")) {
				Application.LoadLevel("Level_Disco Wrecking Balls");
				GameState.instance.useState("InGame");
			}


			GUILayout.Space(20);
			GUILayout.Label("Local multiplayer", "Header");

			if(UI.LayoutButton("Sexy Night", "LevelBtn")) {
				Application.LoadLevel("Level_Sexy Night_2P");
				GameState.instance.useState("InGame");
			}

			if(UI.LayoutButton("Fight!", "LevelBtn")) {
				Application.LoadLevel("Level_Ring_02_night_2P");
				GameState.instance.useState("InGame");
			}

			if(UI.LayoutButton("WASD", "LevelBtn")) {
				Application.LoadLevel("Level_Sports_RUN_2P");
				GameState.instance.useState("InGame");
			}

			if(UI.LayoutButton("B O U N C E", "LevelBtn")) {
				Application.LoadLevel("Level_Sports_JUMP_2P");
				GameState.instance.useState("InGame");
			}

			if(UI.LayoutButton("Juuuuummp!!!", "LevelBtn")) {
				Application.LoadLevel("Level_Sports_Hell Jump 2P");
				GameState.instance.useState("InGame");
			}






			// Takes up the leftover height so the buttons stay packed at the top.
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
		}

		/// <summary>
		/// Draws nothing when newsHilightTitle is empty; otherwise a title, an optional clickable
		/// image that opens newsHilightURL, and the highlight text.
		/// </summary>
		void _drawNewsHilight() {
			GameState currGameState = GameState.instance;
			if(currGameState.newsData.newsHilightTitle == string.Empty)
				return;

			GUILayout.BeginVertical();
			GUILayout.Label(currGameState.newsData.newsHilightTitle, "Header small");
			GUILayout.BeginVertical();

			// Without an image the block shows only the title and text, and no link can be opened.
			if(currGameState.newsData.newsHilightImg != null) {
				if(UI.LayoutButton(currGameState.newsData.newsHilightImg, "newsImg")) {
					GA.API.Design.NewEvent("Player:OpenNewsHilight");
					Application.OpenURL(currGameState.newsData.newsHilightURL);
				}
			}

			GUILayout.Space(5);
			GUILayout.Label(currGameState.newsData.newsHilightText, "Paragraph");

			GUILayout.Space(10);

			GUILayout.EndVertical();
			GUILayout.EndVertical();

		}
	}
}
