/*
 * Draws a layered intro picture over a black screen: layer0 is always fully opaque, then layers 1
 * to 8 are tinted by the alpha fields, which this class only reads and never changes.
 * ExecuteInEditMode lets OnGUI draw in the editor as well. onAnimStart plays this object's
 * AudioSource and onAnimEnd calls useState("news").
 */
using UnityEngine;

namespace ELNEVEX {
	[ExecuteInEditMode]
	public class IntroState : MonoBehaviour {
		
		public GUISkin guiSkin;
		public Texture2D whiteTex;
		public Texture2D blackTex;

		public Texture2D layer0;
		public Texture2D layer1;
		public Texture2D layer2;
		public Texture2D layer3;
		public Texture2D layer4;
		public Texture2D layer5;
		public Texture2D layer6;
		public Texture2D layer7;
		public Texture2D layer8;

		public float alpha1;
		public float alpha2;
		public float alpha3;
		public float alpha4;
		public float alpha5;
		public float alpha6;
		public float alpha7;
		public float alpha8;

		
		/*	Status Interface 	***********************/
		void OnEnterState(string oldStateName) {
		}
		
		void OnExitState(string newStateName) {
		}

		void OnGUI() {
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), blackTex, ScaleMode.StretchToFill); 

			// The 100,100 origin is overwritten straight away by the centering below; only the
			// size set here matters.
			Rect anchor = new Rect(100, 100, layer0.width, layer0.height);

			Color white = new Color(1,1,1, 0);
			anchor.width = layer0.width;
			anchor.height = layer0.height;
			// Centers the texture: on a 1280x720 screen an 800x600 layer0 gets x = 240 and y = 60.
			// A texture larger than the screen gets negative coordinates and is cropped evenly on
			// both sides.
			anchor.x = (Screen.width-anchor.width) / 2;
			anchor.y =  (Screen.height-anchor.height) / 2;
			white.a = 1;
			
			GUI.color = white;
			GUI.DrawTexture(anchor, layer0, ScaleMode.StretchToFill, true); 

			// The rect is not resized after this, so layers 1 to 8 are all stretched to layer1's
			// size and centered the same way.
			anchor.width = layer1.width;
			anchor.height = layer1.height;
			anchor.x = (Screen.width-anchor.width) / 2;
			anchor.y =  (Screen.height-anchor.height) / 2;


			white.a = alpha1;
			GUI.color = white;
			GUI.DrawTexture(anchor, layer1, ScaleMode.StretchToFill, true); 

			white.a = alpha2;
			GUI.color = white;
			GUI.DrawTexture(anchor, layer2, ScaleMode.StretchToFill, true); 

			white.a = alpha3;
			GUI.color = white;
			GUI.DrawTexture(anchor, layer3, ScaleMode.StretchToFill, true); 

			white.a = alpha4;
			GUI.color = white;
			GUI.DrawTexture(anchor, layer4, ScaleMode.StretchToFill, true); 

			// layer6 is drawn before layer5, so layer5 ends up on top of it.
			white.a = alpha6;
			GUI.color = white;
			GUI.DrawTexture(anchor, layer6, ScaleMode.StretchToFill, true); 

			white.a = alpha5;
			GUI.color = white;
			GUI.DrawTexture(anchor, layer5, ScaleMode.StretchToFill, true); 

			white.a = alpha7;
			GUI.color = white;
			GUI.DrawTexture(anchor, layer7, ScaleMode.StretchToFill, true); 

			white.a = alpha8;
			GUI.color = white;
			GUI.DrawTexture(anchor, layer8, ScaleMode.StretchToFill, true); 
		}

		public void onAnimStart() {
			Debug.Log("On anim start");
			// The legacy audio property needs an AudioSource on this GameObject.
			audio.Play();
		}

		public void onAnimEnd() {
			Debug.Log("On anim end");
			// Goes through the static GameState.instance, since this class keeps no GameState
			// reference.
			GameState.instance.useState("news");
		}
	}

}
