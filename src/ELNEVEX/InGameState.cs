/*
 * Runs during play: each OnGUI applies guiSkin and draws the watermark, and Escape loads the
 * "_empty" scene and then calls useState("news") on the assigned GameState.
 */
using UnityEngine;
namespace ELNEVEX {
	public class InGameState : MonoBehaviour {
		public GUISkin guiSkin;
		public GameState _gameState;
		
		public Watermark _watermark;
		public Texture2D allWhiteTex;

		void OnEnable() {
		}
		
		void OnDisable() {
			// Halts any coroutines running on this component once it is disabled.
			StopAllCoroutines();
		}
		
		void OnEnterState(string oldStateName) {
		}
		
		void OnExitState(string newStateName) {
		}
		
		
		void Update() {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				Application.LoadLevel("_empty");
				_gameState.useState("news");
			}
		}
		
		
		void OnGUI() {
			GUI.skin = guiSkin;
			
			_watermark.drawGUI();
		}
	}
}
