using System.Collections.Generic;
using form;
using game;
using main;
using Xunit;

[Collection("game")]
public class QuestTests
{
	const int SELECT = 1 << 20;

	GameHost host_;
	AppData apdat_;
	QuestForm quest_;

	/** タイトルのあと, ステージ選択で area の stage を選んでクエストへ */
	void StartQuest(int area, int stage)
	{
		host_ = new GameHost(GameHost.NewFolder());
		host_.ReachTerms();
		host_.Key(SELECT);
		host_.RunUntil(() => host_.Top() is TitleForm);
		host_.Key(SELECT);
		apdat_ = AppData.GetInstance();
		apdat_.save_.ints[8] = area;
		host_.app_.GetFormManager().ChangeCurrentForm(apdat_.frmSelectStage_);
		((SelectStageForm) apdat_.frmSelectStage_).selStage_ = stage;
		host_.Key(SELECT);
		quest_ = (QuestForm) apdat_.frmQuest_;
		Assert.Same(quest_, host_.Top());
	}

	/** 魔女だけを残し, 属性 attribute, 防御0の敵を xs に並べる */
	List<Enemy> Enemies(int attribute, params int[] xs)
	{
		while (apdat_.exploreObjects_.Size() > 1) {
			apdat_.exploreObjects_.RemoveElementAt(1);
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

	/** 魔力10の魔法 type を x から撃ち, 当たったダメージを返す */
	List<int> Shoot(int type, int x)
	{
		quest_.witch_.magic_[type] = 10;
		apdat_.magics_.AddElement(new Magics(x, quest_.witch_.GetMagicY(), type, 10, false, 0));
		host_.app_.Frame();
		List<int> damages = new List<int>();
		for (int i = apdat_.damage_.Size() - 1; i >= 0; i--) {
			// 前の敵から
			damages.Add(((int[]) apdat_.damage_.ElementAt(i))[2]);
		}
		return damages;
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
