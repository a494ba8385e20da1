// Starts the game: builds the scene, runs its first frame, then runs the commands read from standard input
// (see README): N frames, a key, a touch, a click on a button, the state, quit.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The prefs file is the first argument, or prefs.txt if none is given, and the first frame runs
// each behaviour's Start before any command is read.
Harmonic harmonic = Scene.Build(args.Length > 0 ? args[0] : "prefs.txt");
PlayerLoop.Frame();
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
	string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	try {
		switch (word.FirstOrDefault()) {
			case null:
				break;
			case "key":
			case "hold":
				// "key W" runs one frame. "hold W 5" runs five frames with W held but marked down
				// only in the first, because input is cleared after every frame.
				for (int i = 0; i < (word[0] == "key" ? 1 : int.Parse(word[2])); i++) {
					Input.Feed(Enum.Parse<KeyCode>(word[1]), i == 0);
					PlayerLoop.Frame();
				}
				break;
			case "touch":
				Input.Feed(new Touch { phase = Enum.Parse<TouchPhase>(word[1]), position = new Vector2(float.Parse(word[2]), float.Parse(word[3])) });
				PlayerLoop.Frame();
				break;
			case "click":
				// A click calls a public Harmonic method with no parameters and runs no frame.
				typeof(Harmonic).GetMethod(word[1]).Invoke(harmonic, null);
				break;
			case "state":
				Console.WriteLine(State(harmonic));
				break;
			default:
				// Any other first word must be a frame count, so "3" runs three frames.
				for (int i = int.Parse(word[0]); i > 0; i--) {
					PlayerLoop.Frame();
				}
				break;
		}
	} catch (Exception e) {
		// Invoke wraps what the called method throws, so the inner message is shown when there is
		// one.
		Console.WriteLine("cannot run \"" + line + "\": " + (e.InnerException ?? e).Message);
	}
}
PlayerLoop.Quit();

static string State(Harmonic h)
{
	string skinPay = (string)typeof(Harmonic).GetField("skinPay", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(h);
	// The checks go in this order: any moving flag wins over falling, camera size 5 means the game
	// view, and shop back at x scale 1 means the shop.
	string at = h.toGameAnim || h.toMenuAnim || h.inShop || h.outShop ? "moving"
		: h.dieMode ? "falling"
		: Camera.main.orthographicSize == 5 ? "game"
		: h.shopBack.transform.localScale.x == 1 ? "shop" : "menu";
	return "score " + h.score + ", best " + h.best + ", gems " + h.gems + ", sound " + new[] { "on", "effects", "off" }[h.audioMode]
		+ ", owned skins " + string.Join(" ", Enumerable.Range(0, skinPay.Length).Where(i => skinPay[i] == '1'))
		+ ", carousel centre " + h.heroSkins[3].name + ", hero " + h.hero.GetComponent<SpriteRenderer>().sprite.name + ", " + at;
}
