using System;
using System.Collections.Generic;
using data;
using form;
using game;
using kairo.unity.data.lobi;
using kairo.unity.system.lobi;
using kairo.unity.util;
using main;
using Xunit;

[Collection("game")]
public class QuestTests
{
	const int SELECT = 1 << 20;
	const int DOWN = 1 << 19;
	const int SOFT1 = 1 << 21;
	const int SOFT2 = 1 << 22;
	const int KEY5 = 1 << 5;
	const int KEY6 = 1 << 6;
	/** タッチの値: OK, 宝箱(ソフトキー), 再開, やめる, 設定, 魔法ボタン, MP回復 */
	const int OK = 21, CHEST = 22, RESUME = 5, QUIT = 6, CONFIG = 0x200003, MAGIC = surface.GameView.VALUE_ATTACK, RECOVER = surface.GameView.VALUE_MP_RECOVERY;

	GameHost host_;
	AppData apdat_;
	QuestForm quest_;

	/** 街からステージ選択へ行き, area の stage を選んでクエストを始める */
	void StartQuest(int area, int stage, long money = 0)
	{
		if (host_ == null) {
			host_ = GameHost.Town();
			apdat_ = AppData.GetInstance();
		}
		apdat_.save_.ints[8] = area;
		apdat_.save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY] = money;
		host_.app_.GetFormManager().ChangeCurrentForm(apdat_.frmSelectStage_);
		((SelectStageForm) apdat_.frmSelectStage_).selStage_ = stage;
		host_.Key(SELECT);
		quest_ = (QuestForm) apdat_.frmQuest_;
		Assert.Same(quest_, host_.Top());
	}

	/** 会話を閉じながら done まで進める. fire フレームごとに決定キーで魔法を撃つ */
	void Until(Func<bool> done, int fire = 0, int max = 1000)
	{
		for (int i = 0; !done(); i++) {
			Assert.True(i < max, "not reached; mode " + apdat_.exploreMode_);
			if (host_.Top() is SubForm || (fire > 0 && i % fire == 0)) {
				host_.Key(SELECT);
			} else {
				host_.app_.Frame();
			}
		}
	}

	/** 開始の表示と初めての説明のあとの探索 */
	void Field()
	{
		Until(() => apdat_.CheckAlreadyEvent(103) && host_.Top() == quest_);
	}

	/** 魔女と宝箱を残し, 属性 attribute, 防御0の敵を xs に並べる */
	List<Enemy> Enemies(int attribute, params int[] xs)
	{
		for (int i = apdat_.exploreObjects_.Size() - 1; i > 0; i--) {
			if (apdat_.exploreObjects_.ElementAt(i) is Enemy) {
				apdat_.exploreObjects_.RemoveElementAt(i);
			}
		}
		apdat_.damage_.RemoveAllElements();
		List<Enemy> list = new List<Enemy>();
		foreach (int x in xs) {
			Enemy e = new Enemy(apdat_.questData_[2]);
			e.x_ = x;
			e.attribute_ = attribute;
			e.def_ = 0;
			apdat_.exploreObjects_.AddElement(e);
			list.Add(e);
		}
		return list;
	}

	/** 魔力10の魔法 type を x から撃ち, 当たったダメージを前の敵から返す */
	List<int> Shoot(int type, int x)
	{
		quest_.witch_.magic_[type] = 10;
		apdat_.magics_.AddElement(new Magics(x, quest_.witch_.GetMagicY(), type, 10, false, 0));
		host_.app_.Frame();
		List<int> damages = new List<int>();
		for (int i = apdat_.damage_.Size() - 1; i >= 0; i--) {
			damages.Add(((int[]) apdat_.damage_.ElementAt(i))[2]);
		}
		return damages;
	}

	/** ボスだけを近くに残し, 体力1にして撃ち, OKが出るまで進める. ボスの曲が鳴ったかを返す */
	bool BeatTheBoss()
	{
		bool music = false;
		Field();
		for (int i = apdat_.exploreObjects_.Size() - 1; i > 0; i--) {
			Enemy e = apdat_.exploreObjects_.ElementAt(i) as Enemy;
			if (e != null && e.type_ != 2) {
				apdat_.exploreObjects_.RemoveElementAt(i);
			} else if (e != null) {
				e.x_ = 200;
				e.hp_ = 1;
			}
		}
		Until(() => {
			music |= apdat_.resSound_.sound[AppData.RESSOUND_BGM_BATTLE_14].IsPlaying();
			return apdat_.exploreMode_ == Def.EXPLOERE_MODE_FIELD;
		}, 15);
		Until(() => QuestForm.isOkButton_);
		return music;
	}

	[Fact]
	public void FirstStagePlayedByKeysToItsClearSavesTheResults()
	{
		host_ = GameHost.Town();
		apdat_ = AppData.GetInstance();
		host_.Key(SELECT);
		host_.Key(SELECT);
		host_.Key(SELECT);
		quest_ = Assert.IsType<QuestForm>(host_.Top());
		Assert.Equal(1, apdat_.exploreMode_);
		Assert.IsType<Witch>(apdat_.exploreObjects_.ElementAt(0));
		Assert.Equal(2, apdat_.exploreEnemy_);
		Assert.IsType<Enemy>(apdat_.exploreObjects_.ElementAt(2));
		Assert.IsType<Gift>(apdat_.exploreObjects_.ElementAt(3));
		Field();
		Assert.True(apdat_.CheckAlreadyEvent(103));

		// 決定キーでファイアを撃って2体を倒し, 経験値10でレベル2
		bool levelUp = false;
		Until(() => {
			levelUp |= host_.Strings().Exists(s => s.StartsWith("HP　　+"));
			return apdat_.exploreMode_ == 5;
		}, 15);
		Assert.True(levelUp);
		Assert.Contains("宝箱だ！", host_.Strings());
		host_.Key(SOFT2);
		Until(() => QuestForm.isOkButton_);
		// 敵のお金20ずつと宝箱の100 (属性のボーナスで増える)
		int money = quest_.addMoney_, exp = quest_.addExp_, total = QuestForm.logTotalDamage_;
		Assert.InRange(money, 140, 200);
		host_.Key(SOFT1);
		Assert.IsType<SelectStageForm>(host_.Top());

		Property game = GameHost.SavedGame();
		Assert.Equal(money, game.lngs[Def.ARRAY_LNGS_SAVE_MONEY]);
		Assert.Equal(2, game.lngs[2]);
		data.Character witch = apdat_.characters_[AppData.WITCH_ID];
		Assert.True(witch.status_[Def.STATUS_MAXHP] > 30);
		Assert.Contains("c,7," + witch.equipCane_ + "," + string.Join(",", witch.witchExp_) + "," + string.Join(",", witch.status_) + "\n", game.strs[0]);
		Assert.Contains("a,0,1,2,1,1,0,2," + exp + "," + money + "\n", game.strs[0]);
		Assert.Contains("s,0,0,1,1,0,2," + exp + "," + money + ",1," + total + "\n", game.strs[0]);
		Property sys = BootTests.SavedSystem();
		Assert.Equal(total, sys.lngs[AppData.SYSSAVEL_HIGHSCORE]);
		Assert.Equal(money, sys.lngs[AppData.SYSSAVEL_MONEY_HIGHSCORE]);
		LobiScore[] sent = LobiManager.GetSentScores();
		Assert.Equal(total, sent[sent.Length - 1].score_);

		// 再起動して, 見つけたエリア, 着いたステージ, ステージの最高合計を読み戻す
		GameHost again = new GameHost(host_.folder_);
		again.RunUntil(() => again.Top() is TitleForm);
		again.Key(SELECT);
		AreaData area = apdat_.areaData_[0];
		Assert.True(area.found_);
		Assert.Equal(2, area.arrivalStage_);
		Assert.Equal(total, area.stageTotalDamage_[0][1]);
	}

	[Fact]
	public void TouchChargesAndFiresRecoversMpAndOpensTheChest()
	{
		StartQuest(0, 1);
		Field();
		Enemies(0);
		Witch witch = quest_.witch_;
		// 1.5倍で描く魔女の当たり判定も1.5倍
		Assert.Equal(apdat_.resChara_.seb[AppData.BODYSET_WALK].GetBoundingRect(0)[3] * 3 / 2, witch.h_);
		// アクアのボタンを押し続けていっぱいまでため, はなして一発撃つ
		kairo.unity.surface.SurfaceBase view = kairo.unity.ui.Canvas.GetInstance().GetSurfaceManager().GetGameSurface();
		view.TouchDown(120, 376);
		host_.Frames(110);
		Assert.True(witch.IsMagicPressFull(1));
		Assert.Equal(0, apdat_.magics_.Size());
		view.TouchUp(120, 376);
		host_.Frames(2);
		Assert.Equal(1, apdat_.magics_.Size());
		Magics magic = (Magics) apdat_.magics_.ElementAt(0);
		Assert.Equal(1, magic.type_);
		Assert.Equal(Witch.MAGICPRESS_LIMIT, magic.LongPressAttribute_);
		Assert.Equal(20 - 2, witch.mp_);
		// 画面をタッチするとキャラの回復力だけMPが回復する
		Assert.Equal(apdat_.characters_[AppData.WITCH_ID].GetStatus(Def.STATUS_RECOVERY), witch.recovery_);
		witch.mp_ = 10;
		host_.TapTouch(surface.GameView.ID_KEYCLICK, RECOVER | witch.recovery_);
		Assert.Equal(10 + witch.recovery_, witch.mp_);

		// ステージの終わりの宝箱にタッチして経験値20
		apdat_.explorePos_ = apdat_.areaData_[0].GetExploreLength(1) - 1;
		Until(() => apdat_.exploreMode_ == 5);
		host_.TapTouch(surface.GameView.ID_KEYCLICK, CHEST);
		Until(() => QuestForm.isOkButton_);
		Assert.Equal(20, quest_.addExp_);
		host_.TapTouch(surface.GameView.ID_KEYCLICK, OK);
		Assert.IsType<SelectStageForm>(host_.Top());
		Assert.Equal(3, apdat_.areaData_[0].arrivalStage_);
	}

	[Fact]
	public void EnemyBumpsTheWitchUntilItsAttacksRunOutThenRetreats()
	{
		StartQuest(0, 0);
		Field();
		Enemy enemy = Enemies(1, 74)[0];
		Witch witch = quest_.witch_;
		int last = witch.hp_, bumps = 0;
		// 攻撃3 - 防御5/5 = 2 ずつ
		Until(() => {
			if (witch.hp_ < last) {
				Assert.Equal(2, last - witch.hp_);
				bumps++;
			}
			last = witch.hp_;
			return enemy.state_ == 5;
		});
		Assert.InRange(bumps, 2, 5);
		Until(() => apdat_.exploreObjects_.Size() == 2);
		Assert.False(quest_.IsBattle());
		Assert.True(apdat_.CheckAlreadyEvent(105));
	}

	[Fact]
	public void GameOverLosesHalfTheMoneyAndOkGoesToTheTown()
	{
		StartQuest(0, 0, 100);
		Field();
		quest_.witch_.hp_ = 2;
		Enemies(1, 74);
		Until(() => apdat_.exploreMode_ == Def.EXPLOERE_MODE_DIE);
		Assert.Equal(50, apdat_.save_.lngs[Def.ARRAY_LNGS_SAVE_MONEY]);
		Until(() => QuestForm.isOkButton_);
		Assert.Contains("お金を半分失った・・・", host_.Strings());
		host_.TapTouch(surface.GameView.ID_KEYCLICK, OK);
		Until(() => host_.Top() is SelectForm);
		Assert.Equal(1, apdat_.areaData_[0].stageDetail_[0][AreaData.DETAIL_LOSECOUNT]);
		Assert.Equal(50, GameHost.SavedGame().lngs[Def.ARRAY_LNGS_SAVE_MONEY]);
	}

	[Fact]
	public void BossStagePlaysItsMusicAndTheLastStagesLeadToTheAreaSelectAndTheEnding()
	{
		StartQuest(0, 2);
		Assert.True(BeatTheBoss());
		// ボスを倒すと宝箱の中身(クリスタル3)が出る
		Assert.Equal(AppData.defSaveL_[1] + 3, apdat_.save_.lngs[1]);
		host_.Key(SOFT1);
		Assert.IsType<SelectAreaForm>(host_.Top());
		Assert.True(apdat_.areaData_[1].found_);

		// 最後のエリアのボスはエリアの曲のまま
		StartQuest(1, 2);
		// 魔王は1.3倍の大きさで当たり判定も1.3倍
		for (int i = 0; i < apdat_.exploreObjects_.Size(); i++) {
			Enemy e = apdat_.exploreObjects_.ElementAt(i) as Enemy;
			if (e != null && e.type_ == 2) {
				Assert.Equal(apdat_.resEnemy_.seb[e.seb_].GetBoundingRect(0)[3] * 130 / 100, e.h_);
			}
		}
		Assert.False(BeatTheBoss());
		host_.Key(SOFT1);
		Assert.IsType<EndingForm>(host_.Top());
	}

	[Fact]
	public void PauseAsksBeforeGoingBackToTheTownAndOpensTheSettings()
	{
		StartQuest(0, 0);
		Field();
		host_.Key(KEY5);
		int pos = apdat_.explorePos_;
		host_.Frames(5);
		Assert.Equal(pos, apdat_.explorePos_);
		host_.Key(KEY6);
		Assert.Contains(host_.Strings(), s => s.Contains("街に戻りますか"));
		host_.Key(DOWN);
		host_.Key(SELECT);
		Assert.Same(quest_, host_.Top());
		Assert.Contains("やめる", host_.Strings());

		host_.TapTouch(surface.GameView.ID_SELECT_MENU, CONFIG);
		Assert.Equal(SubForm.TYPE_CONFIG, Assert.IsType<SubForm>(host_.Top()).type_);
		host_.TapText("閉じる");
		host_.TapTouch(surface.GameView.ID_KEYCLICK, RESUME);
		host_.Frames(5);
		Assert.True(apdat_.explorePos_ > pos);

		host_.Key(KEY5);
		host_.TapTouch(surface.GameView.ID_KEYCLICK, QUIT);
		host_.TapText("はい");
		Assert.IsType<SelectForm>(host_.Top());
	}

	[Fact]
	public void DamageFollowsTheChosenFormulaTheAttributesAndTheSplash()
	{
		StartQuest(0, 0);
		// {式 (save_.ints[16]), 魔法, 敵の属性, 最小, 最大} (0 ファイア, 1 アクア, 2 サンダー)
		int[][] cases = {
			new int[] { 0, 0, 0, 13, 18 },
			new int[] { 0, 1, 0, 20, 24 },
			new int[] { 0, 2, 0, 7, 9 },
			new int[] { 0, 0, 2, 20, 24 },
			new int[] { 0, 0, 1, 7, 9 },
			new int[] { 1, 0, 0, 8, 11 },
			new int[] { 1, 1, 0, 11, 14 },
			new int[] { 1, 2, 0, 5, 7 },
		};
		foreach (int[] c in cases) {
			apdat_.save_.ints[16] = c[0];
			Enemies(c[2], 150, 150, 150, 150, 150, 150);
			List<int> damages = Shoot(c[1], 143);
			Assert.Equal(6, damages.Count);
			Assert.All(damages, d => Assert.InRange(d, c[3], c[4]));
		}
		// サンダーは前の敵に落ち, 幅120の半分後ろの敵には半分
		apdat_.save_.ints[16] = 0;
		Enemies(1, 150, 210);
		List<int> split = Shoot(2, 60);
		Assert.InRange(split[0], 20, 24);
		Assert.InRange(split[1], 10, 12);
		Assert.Equal(1, apdat_.exploreMode_);
	}
}
