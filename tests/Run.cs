using System;
using System.IO;
using System.Net;
using System.Net.Http;
using ELNEVEX;
using UnityEngine;

/// <summary>
/// Starts the game as the example does; downloads go to a closed port on this machine unless a test
/// points them elsewhere.
/// </summary>
static class Run {
	public static GameState Boot(string proxy = "http://127.0.0.1:9") {
		HttpClient.DefaultProxy = new WebProxy(proxy);
		Engine.Reset();
		return Scenes.Boot();
	}

	public static GameState ToNews() {
		GameState gameState = Boot();
		Engine.Run(6.1f);
		return gameState;
	}

	/// <summary>
	/// Picks a level on the news page, by the nth button of that name, and runs its first frame.
	/// </summary>
	public static Level PickLevel(string button, int nth = 1) {
		ToNews();
		Click(button, nth);
		Engine.Step();
		return Scenes.level;
	}

	public static AudioClip LastSound() { return AudioManager.instance.audio.lastOneShot; }

	public static void Click(string name, int nth = 1) {
		Engine.Click(name, nth);
		Engine.Step();
	}

	public static void Press(string name) {
		Engine.Press(name);
		Engine.Step();
	}

	public static bool Drew(string start) { return Engine.Drawn.Exists(line => line.StartsWith(start)); }

	public static string Output(Action action) {
		StringWriter output = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(output);
		try { action(); } finally { Console.SetOut(stdout); }
		return output.ToString();
	}
}

/// <summary>
/// Draws what a test gives it in the engine's GUI pass.
/// </summary>
public class GuiProbe : MonoBehaviour {
	public Action draw;
	void OnGUI() { draw(); }
}
