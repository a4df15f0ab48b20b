/*
 * Keeps one instance that survives scene loads and switches between four screen states, each on
 * its own GameObject. The old state's object gets OnExitState and is deactivated; the new one is
 * activated and gets OnEnterState with the old name. Awake starts on "intro" and logs the platform
 * and app type through GA. Start downloads the news feed XML, fills newsData from it, then loads
 * the highlight image.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

namespace ELNEVEX{
	
	[System.Serializable]
	public class NewsData{
		public Texture2D newsHilightImg;
		public string newsHilightTitle = "";
		public string newsHilightText = "";
		public string newsHilightImgURL = "";
		public string newsHilightURL = "";
	}
	
	public class GameState : MonoBehaviour {
		public MonoBehaviour currentState;
	
		public IntroState state_intro;
		public NewsState state_news;
		public InGameState state_inGame;
		public ControlsState state_controls;
		
		
		public Texture2D whiteTex;
		public NewsData newsData;
		
		
		
		
		public static GameState instance = null;
		void Awake () {
			DontDestroyOnLoad ( this );
			instance = this;
        	useState("intro");
			
			if (Application.platform == RuntimePlatform.LinuxPlayer ){
				GA.API.Design.NewEvent("Platform: linux");
			}
			else if ( Application.platform == RuntimePlatform.OSXWebPlayer ||
					  Application.platform == RuntimePlatform.OSXPlayer )
			{
				GA.API.Design.NewEvent("Platform: osx");
			}
			else if ( Application.platform == RuntimePlatform.WindowsWebPlayer ||
					  Application.platform == RuntimePlatform.WindowsPlayer)
			{
				GA.API.Design.NewEvent("Platform: win");
			}
			GA.API.Design.NewEvent("AppType:"+(Application.isWebPlayer ? "WebPlayer" : "StandAlone"));
		}
		
		/// <summary>
		/// Names must match exactly, case included ("InGame" but "news"). An unknown name, or the
		/// current one, leaves currentState unchanged, so that same state is exited, deactivated,
		/// reactivated and entered again.
		/// </summary>
		public void useState(string stateName){
			Debug.LogWarning("== Using state: "+stateName);
			MonoBehaviour prevState = currentState;
			
			if(stateName == "news")			currentState = state_news;
			else if(stateName == "InGame")	currentState = state_inGame;
			else if(stateName == "intro") 	currentState = state_intro;
			else if(stateName == "controls") 	currentState = state_controls;
			else							{Debug.LogError("Unknown state: "+stateName);}
			
			//disable the last state
			if (prevState != null) {
				if (!prevState.enabled)	{Debug.LogError("state is not enabled: "+prevState.name);}
				prevState.gameObject.SendMessage("OnExitState", stateName, SendMessageOptions.DontRequireReceiver);
				prevState.gameObject.SetActive(false);
			}
			if (currentState != null) {
				currentState.gameObject.SetActive(true);
				string prevName = "";
				if (prevState != null){
					prevName = prevState.name;
				}
				currentState.gameObject.SendMessage("OnEnterState", prevName, SendMessageOptions.DontRequireReceiver);
			}
		}
		private void OnEnable(){
	       	instance = this;
			
			QualitySettings.vSyncCount = 1;
		}
		
		//fetch news
		void Start(){
			StartCoroutine(newsHandler());
		}
		
		
		
		IEnumerator newsHandler(){
			float loadTime = Time.realtimeSinceStartup;
			WWW www = new WWW(Config.URL_news);
			yield return www;
			
			float loadElapsed = Time.realtimeSinceStartup - loadTime;
			Debug.Log("Downloaded news in " + loadElapsed);
			if(www.error != null) {
					Debug.LogError("Err: "+www.error);
			}else{
				var doc = new XmlDocument();
				// With no resolver, external entities in the feed are not fetched. The feed is
				// expected to have title, imgURL, desc and linkURL under /i/highlight.
				doc.XmlResolver = null;
				doc.LoadXml( www.text );
				newsData.newsHilightTitle = doc.SelectSingleNode("/i/highlight/title").InnerText;
				newsData.newsHilightImgURL = doc.SelectSingleNode("/i/highlight/imgURL").InnerText;
				newsData.newsHilightText = doc.SelectSingleNode("/i/highlight/desc").InnerText;
				newsData.newsHilightURL = doc.SelectSingleNode("/i/highlight/linkURL").InnerText;
				if (newsData.newsHilightImgURL != ""){
					Debug.Log(newsData.newsHilightImgURL);
					WWW www2 = new WWW(newsData.newsHilightImgURL);
					yield return www2;
					
					newsData.newsHilightImg = www2.texture;
					
					// The image is fetched, fetched again after a one-second wait, and the second
					// texture replaces the first.
					yield return new WaitForSeconds(1);
					www2 = new WWW(newsData.newsHilightImgURL);
					
					yield return www2;
					newsData.newsHilightImg = www2.texture;
				}
				
			}
		}
	}
}
