using System;
using System.Collections.Generic;
using System.IO;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.surface;
using kairo.unity.ui;
using Xunit;

// Every test drives the one game instance of the process: run them one after another.
[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection
{
}

/** Plays the host's part for a test: starts the app on a save folder and runs frames. */
public class GameHost
{
	public main.MyApplication app_;
	public List<string> dialogs_ = new List<string>();

	public static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public GameHost(string saveFolder)
	{
		RecordStore.SetSaveFolder(saveFolder);
		Dialog.Shown = (title, text, answer) => dialogs_.Add(text);
		app_ = new main.MyApplication();
		app_.SetScreen(480, 800, 200);
		app_.Start();
	}

	public FormBase Top()
	{
		return app_.GetFormManager().GetTopForm();
	}

	/** Runs frames until the condition holds; fails after maxFrames. */
	public void RunUntil(Func<bool> done, int maxFrames = 1000)
	{
		for (int i = 0; i < maxFrames; i++) {
			if (done()) {
				return;
			}
			app_.Frame();
		}
		Assert.True(done(), "not reached in " + maxFrames + " frames; top form: " + Top());
	}

	/** Runs the boot until the terms of use are on the screen. */
	public void ReachTerms()
	{
		RunUntil(() => Top() is form.SubForm && Strings().Count > 0);
	}

	public List<string> Strings()
	{
		return app_.GetGraphics().GetDrawnStrings().ConvertAll(s => s.text);
	}

	/** Touches the string drawn last frame that contains text, and runs the frames the touch takes. */
	public void TapText(string text)
	{
		Graphics.DrawnString s = app_.GetGraphics().GetDrawnStrings().Find(d => d.text.Contains(text));
		Assert.NotNull(s);
		SurfaceBase view = Canvas.GetInstance().GetSurfaceManager().GetGameSurface();
		view.TouchDown(s.x + s.width / 2, s.y + s.height / 2);
		app_.Frame();
		view.TouchUp(s.x + s.width / 2, s.y + s.height / 2);
		app_.Frame();
		app_.Frame();
	}

	public void Key(int key)
	{
		Canvas.GetInstance().KeyClick(key);
		app_.Frame();
	}
}
