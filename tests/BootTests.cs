using System.IO;
using form;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using Xunit;

[Collection("game")]
public class BootTests
{
	const int SELECT = 1 << 20;
	const int SOFT2 = 1 << 22;
	const int POUND = 1 << 11;

	[Fact]
	public void FirstStartShowsTheTermsAndAgreeingReachesTheTitle()
	{
		string save = GameHost.NewFolder();
		GameHost host = new GameHost(save);
		host.ReachTerms();
		Assert.Contains(host.Strings(), s => s.Contains("利用規約"));

		host.TapText("同意する");
		host.RunUntil(() => host.Top() is TitleForm);
		AppData apdat = AppData.GetInstance();
		Assert.Equal("メル", apdat.characters_[AppData.WITCH_ID].name_);
		Assert.Equal(1, SavedSystem().ints[AppData.SYSSAVEI_AGREE_KIYAKU]);
	}

	[Fact]
	public void DecliningTheTermsEndsTheApp()
	{
		GameHost host = new GameHost(GameHost.NewFolder());
		host.ReachTerms();
		host.TapText("同意しない");
		host.RunUntil(() => host.app_.IsEnded(), 5);
		Assert.Equal(0, SavedSystem().ints[AppData.SYSSAVEI_AGREE_KIYAKU]);
	}

	[Fact]
	public void LaterStartSkipsTheTermsAndCountsTheStart()
	{
		string save = GameHost.NewFolder();
		FirstStartToTitle(save);
		long starts = AppData.GetInstance().sysSave_.lngs[7];

		GameHost second = new GameHost(save);
		bool terms = false;
		second.RunUntil(() => { terms |= second.Top() is SubForm; return second.Top() is TitleForm; });
		Assert.False(terms);
		Assert.Equal(starts + 1, AppData.GetInstance().sysSave_.lngs[7]);
	}

	[Fact]
	public void SaveOlderThanTheVersionTableStillReachesTheTitle()
	{
		string save = GameHost.NewFolder();
		FirstStartToTitle(save);
		Property sys = SavedSystem();
		sys.ints[AppData.SYSSAVEI_VER] = 99;
		RecordStore.WriteRecord(0, 0, sys.Save());

		GameHost second = new GameHost(save);
		second.RunUntil(() => second.Top() is TitleForm);
		Assert.Equal(100, SavedSystem().ints[AppData.SYSSAVEI_VER]);
	}

	[Fact]
	public void TitleStartMakesTheGameSave()
	{
		string save = GameHost.NewFolder();
		GameHost host = new GameHost(save);
		host.ReachTerms();
		host.Key(SELECT);
		host.RunUntil(() => host.Top() is TitleForm && host.Strings().Count > 0);
		Assert.Empty(RecordStore.ReadRecord(0, 1));

		host.TapText("スタート");
		Property game = new Property(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
		game.Load(RecordStore.ReadRecord(0, 1));
		Assert.Equal(AppData.defSaveL_[1], game.lngs[1]);
	}

	[Fact]
	public void MissingResourceRecordShowsTheErrorAndEnds()
	{
		GameHost host = WithoutResource8();
		try {
			host.RunUntil(() => host.app_.IsEnded(), 300);
			Assert.Contains(host.dialogs_, d => d.Contains("読み込みに失敗しました"));
		} finally {
			Storage.SetDataFolder(Path.Combine(System.AppContext.BaseDirectory, "data"));
		}
	}

	[Fact]
	public void MissingResourceRecordWithPoundHeldShowsTheReport()
	{
		GameHost host = WithoutResource8();
		Canvas canvas = Canvas.GetInstance();
		try {
			canvas.KeyDown(POUND, true);
			host.RunUntil(() => host.Top() is SpForm, 300);
			canvas.KeyUp(POUND);
			host.RunUntil(() => host.Strings().Count > 0, 5);
			Assert.Contains(host.Strings(), s => s.Contains("res8.dat"));

			host.Key(SOFT2);
			host.RunUntil(() => host.app_.IsEnded(), 5);
		} finally {
			canvas.KeyUp(POUND);
			Storage.SetDataFolder(Path.Combine(System.AppContext.BaseDirectory, "data"));
		}
	}

	/** A first start on the save folder: agrees to the terms and reaches the title. */
	static void FirstStartToTitle(string save)
	{
		GameHost first = new GameHost(save);
		first.ReachTerms();
		first.Key(SELECT);
		first.RunUntil(() => first.Top() is TitleForm);
	}

	public static Property SavedSystem()
	{
		Property saved = new Property(AppData.defSysP_, AppData.defSysI_, AppData.defSysL_, AppData.defSysS_, AppData.defSysB_);
		saved.Load(RecordStore.ReadRecord(0, 0));
		return saved;
	}

	static GameHost WithoutResource8()
	{
		string data = GameHost.NewFolder();
		foreach (string f in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "data"))) {
			File.Copy(f, Path.Combine(data, Path.GetFileName(f)));
		}
		File.Delete(Path.Combine(data, "res8.dat"));
		Storage.SetDataFolder(data);
		return new GameHost(GameHost.NewFolder());
	}
}
