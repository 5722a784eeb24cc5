using form;
using kairo.common.cfg;
using kairo.unity.form;
using main;
using surface;
using Xunit;

[Collection("game")]
public class TownTests
{
	const int SELECT = 1 << 20;
	const int SOFT1 = 1 << 21;
	const int SOFT2 = 1 << 22;
	const int RIGHT = 1 << 18;

	[Fact]
	public void TownShowsTheWitchsMeansAndLeadsToEachPlace()
	{
		GameHost host = GameHost.Town();
		AppData apdat = AppData.GetInstance();
		Assert.Contains("0G", host.Strings());
		Assert.Contains("クリスタル 10", host.Strings());
		Assert.Contains("スタミナ 5/5", host.Strings());
		// 新しいゲームは杖を1本持って装備している
		Assert.Equal(1, apdat.haveWeapon_.Size());
		Assert.Equal(apdat.characters_[AppData.WITCH_ID].equipCane_, ((int[]) apdat.haveWeapon_.ElementAt(0))[AppData.WEAPON_ID]);

		host.TapText("ハイスコア");
		Assert.IsType<RankForm>(host.Top());
		host.Key(SOFT2);
		Assert.IsType<SelectForm>(host.Top());
		host.TapText("武器屋");
		Assert.IsType<WeaponShopForm>(host.Top());
	}

	[Fact]
	public void AreaSelectListsTheFoundAreasAndOpensTheChosenOnesStages()
	{
		GameHost host = GameHost.Town();
		AppData apdat = AppData.GetInstance();
		host.TapText("クエスト");
		Assert.Contains(host.Strings(), s => s.Contains("はじまりの森"));
		Assert.DoesNotContain(host.Strings(), s => s.Contains("魔王の城"));
		host.Key(SOFT1);
		Assert.IsType<SelectForm>(host.Top());

		apdat.areaData_[1].Find();
		host.TapText("クエスト");
		host.TapText("魔王の城");
		Assert.IsType<SelectStageForm>(host.Top());
		Assert.Equal(1, apdat.save_.ints[8]);
	}

	[Fact]
	public void StageChosenWithStaminaUsesOneAndStartsTheQuest()
	{
		GameHost host = GameHost.Town();
		AppData apdat = AppData.GetInstance();
		FormBase quest = apdat.frmQuest_;
		apdat.frmQuest_ = new FormBase(AppData.FORMID_QUEST);
		try {
			host.TapText("クエスト");
			host.TapText("はじまりの森");
			host.Key(SOFT1);
			Assert.IsType<SelectAreaForm>(host.Top());
			host.Key(SELECT);
			host.Key(SOFT2);
			Assert.IsType<SelectForm>(host.Top());

			host.TapText("クエスト");
			host.Key(SELECT);
			host.Key(SELECT);
			Assert.Same(apdat.frmQuest_, host.Top());
			Assert.Equal(AppData.STAMINA_MAX - 1, apdat.GetStamina());
		} finally {
			apdat.frmQuest_ = quest;
		}
	}

	[Fact]
	public void WithoutStaminaCrystalsRefillItOrATalkSaysThereIsNone()
	{
		GameHost host = GameHost.Town();
		AppData apdat = AppData.GetInstance();
		host.TapText("クエスト");
		host.TapText("はじまりの森");
		apdat.sysSave_.lngs[AppData.SYSSAVEL_STAMINA] = 0;
		host.Key(SELECT);
		Assert.Contains(host.Strings(), s => s.Contains("全回復しますか"));
		host.TapText("いいえ");
		Assert.Equal(0, apdat.GetStamina());
		host.Key(SELECT);
		host.TapText("はい");
		Assert.Equal(AppData.STAMINA_MAX, apdat.GetStamina());
		Assert.Equal(10 - AppData.NEED_CRYSTAL, apdat.save_.lngs[1]);
		Assert.IsType<SelectStageForm>(host.Top());

		apdat.sysSave_.lngs[AppData.SYSSAVEL_STAMINA] = 0;
		apdat.save_.lngs[1] = AppData.NEED_CRYSTAL - 1;
		host.Key(SELECT);
		Assert.Contains(host.Strings(), s => s.Contains("スタミナがありません"));
	}

	[Fact]
	public void ShopSellsCanesForCrystalsAndTheyStayBoughtAfterARestart()
	{
		GameHost host = GameHost.Town();
		AppData apdat = AppData.GetInstance();
		host.TapText("武器屋");
		host.RunUntil(() => host.Top() is SubForm);
		Assert.Contains(host.Strings(), s => s.Contains("いらっしゃい！"));
		host.Key(SELECT);
		host.Key(SOFT2);
		Assert.Equal(7, apdat.save_.lngs[1]);
		Assert.Equal(new int[] { 1, 1 }, (int[]) apdat.haveWeapon_.ElementAt(1));

		GameHost again = new GameHost(host.folder_);
		again.RunUntil(() => again.Top() is TitleForm);
		again.Key(SELECT);
		again.RunUntil(() => again.Top() is SelectForm && again.Strings().Count > 0);
		Assert.Equal(2, apdat.haveWeapon_.Size());
		again.TapText("武器屋");
		Assert.IsType<WeaponShopForm>(again.Top());
		Assert.Contains("水の杖", again.Strings());
		Assert.DoesNotContain("炎の杖", again.Strings());
	}

	[Fact]
	public void ShopRefusesWithTooFewCrystalsAndThanksWhenSoldOut()
	{
		GameHost host = GameHost.Town();
		AppData apdat = AppData.GetInstance();
		apdat.save_.lngs[1] = 2;
		host.TapText("武器屋");
		host.RunUntil(() => host.Top() is SubForm);
		host.Key(SELECT);
		host.Key(SOFT2);
		Assert.Contains("クリスタルが足りません", host.Strings());
		Assert.Equal(1, apdat.haveWeapon_.Size());
		host.TapText("OK");

		apdat.save_.lngs[1] = 18;
		host.Key(SOFT2);
		host.Key(SOFT2);
		host.Key(SOFT2);
		Assert.Contains(host.Strings(), s => s.Contains("売り切れ"));
		Assert.Equal(0, apdat.save_.lngs[1]);
		Assert.Equal(4, apdat.haveWeapon_.Size());
	}

	[Fact]
	public void RoomEquipsTheTouchedCaneAndItIsKeptAfterARestart()
	{
		GameHost host = GameHost.Town();
		AppData apdat = AppData.GetInstance();
		apdat.ExecuteScript("weapon 1", true, null, null, 0);
		host.TapText("部屋");
		host.RunUntil(() => host.Top() is SubForm);
		host.Key(SELECT);
		host.Frames(30);
		host.TapText("炎の杖");
		host.TapText("そうびする");
		data.Character witch = apdat.characters_[AppData.WITCH_ID];
		Assert.Equal(1, witch.equipCane_);
		Assert.Equal(0, ((int[]) apdat.haveWeapon_.ElementAt(1))[AppData.WEAPON_NEW]);
		Assert.Equal(witch.status_[5] + apdat.equipmentData_[1].status_[5], witch.GetStatus(5));
		host.TapText("戻る");
		host.RunUntil(() => host.Top() is SelectForm);

		GameHost again = new GameHost(host.folder_);
		again.RunUntil(() => again.Top() is TitleForm);
		again.Key(SELECT);
		Assert.Equal(1, apdat.characters_[AppData.WITCH_ID].equipCane_);
	}

	[Fact]
	public void RoomWithoutCanesShowsNoneAndEquipsNothing()
	{
		GameHost host = GameHost.Town();
		AppData apdat = AppData.GetInstance();
		apdat.haveWeapon_.RemoveAllElements();
		int cane = apdat.characters_[AppData.WITCH_ID].equipCane_;
		host.TapText("部屋");
		host.RunUntil(() => host.Top() is SubForm);
		host.Key(SELECT);
		host.Frames(30);
		host.Key(SOFT2);
		Assert.IsType<RoomForm>(host.Top());
		Assert.Equal(cane, apdat.characters_[AppData.WITCH_ID].equipCane_);
	}

	[Fact]
	public void HighScoresTurnPagesByKeysAndArrows()
	{
		GameHost host = GameHost.Town();
		AppData apdat = AppData.GetInstance();
		apdat.sysSave_.lngs[AppData.SYSSAVEL_HIGHSCORE] = 1234;
		apdat.sysSave_.lngs[AppData.SYSSAVEL_MONEY_HIGHSCORE] = 5678;
		host.TapText("ハイスコア");
		Assert.Contains("1,234P", host.Strings());
		host.Key(RIGHT);
		Assert.Contains("5,678G", host.Strings());
		host.TapTouch(GameView.ID_DLGPAGE, GameView.KEYID_LEFT);
		Assert.Contains("1,234P", host.Strings());
		host.TapText("戻る");
		Assert.IsType<SelectForm>(host.Top());
	}

	[Fact]
	public void EndingsNextSetsTheFlagAndOpensTheAreaSelect()
	{
		GameHost host = GameHost.Town();
		AppData apdat = AppData.GetInstance();
		apdat.FlagOff(2048);
		host.app_.GetFormManager().ChangeCurrentForm(apdat.frmEnding_);
		host.RunUntil(() => host.Strings().Contains("次へ"));
		host.TapText("次へ");
		Assert.True(apdat.FlagCheck(2048));
		Assert.IsType<SelectAreaForm>(host.Top());
	}

	[Fact]
	public void DebugFormEditsValuesOpensTheAreasAndSavesOnBack()
	{
		GameHost host = GameHost.Town();
		AppData apdat = AppData.GetInstance();
		Config.DEBUG = true;
		try {
			host.TapText("武器屋");
			host.RunUntil(() => host.Top() is SubForm);
			host.Key(SELECT);
			host.Key(1 << 0);
			Assert.IsType<DebugForm>(host.Top());
			host.Key(RIGHT);
			Assert.Equal(100000, apdat.save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY]);
			host.TapText("ｸｴｽﾄ中のDebug表示");
			host.Key(RIGHT);
			Assert.Equal(1, apdat.save_.ints[15]);
			host.TapText("全ｴﾘｱ");
			host.TapText("全ｴﾘｱ");
			Assert.True(apdat.areaData_[1].found_);
			host.TapText("ｸｴｽﾄｸﾘｱ");
			host.TapText("ｸｴｽﾄｸﾘｱ");
			Assert.Equal(Def.EXPLOERE_MODE_FIELD, apdat.exploreMode_);
			host.TapText("戻る");
			Assert.IsType<WeaponShopForm>(host.Top());
			Assert.Equal(100000, GameHost.SavedGame().lngs[Def.ARRAY_LNGS_SAVE_MONEY]);
		} finally {
			Config.DEBUG = false;
			QuestForm.isOkButton_ = false;
		}
	}

	[Fact]
	public void EventTalkTurnsItsPagesAndIsRememberedInTheSave()
	{
		GameHost host = GameHost.Town();
		AppData apdat = AppData.GetInstance();
		Assert.True(apdat.CheckAlreadyEvent(SelectForm.EVENT_TOWN));
		Assert.Contains("e," + SelectForm.EVENT_TOWN, GameHost.SavedGame().strs[AppData.SAVES_PROGRESS]);

		SubForm talk = apdat.ExecEvent(SelectForm.EVENT_TOWN);
		host.Frames(1);
		Assert.Contains("メル", host.Strings());
		host.TapText("大変！");
		Assert.Contains(host.Strings(), s => s.Contains("取り戻してくる"));
		Assert.Equal(0, talk.result_);
		host.Key(SELECT);
		Assert.Equal(1, talk.result_);
		Assert.IsType<SelectForm>(host.Top());
	}

	[Fact]
	public void DialogsAnswerTheChoiceAndYesToTheTownLeaves()
	{
		GameHost host = GameHost.Town();
		host.TapText("ハイスコア");
		RankForm rank = (RankForm) host.Top();
		rank.Push(SubForm.MakeDialog("テスト"));
		host.Frames(1);
		Assert.Equal(0, rank.dialog_.result_);
		host.TapText("OK");
		Assert.Equal(1, rank.dialog_.result_);

		rank.Push(SubForm.MakeDialog(SubForm.TYPE_TOWN, "街に戻りますか", "はい\tいいえ"));
		host.Frames(1);
		host.TapText("いいえ");
		Assert.Equal(2, rank.dialog_.result_);
		Assert.Same(rank, host.Top());
		rank.Push(SubForm.MakeDialog(SubForm.TYPE_TOWN, "街に戻りますか", "はい\tいいえ"));
		host.Frames(1);
		host.TapText("はい");
		Assert.IsType<SelectForm>(host.Top());
	}

	[Fact]
	public void SettingsSaveTheOrientationAndOpenTheRestore()
	{
		GameHost host = GameHost.Town();
		((MyFormBase) host.Top()).Push(new SubForm(SubForm.TYPE_CONFIG));
		host.Frames(1);
		host.TapText("画面の向き");
		Assert.Contains(host.Strings(), s => s.Contains("上下反転"));
		Assert.Equal(1, BootTests.SavedSystem().ints[AppData.SYSSAVEI_SCREEN_ORIENTATION]);
		host.TapText("購入の復元");
		Assert.IsType<system.form.RestoreForm>(host.Top());
		// nothing was ever bought: the message, then back to the settings
		host.RunUntil(() => host.Strings().Contains("復元できる購入はありませんでした"));
		host.TapText("OK");
		host.RunUntil(() => host.Top() is SubForm && host.Strings().Exists(s => s.Contains("画面の向き")));
	}
}
