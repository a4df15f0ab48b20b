/*
 * A screen state switched on and off by GameState. Each GUI pass fills the screen black, centers a
 * 960 x 640 backdrop, and places one button 100 pixels above the backdrop's bottom edge that
 * switches to the "news" state. The enter and exit handlers are empty receivers for GameState's
 * messages.
 */
using UnityEngine;

namespace ELNEVEX{
	public class ControlsState : MonoBehaviour {
		
		public GUISkin guiSkin;
		public GameState gameState;
		public Texture2D blackTex, background;
		
		
		void OnEnterState(string oldStateName){
		}
		void OnExitState(string newStateName){
		}
		void OnGUI () {
			Rect blackRect = new Rect(0,0,Screen.width, Screen.height);
			GUI.DrawTexture(blackRect, blackTex);
			
			
			
			Rect backRect = new Rect(0,0,Config.minScreenWidth, Config.minScreenHeight);
			backRect.x = (Screen.width - backRect.width)/2;
			backRect.y = (Screen.height - backRect.height)/2;
			GUI.DrawTexture(backRect, background);
			
			GUI.skin = guiSkin;
			Rect btn0Rect = new Rect(0,backRect.y + Config.minScreenHeight - 100,320,60);
			btn0Rect.x = (Screen.width - btn0Rect.width)/2;
			if (GUI.Button(btn0Rect, "Tap your nose here to move back", "LevelBtn")){
				gameState.useState("news");
			}
			
			// This layout area holds only spacing.
			GUILayout.BeginArea(backRect);
			GUILayout.BeginHorizontal(GUILayout.Width(Config.minScreenWidth), GUILayout.Height(Config.minScreenHeight));
			GUILayout.Space(20);
				
			GUILayout.Space(20);
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}
}
