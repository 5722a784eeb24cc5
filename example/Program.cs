// The host's part: plays Unity's role so the game runs from a terminal.
// It starts the app, runs frames and reads one command a line from standard input.
using System;
using kairo.common.cfg;
using kairo.unity.io;
using kairo.unity.surface;
using kairo.unity.ui;

public static class Program
{
	static main.MyApplication app_;

	static readonly string[] KEY_NAMES = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "*", "#" };

	public static int Main(string[] args)
	{
		string save = "save";
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--save" && i + 1 < args.Length) {
				save = args[++i];
			} else if (args[i] == "--debug") {
				Config.DEBUG = true;
			}
		}
		RecordStore.SetSaveFolder(save);
		Dialog.Shown = (title, text, answer) => Console.WriteLine("dialog [" + title + "] " + text.Replace("\n", " / ") + " -> " + answer);
		panel.MainPanel.Shown = (title, text, answer) => Console.WriteLine("text input [" + title + "] " + text + " -> " + (answer ?? "(cancel)"));
		app_ = new main.MyApplication();
		app_.SetScreen(480, 800, 200);
		app_.Start();
		string line;
		while (!app_.IsEnded() && (line = Console.ReadLine()) != null) {
			string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) {
				continue;
			}
			try {
				if (!Command(a, line.Trim())) {
					break;
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException) {
				Console.WriteLine("? " + line);
			}
		}
		if (app_.IsEnded()) {
			Console.WriteLine("the app has ended");
		}
		return 0;
	}

	static bool Command(string[] a, string line)
	{
		Canvas canvas = Canvas.GetInstance();
		SurfaceBase view = canvas.GetSurfaceManager().GetGameSurface();
		switch (a[0]) {
		case "frames":
			Frames(int.Parse(a[1]));
			break;
		case "key":
			canvas.KeyClick(Key(a[1]));
			Frames(1);
			break;
		case "hold":
			int frames = int.Parse(a[2]);
			canvas.KeyDown(Key(a[1]), true);
			Frames(frames);
			canvas.KeyUp(Key(a[1]));
			Frames(1);
			break;
		case "tap":
		case "press":
			int x = int.Parse(a[1]), y = int.Parse(a[2]), held = a[0] == "tap" ? 1 : int.Parse(a[3]);
			view.TouchDown(x, y);
			Frames(held);
			view.TouchUp(x, y);
			Frames(2);
			break;
		case "screen":
			foreach (var s in app_.GetGraphics().GetDrawnStrings()) {
				Console.WriteLine(s.x + "," + s.y + " " + s.text);
			}
			break;
		case "touches":
			for (int i = 0; i < view.GetComponentLength(); i++) {
				TouchComponent c = view.GetComponent(i);
				Console.WriteLine("id " + c.id + " value 0x" + c.value.ToString("x") + " rect " + c.x + "," + c.y + " " + c.width + "x" + c.height);
			}
			break;
		case "answer":
			Dialog.QueueAnswer(int.Parse(a[1]));
			break;
		case "text":
			panel.MainPanel.QueueText(line.Substring(4).Trim());
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("? " + line);
			break;
		}
		return true;
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !app_.IsEnded(); i++) {
			app_.Frame();
		}
	}

	static int Key(string name)
	{
		switch (name) {
		case "left": return 1 << 16;
		case "up": return 1 << 17;
		case "right": return 1 << 18;
		case "down": return 1 << 19;
		case "select": return 1 << 20;
		case "soft1": return 1 << 21;
		case "soft2": return 1 << 22;
		}
		int i = Array.IndexOf(KEY_NAMES, name);
		if (i < 0) {
			throw new FormatException(name);
		}
		return 1 << i;
	}
}
