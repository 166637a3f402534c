// The example host: does the engine's part for the scripts on the UnityEngine stand-in. It builds
// the placeholder level, feeds input read from standard input and steps frames of 1/60 s.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Console = System.Console;

public static class Program {
	static int frames;

	public static void Main() {
		UnityEngine.Random.InitState(1);
		Level.Build();
		Step(1);
		string line;
		while((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
			float value = 0;
			bool number = words.Length > 1 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			if(words.Length == 2 && words[0] == "press") {
				Input.Press(words[1]);
			} else if(words.Length == 3 && words[0] == "axis" && number) {
				Input.SetAxis(words[1], value);
			} else if(words.Length == 2 && words[0] == "wait" && number) {
				Step((int)System.Math.Round(value * 60));
			} else if(words.Length > 0) {
				Console.WriteLine("Cannot read, skipped: " + line);
			}
		}
	}

	// Steps the frames, then prints what a player would see.
	static void Step(int count) {
		for(int i = 0; i < count; i++) {
			Scene.Frame(1 / 60f);
			frames++;
		}
		string seen = "[" + (frames / 60f).ToString("F2", CultureInfo.InvariantCulture) + "s] "
			+ string.Join(" | ", Object.FindObjectsOfType<Text>().Select(t => t.text));
		Player player = Object.FindObjectOfType<Player>();
		if(player != null) {
			seen += " | player " + player.transform.position;
		}
		Console.WriteLine(seen + " | camera " + Object.FindObjectOfType<Camera>().transform.position);
	}
}
