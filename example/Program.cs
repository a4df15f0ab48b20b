// The start: builds the main scene, registers the level builder, then runs frames and hands on the
// player's commands, one a line, until standard input ends.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public static void Main() {
		Scenes.Boot();
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (command) {
			case "":
				break;
			case "wait":
				Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "click":
				int hash = arg.LastIndexOf(" #");
				if (hash < 0) Engine.Click(arg);
				else Engine.Click(arg.Substring(0, hash), int.Parse(arg.Substring(hash + 2)));
				Engine.Step();
				break;
			case "key":
				Engine.Press(Enum.Parse<KeyCode>(arg).ToString());
				break;
			case "press":
				Engine.Press(arg);
				break;
			case "hold":
				Engine.Hold(arg);
				break;
			case "release":
				Engine.Release(arg);
				break;
			case "screen":
				foreach (string drawn in Engine.Drawn) Console.WriteLine("  " + drawn);
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				break;
			}
		}
	}
}
