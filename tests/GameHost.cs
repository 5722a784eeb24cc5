using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;
using Xunit;
using Xunit.Sdk;

[assembly: DeleteSaveFolders]

// Every test drives the one game instance of the process: run them one after another.
[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection
{
}

/** Deletes the save folders that a test made, when the test ends. */
[AttributeUsage(AttributeTargets.Assembly)]
public class DeleteSaveFoldersAttribute : BeforeAfterTestAttribute
{
	public override void After(MethodInfo methodUnderTest)
	{
		foreach (string dir in GameHost.folders_) {
			Directory.Delete(dir, true);
		}
		GameHost.folders_.Clear();
	}
}

/** Plays the host's part for a test: starts the app on a save folder and runs frames. */
public class GameHost
{
	public main.MyApplication app_;
	public string folder_;
	public List<string> dialogs_ = new List<string>();
	public static List<string> folders_ = new List<string>();

	public static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		folders_.Add(dir);
		return dir;
	}

	public GameHost(string saveFolder)
	{
		folder_ = saveFolder;
		RecordStore.SetSaveFolder(saveFolder);
		Dialog.Shown = (title, text, answer) => dialogs_.Add(text);
		// a new start: no form of an earlier test stays on the stack
		form.FormManager.GetInstance().RemoveAllForms();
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
		Tap(s.x + s.width / 2, s.y + s.height / 2);
	}

	/** Touches the game screen at x, y and runs the frames the touch takes. */
	public void Tap(int x, int y)
	{
		SurfaceBase view = Canvas.GetInstance().GetSurfaceManager().GetGameSurface();
		view.TouchDown(x, y);
		app_.Frame();
		view.TouchUp(x, y);
		app_.Frame();
		app_.Frame();
	}

	/** Touches the centre of the touch component of the last frame with that id and value. */
	public void TapTouch(int id, int value)
	{
		SurfaceBase view = Canvas.GetInstance().GetSurfaceManager().GetGameSurface();
		TouchComponent c = view.GetComponentKey(TouchComponent.GetKey(id, value));
		Assert.NotNull(c);
		Tap(c.x + c.width / 2, c.y + c.height / 2);
	}

	public void Frames(int n)
	{
		for (int i = 0; i < n; i++) {
			app_.Frame();
		}
	}

	public void Key(int key)
	{
		Canvas.GetInstance().KeyClick(key);
		app_.Frame();
	}

	/** A new game from a fresh save folder: agrees to the terms, starts at the title and closes the town's first talk. */
	public static GameHost Town()
	{
		GameHost host = new GameHost(NewFolder());
		host.ReachTerms();
		host.Key(1 << 20);
		host.RunUntil(() => host.Top() is form.TitleForm);
		host.Key(1 << 20);
		host.RunUntil(() => host.Top() is form.SubForm);
		host.Key(1 << 20);
		host.Key(1 << 20);
		host.RunUntil(() => host.Top() is form.SelectForm && host.Strings().Count > 0);
		return host;
	}

	/** The game save as it is in the save folder. */
	public static Property SavedGame()
	{
		Property p = new Property(main.AppData.defSaveP_, main.AppData.defSaveI_, main.AppData.defSaveL_, main.AppData.defSaveS_, main.AppData.defSaveB_);
		p.Load(RecordStore.ReadRecord(0, 1));
		return p;
	}
}
