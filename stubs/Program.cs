// The start program, playing the engine's part: loads GameScene (stubs/GameScene.cs), then runs
// the typed commands from standard input, one a line (see README.md). The game clock moves only
// on `wait`.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		int seed = Array.IndexOf(args, "--seed");
		if (seed >= 0 && seed + 1 < args.Length) {
			UnityEngine.Random.InitState(int.Parse(args[seed + 1]));
		}
		Start();
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null) {
			Execute(line);
		}
		return 0;
	}

	public static void Start() {
		Engine.AddScene("GameScene", GameScene.Build);
		Engine.LoadScene("GameScene");
	}

	public static void Execute(string line) {
		string[] w = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return;
		}
		Console.WriteLine("> " + line);
		try {
			if (w[0] == "click") {
				GameObject go = GameObject.Find(w[1]);
				tk2dUIItem item = go == null ? null : go.GetComponent<tk2dUIItem>();
				if (item == null) {
					Console.WriteLine(w[1] + " is not on screen");
				} else {
					item.Click();
				}
			} else if (w[0] == "touch") {
				Vector2 at = new Vector2(Number(w[1]), Number(w[2]));
				// A tap raises no TouchDown and a drag raises one, at its end, with no frame
				// between the events, whereas EasyTouch raises TouchDown on every frame that a
				// touch lasts.
				EasyTouch.TouchStart(at);
				EasyTouch.TouchUp(at);
			} else if (w[0] == "drag") {
				Vector2 to = new Vector2(Number(w[3]), Number(w[4]));
				EasyTouch.TouchStart(new Vector2(Number(w[1]), Number(w[2])));
				EasyTouch.TouchDown(to);
				EasyTouch.TouchUp(to);
			} else if (w[0] == "key" && w[1] == "escape") {
				Engine.PressKey(KeyCode.Escape);
			} else if (w[0] == "wait") {
				Engine.Run(Number(w[1]));
			} else if (w[0] == "show") {
				Show();
			} else {
				Console.WriteLine("unknown command: " + line);
			}
		} catch (IndexOutOfRangeException) {
			Console.WriteLine("missing argument: " + line);
		} catch (FormatException) {
			Console.WriteLine("not a number: " + line);
		}
	}

	/// <summary>
	/// Each object on screen that a sprite, text or renderer draws: name, sprite or "text", x y.
	/// </summary>
	private static void Show() {
		foreach (GameObject go in Engine.Objects) {
			tk2dSprite sprite = go.GetComponent<tk2dSprite>();
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			if (!go.activeInHierarchy || sprite == null && text == null && go.GetComponent<Renderer>() == null) {
				continue;
			}
			string drawn = sprite != null ? sprite.spriteName : text != null ? "\"" + text.shownText + "\"" : "-";
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2:0.##} {3:0.##}",
				go.name, drawn, go.transform.position.x, go.transform.position.y));
		}
	}

	private static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
